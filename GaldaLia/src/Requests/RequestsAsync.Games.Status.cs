namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Games
        {
            /// <summary>
            /// The status of a successful games answer, as the games answer writes it: as text.
            /// </summary>
            private const string Success = "200";
        }
    }
}
