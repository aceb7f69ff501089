using Android.App;
using Android.Content.Res;

namespace GaldaLia
{
    public static class AppTools
    {
        /// <summary>
        /// The application's resources: Application.Context.Resources.
        /// </summary>
        public static Resources GetResources() => Application.Context.Resources;
    }
}
