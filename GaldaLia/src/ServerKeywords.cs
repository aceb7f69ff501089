/*
 * Holds the JSON field names "id" and "type" as constants.
 */
namespace GaldaLia
{
    internal static class ServerKeywords
    {
        internal const string Id = "id";

        internal const string Type = "type";
    }
}
