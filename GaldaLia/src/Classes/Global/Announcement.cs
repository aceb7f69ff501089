/*
 * An empty class, so deserializing into it keeps no data.
 */
namespace GaldaLia.Classes.Global
{
    public class Announcement
    {
    }
}
