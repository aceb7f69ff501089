namespace GaldaLia.Classes.Global
{
    public class UserDataObject
    {
    }
}
