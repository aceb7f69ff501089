/*
 * Holds one shared string constant used as an offer message key.
 */
namespace GaldaLia
{
    internal static class Offer
    {
        internal const string SendMessageOffer = "send_message_offer";
    }
}
