/*
 * Has no properties, so JSON read into it is dropped entirely.
 */
namespace GaldaLia.Classes.Comments
{
    public class ReactionComment
    {
    }
}
