/*
 * Empty job info type: JSON deserialized into it keeps no values at all.
 */
namespace GaldaLia.Classes.Jobs
{
    public class JobInfoObject
    {
    }
}
