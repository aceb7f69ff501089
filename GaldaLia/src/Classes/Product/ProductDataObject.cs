/*
 * Product data type with no members; nothing from JSON is kept.
 */
namespace GaldaLia.Classes.Product
{
    public class ProductDataObject
    {
    }
}
