using Android.App;

namespace GaldaLia
{
    /// <summary>
    /// The prefix of an error result, under the name the call requests give it.
    /// </summary>
    internal static class ErrorMessage
    {
        internal static string TextContent => Application.Context.GetText(Resource.String.Lbl_Error);
    }
}
