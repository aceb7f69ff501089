using Android.App;

namespace GaldaLia
{
    internal static class ApiFunctionsJava
    {
        internal static string GetText(int resId) => Application.Context.GetText(resId);
    }
}
