using System.Web;

namespace DaldaTia.Helpers
{
    public static class MimeAssistant
    {
        /// <summary>
        /// The MIME type of a file, from its extension.
        /// </summary>
        public static string GetMimeType(string fileName)
        {
            return MimeMapping.GetMimeMapping(fileName);
        }
    }
}
