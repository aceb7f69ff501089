namespace GaldaLia
{
    /// <summary>
    /// Reads the answer of a group search: a list of groups.
    /// </summary>
    internal class GroupActionWorker : BackgroundResponseHandler
    {
    }
}
