// Stand-in for Android.Runtime as Xamarin binds it.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
