namespace GaldaLia
{
    /// <summary>
    /// Names that the requests give their traces. They stay hidden: each hands back its own name, undecoded.
    /// </summary>
    internal static class MethodsName
    {
        internal const string ForumReportPost = nameof(ForumReportPost);

        internal const string CreateFundingRequest = nameof(CreateFundingRequest);
    }
}
