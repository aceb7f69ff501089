/*
 * No members are declared, so instances carry no data.
 */
namespace GaldaLia.Classes.Comments
{
    public class UnLikeOrDislike
    {
    }
}
