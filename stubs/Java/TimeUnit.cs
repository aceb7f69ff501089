// Stand-in for Java.Util.Concurrent.TimeUnit as Xamarin binds it: the units of the timeouts the code sets.
namespace Java.Util.Concurrent
{
    public enum TimeUnit
    {
        Seconds,
        Minutes
    }
}
