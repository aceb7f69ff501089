/*
 * Post reactions type with no members; JSON fills nothing here.
 */
namespace GaldaLia.Classes.Posts
{
    public class GetPostReactionsObject
    {
    }
}
