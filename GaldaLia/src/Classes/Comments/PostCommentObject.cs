/*
 * Contains no members and so stores nothing from an answer.
 */
namespace GaldaLia.Classes.Comments
{
    public class PostCommentObject
    {
    }
}
