/*
 * Has no members and holds no data.
 */
namespace GaldaLia.Classes.Global
{
    public class PageDataObject
    {
    }
}
