/*
 * Lists the two kinds of call: video and audio.
 */
namespace GaldaLia.Classes.Call
{
    public enum TypeCall
    {
        Video,
        Audio,
    }
}
