/*
 * Has no members, so deserializing into it keeps nothing from the JSON.
 */
namespace GaldaLia.Classes.Call
{
    public class CheckForAnswerAgoraObject
    {
    }
}
