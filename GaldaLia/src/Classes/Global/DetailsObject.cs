/*
 * Declares the empty class Details, which holds no data.
 */
namespace GaldaLia.Classes.Global
{
    public class Details
    {
    }
}
