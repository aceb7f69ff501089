/*
 * Message type with no members; parsed JSON leaves nothing in it.
 */
namespace GaldaLia.Classes.Message
{
    public class MessageData
    {
    }
}
