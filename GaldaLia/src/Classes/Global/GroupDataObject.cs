/*
 * Has no members, so JSON read into it keeps nothing.
 */
namespace GaldaLia.Classes.Global
{
    public class GroupDataObject
    {
    }
}
