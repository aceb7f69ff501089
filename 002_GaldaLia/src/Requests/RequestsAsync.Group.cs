namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Group
        {
        }
    }
}
