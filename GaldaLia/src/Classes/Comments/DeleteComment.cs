/*
 * An empty class, so an instance carries no data.
 */
namespace GaldaLia.Classes.Comments
{
    public class DeleteComment
    {
    }
}
