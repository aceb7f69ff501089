// Stand-in for MimeTypes.MimeTypeMap, the mime type lookup the Android code uses: hands on to the served MimeTypesMap package.
namespace MimeTypes
{
    public static class MimeTypeMap
    {
        public static string GetMimeType(string extension)
        {
            return HeyRed.Mime.MimeTypesMap.GetMimeType(extension);
        }
    }
}
