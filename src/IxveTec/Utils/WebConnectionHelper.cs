/*
 * Reachability checks used before web requests: an ICMP ping, and a probe that counts a host as
 * available when a read stream to it opens.
 */
using System;
using IxveTec.Web;
using System.Net.NetworkInformation;

namespace IxveTec.Utils
{
    public class WebConnectionHelper
    {
        public const int DEFAULT_REQUEST_TIMEOUT = 5000;
        /// <summary>
        /// Sends one ICMP echo with a 32-byte buffer and a 1000 ms timeout. Any exception, such as
        /// an unresolvable host, gives false.
        /// </summary>
        public static bool PingHost(string host)
        {
            try
            {
                using (Ping pingSender = new System.Net.NetworkInformation.Ping())
                {
                    PingOptions options = new System.Net.NetworkInformation.PingOptions();
                    byte[] buffer = new byte[32];
                    int timeout = 1000;
                    PingReply reply = pingSender.Send(host, timeout, buffer, options);
                    return reply.Status == System.Net.NetworkInformation.IPStatus.Success;
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }
        /// <summary>
        /// The stream is opened and disposed without being read, and any exception gives false. The
        /// call blocks the caller until the client returns.
        /// </summary>
        public static bool IsHostAvailable(string host)
        {
            try
            {
                using (var client = new GenericWebClient(WebConnectionHelper.DEFAULT_REQUEST_TIMEOUT))
                using (var stream = client.OpenRead(host))
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        public static bool IsMoodleAvailable()
        {
            return WebConnectionHelper.IsHostAvailable(MoodleWebApi.HostUri);
        }
        /// <summary>
        /// Both book indexers call this before using the web API.
        /// </summary>
        public static bool IsNormeviaAvailable()
        {
            return WebConnectionHelper.IsHostAvailable(@"http://reader-app.example");
        }
    }
}
