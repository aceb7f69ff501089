namespace GaldaLia
{
    /// <summary>
    /// The result codes of the requests: 200 for an answer, 400 for an error.
    /// </summary>
    internal static class Api_Status
    {
        internal const int Ok = 200;

        internal const int Error = 400;
    }
}
