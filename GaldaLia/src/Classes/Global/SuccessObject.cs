/*
 * An empty class, so instances carry nothing from an answer.
 */
namespace GaldaLia.Classes.Global
{
    public class SuccessObject
    {
    }
}
