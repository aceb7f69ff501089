/*
 * Form field names shared by requests: the token, type, paging limit and offset.
 */
namespace GaldaLia
{
    internal static class Constant
    {
        public const string AccessToken = "access_token";
        public const string Type = "type";
        public const string Limit = "limit";
        public const string OffSet = "offset";
    }
}
