/*
 * Page list type with no members; nothing from JSON is kept.
 */
namespace GaldaLia.Classes.Page
{
    public class GetMyPagesObject
    {
    }
}
