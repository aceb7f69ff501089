// Stand-in for Android.App.Activity as Xamarin binds it: the host app's screen that the billing flow is launched from.
namespace Android.App
{
    public class Activity : Android.Content.Context
    {
    }
}
