/// <summary>
/// The library's table of hidden strings. The texts stay hidden: this build hands back what it is given, undecoded.
/// </summary>
internal static class ResourceStringTable
{
    internal static string Lookup(string text, int id)
    {
        return string.IsNullOrEmpty(text) ? id.ToString() : text;
    }
}
