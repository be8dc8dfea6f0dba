using System.Web;

namespace Helpers
{
    /// <summary>
    /// Content type of a file extension (".txt" gives "text/plain"), from the framework's MIME map;
    /// unknown extensions give "application/octet-stream".
    /// </summary>
    public static class MimeTypeHelper
    {
        public static string GetContentType(string extension)
        {
            return MimeMapping.GetMimeMapping("file" + extension);
        }
    }
}
