/*
 * Performs the app's raw HTTP calls: UTF-8 text GET and POST, binary GET and a resumable streaming
 * GET. The first three build a fresh GenericWebClient per call, so each carries its 20-second
 * timeout and is disposed afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace IxveTec.Web
{
    public class GenericWebDataProvider : IWebDataProvider
    {
        public string GetString(string url, WebHeaderCollection headers = null)
        {
            using (var wb = new GenericWebClient())
            {
                if (headers != null)
                {
                    // The given collection replaces the client's headers outright; it is not
                    // merged into them.
                    wb.Headers = headers;
                }
                wb.Encoding = System.Text.Encoding.UTF8;
                return wb.DownloadString(url);
            }
        }

        public string PostString(string url, string data, WebHeaderCollection headers = null)
        {
            using (var wb = new GenericWebClient())
            {
                if (headers != null)
                {
                    wb.Headers = headers;
                }
                wb.Encoding = System.Text.Encoding.UTF8;
                return wb.UploadString(url, data);
            }
        }

        public byte[] GetData(string url, WebHeaderCollection headers = null)
        {
            using (var wb = new GenericWebClient())
            {
                if (headers != null)
                {
                    wb.Headers = headers;
                }
                return wb.DownloadData(url);
            }
        }

        /// <summary>
        /// Uses HttpWebRequest directly, so GenericWebClient's timeout does not apply. With offset
        /// 1000 the Range header asks for bytes from 1000 to the end, and contentLength is the
        /// response's length, which is the remaining part when the server honours the range. The
        /// caller owns the returned stream.
        /// </summary>
        public Stream GetStream(string url, long offset, out long contentLength)
        {
            var request = (HttpWebRequest)HttpWebRequest.Create(url);
            if (offset > 0)
            {
                request.AddRange(offset);
            }
            var response = request.GetResponse();
            contentLength = response.ContentLength;
            return response.GetResponseStream();
        }
    }
}
