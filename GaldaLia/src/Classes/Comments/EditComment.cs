/*
 * Declares no members, so deserialized JSON leaves no trace in it.
 */
namespace GaldaLia.Classes.Comments
{
    public class EditComment
    {
    }
}
