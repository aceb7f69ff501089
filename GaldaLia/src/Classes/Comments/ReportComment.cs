/*
 * An empty class with no state of its own.
 */
namespace GaldaLia.Classes.Comments
{
    public class ReportComment
    {
    }
}
