namespace GaldaLia
{
    /// <summary>
    /// Names that the requests give their traces. They stay hidden: each hands back its own name, undecoded.
    /// </summary>
    internal static class ExceptionNames
    {
        internal const string GetRequest = nameof(GetRequest);

        internal const string PostRequest = nameof(PostRequest);
    }
}
