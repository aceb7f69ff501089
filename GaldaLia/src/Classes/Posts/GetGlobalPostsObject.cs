/*
 * Global posts type with no members; nothing from JSON is kept.
 */
namespace GaldaLia.Classes.Posts
{
    public class GetGlobalPostsObject
    {
    }
}
