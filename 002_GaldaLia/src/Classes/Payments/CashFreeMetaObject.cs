namespace GaldaLia.Classes.Payments
{
    public class CashFreeMetaObject
    {
    }
}
