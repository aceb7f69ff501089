/// <summary>
/// The library's hidden strings. The texts stay hidden: this build hands back what it is given, undecoded.
/// </summary>
internal static class ResourceStringDecoder
{
    internal static string DecodeString(string text, int id)
    {
        return ResourceStringTable.Lookup(text, id);
    }

    internal static string GetString2(string text, int id) => DecodeString(text, id);
}
