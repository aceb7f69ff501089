/*
 * A class with no members; any JSON read into it is discarded.
 */
namespace GaldaLia.Classes.Comments
{
    public class GetCommentObject
    {
    }
}
