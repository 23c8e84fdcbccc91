/*
 * Helpers that read one query parameter from a URL, or cut a content path out of an OEBPS URL.
 */
using System;
using System.Web;

namespace IxveTec.Utils
{
    public class UriHelper
    {
        /// <summary>
        /// A null, empty, relative or malformed URL gives null, as does a missing parameter.
        /// </summary>
        public static string GetParameter(string url, string paramName)
        {
            if(url == null || url.Length == 0)
            {
                return null;
            }
            try
            {
                Uri uri = new Uri(url);
                return HttpUtility.ParseQueryString(uri.Query)[paramName];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the text after the first case-sensitive "/OEBPS/", so "/b/OEBPS/Text/c1.xhtml"
        /// gives "Text/c1.xhtml". Returns null when the marker is absent.
        /// </summary>
        public static string GetContentPathFromOEBPSUrl(string urlText)
        {
            string pathPattern = "/OEBPS/";
            int pathStartPosition = urlText.IndexOf(pathPattern);
            return pathStartPosition > -1 ? urlText.Substring(pathStartPosition+pathPattern.Length) : null;
        }
    }
}
