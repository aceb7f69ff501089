/*
 * Payments type with no members; nothing from JSON is kept.
 */
namespace GaldaLia.Classes.Payments
{
    public class CashFreePaymentsObject
    {
    }
}
