namespace GaldaLia
{
    /// <summary>
    /// Reads the answer of a request for a group's members.
    /// </summary>
    internal class GroupUpdateWorker : GroupCreateWorker
    {
    }
}
