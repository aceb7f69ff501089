namespace GaldaLia.Classes.Payments
{
    public class CustomerDetailsObject
    {
    }
}
