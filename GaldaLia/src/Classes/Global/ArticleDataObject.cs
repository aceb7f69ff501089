/*
 * Has no members, so it stores nothing from the JSON.
 */
namespace GaldaLia.Classes.Global
{
    public class ArticleDataObject
    {
    }
}
