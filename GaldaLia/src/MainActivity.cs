/*
 * Exposes the Android application context through one static property.
 */
using Android.App;
using Android.Content;

namespace GaldaLia.Classes.InitApp
{
    internal static class MainActivity
    {
        internal static Context GetLocal => Application.Context;
    }
}
