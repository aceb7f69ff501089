namespace GaldaLia
{
    /// <summary>
    /// The call types as the requests send them.
    /// </summary>
    internal static class API_Request
    {
        internal const string type_audio = "audio";

        internal const string type_video = "video";
    }
}
