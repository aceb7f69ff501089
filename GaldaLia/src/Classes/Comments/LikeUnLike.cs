/*
 * An empty type, so deserializing into it yields a bare instance.
 */
namespace GaldaLia.Classes.Comments
{
    public class LikeUnLike
    {
    }
}
