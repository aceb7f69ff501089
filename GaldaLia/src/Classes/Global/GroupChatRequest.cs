/*
 * An empty class, so its instances hold no data.
 */
namespace GaldaLia.Classes.Global
{
    public class GroupChatRequest
    {
    }
}
