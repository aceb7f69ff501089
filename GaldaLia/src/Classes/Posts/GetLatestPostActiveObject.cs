/*
 * Latest active post type, empty; deserializing into it keeps nothing.
 */
namespace GaldaLia.Classes.Posts
{
    public class GetLatestPostActiveObject
    {
    }
}
