/*
 * Payment link type with no members; JSON fills nothing here.
 */
namespace GaldaLia.Classes.Payments
{
    public class CashFreeCreatePaymentLinkObject
    {
    }
}
