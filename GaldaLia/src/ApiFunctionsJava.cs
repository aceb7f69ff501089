/*
 * Looks up a localized string by its resource id through the application-wide context.
 */
using Android.App;

namespace GaldaLia
{
    internal static class ApiFunctionsJava
    {
        public static string GetText(int resId) => Application.Context.GetText(resId);
    }
}
