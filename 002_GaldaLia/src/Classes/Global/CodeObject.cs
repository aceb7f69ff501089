namespace GaldaLia.Classes.Global
{
    public class CodeObject
    {
    }
}
