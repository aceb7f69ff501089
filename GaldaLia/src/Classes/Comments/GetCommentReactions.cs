/*
 * Has no fields or properties, so it holds no answer data.
 */
namespace GaldaLia.Classes.Comments
{
    public class GetCommentReactions
    {
    }
}
