/*
 * Extends WebClient so every request it builds gets one timeout, in milliseconds, 20000 unless the
 * constructor is given another value.
 */
using System;
using System.Net;

namespace IxveTec
{
    /// <summary>
    /// Класс обертка с функцией задания Timeout запроса
    /// </summary>
    public class GenericWebClient : WebClient
    {
        public const int REQUEST_TIMEOUT = 20000;
        public int Timeout { get; set; }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            var w = base.GetWebRequest(uri);
            // Timeout caps the wait for the response, and ReadWriteTimeout caps each later read or
            // write on the body, so a stalled transfer also fails.
            w.Timeout = Timeout;
            ((HttpWebRequest)w).ReadWriteTimeout = Timeout;
            return w;
        }

        public GenericWebClient()
        {
            Timeout = REQUEST_TIMEOUT;
        }

        public GenericWebClient(int timeout)
        {
            Timeout = timeout;
        }
    }
}
