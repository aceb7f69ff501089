/*
 * Exposes three localized strings as properties that read Application.Context on every access, so
 * no value is cached and each read needs the application context to exist.
 */
using Android.App;

namespace GaldaLia
{
    internal static class Resources
    {
        public static class Strings
        {
            public static string Lbl_Feature_Disabled_by_AdminBefor => Application.Context.GetText(Resource.String.Lbl_Feature_Disabled_by_AdminBefor);

            public static string Lbl_SomeThingWentWrong => Application.Context.GetText(Resource.String.Lbl_SomeThingWentWrong);
        }

        public static class Page
        {
            public static string WfmError => Application.Context.GetText(Resource.String.WfmError);
        }
    }
}
