/*
 * Reads the current time as reported by a remote web server, taken from the Date header of one
 * HTTPS response. The string method returns the raw header text, or an empty string on any
 * failure. GetNetDateTime turns that text into a DateTime.
 */
using System;
using System.Net;
using System.IO;

namespace CaldaRen
{
    /// <summary>
    /// Only static methods; each call makes a new request, and nothing is kept between calls.
    /// </summary>
    public class NetTime
    {
        /// <summary>
        /// 获取网络系统时间
        /// </summary>
        /// <returns>返回时间戳：Date: Wed, 22 Aug 2012 07:00:35 GMT</returns>
        public static string GetNetDateTimeString()
        {
            System.Net.WebRequest webRequest = null;
            System.Net.WebResponse webResponse = null;
            System.Net.WebHeaderCollection headerCollection = null;
            string datetime = string.Empty;

            try
            {
                // The 3-second timeout bounds the wait. Any failure, such as no network, a
                // timeout, or a TLS or HTTP error, lands in the catch and returns the empty
                // string.
                webRequest = System.Net.WebRequest.Create("https://www.baidu.com");
                webRequest.Timeout = 3000;
                webRequest.Credentials = System.Net.CredentialCache.DefaultCredentials;
                webResponse = webRequest.GetResponse();
                headerCollection = webResponse.Headers;

                foreach (var h in headerCollection.AllKeys)
                {
                    // The value is kept as sent, in RFC 1123 form and GMT. A response without a
                    // Date header leaves the empty string.
                    if (h == "Date")
                    {
                        datetime = headerCollection[h];
                    }
                }
                return datetime;
            }
            catch (Exception)
            {
                return datetime;
            }
            finally
            {
                // Runs after either return, aborting the request and closing the response so the
                // connection is released.
                if (webRequest != null)
                {
                    webRequest.Abort();
                }
                if (webResponse != null)
                {
                    webResponse.Close();
                }
                if (headerCollection != null)
                {
                    headerCollection.Clear();
                }
            }

        }

        /// <summary>
        /// 获取网络系统时间
        /// </summary>
        /// <returns>返回时间戳：Wed, 22 Aug 2012 07:00:35 GMT</returns>
        public static DateTime GetNetDateTime()
        {
            // Parsing is left to ConvertData.ConvertToDateTime, with the local DateTime.Now passed
            // as its fallback argument.
            return CaldaRen.ConvertData.ConvertToDateTime(GetNetDateTimeString(), DateTime.Now);
        }
    }
}
