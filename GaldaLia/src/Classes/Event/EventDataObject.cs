/*
 * Declares nothing, so JSON read into it keeps no fields.
 */
namespace GaldaLia.Classes.Event
{
    public class EventDataObject
    {
    }
}
