namespace GaldaLia
{
    internal static class ApiGetSet
    {
        internal const string GetKey = "type";
        internal const string GetMyOffers = "get_my_offers";
    }
}
