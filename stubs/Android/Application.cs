// Stand-in for Android.App.Application as Xamarin binds it: the application context of a host app.
namespace Android.App
{
    public class Application : Android.Content.Context
    {
        public static Android.Content.Context Context { get; } = new Application();
    }
}
