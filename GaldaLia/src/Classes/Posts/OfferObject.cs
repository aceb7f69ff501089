/*
 * Empty type; the items of OffersObject's Offers keep no JSON values.
 */
namespace GaldaLia.Classes.Posts
{
    public class OfferObject
    {
    }
}
