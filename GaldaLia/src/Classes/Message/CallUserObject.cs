/*
 * Nests a static holder whose Singleton field points at PartsUnionConverter's shared Instance.
 */
namespace GaldaLia.Classes.Message
{
    public class CallUserObject
    {
        internal static class CallUserUnionConverter
        {
            internal static readonly PartsUnionConverter Singleton = PartsUnionConverter.Instance;
        }
    }
}
