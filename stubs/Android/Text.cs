// Stand-in for Android.Text.TextUtils as Xamarin binds it.
namespace Android.Text
{
    public static class TextUtils
    {
        public static bool IsEmpty(string text) => string.IsNullOrEmpty(text);
    }
}
