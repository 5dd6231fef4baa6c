/*
 * Sends the model-download requests: a GET to a URL, or a form POST whose body is the
 * parameters as escaped key=value pairs joined by '&', written in the given encoding. The
 * timeout (milliseconds), user agent and cookies are optional and applied when given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace MIROVIA.SView.Base.Utils
{
    public static class HttpWebResponseUtility
    {
        public static HttpWebResponse CreateGetHttpResponse(string url, int? timeout, string userAgent, CookieCollection cookies)
        {
            HttpWebRequest request = CreateRequest(url, timeout, userAgent, cookies);
            request.Method = "GET";
            return request.GetResponse() as HttpWebResponse;
        }

        public static HttpWebResponse CreatePostHttpResponse(string url, IDictionary<string, string> parameters, int? timeout, string userAgent, Encoding requestEncoding, CookieCollection cookies)
        {
            if (requestEncoding == null)
            {
                throw new ArgumentNullException("requestEncoding");
            }
            HttpWebRequest request = CreateRequest(url, timeout, userAgent, cookies);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            StringBuilder buffer = new StringBuilder();
            if (parameters != null)
            {
                foreach (KeyValuePair<string, string> pair in parameters)
                {
                    if (buffer.Length > 0)
                    {
                        buffer.Append('&');
                    }
                    buffer.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? ""));
                }
            }
            byte[] data = requestEncoding.GetBytes(buffer.ToString());
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            return request.GetResponse() as HttpWebResponse;
        }

        private static HttpWebRequest CreateRequest(string url, int? timeout, string userAgent, CookieCollection cookies)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("url");
            }
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            if (!string.IsNullOrEmpty(userAgent))
            {
                request.UserAgent = userAgent;
            }
            if (timeout.HasValue)
            {
                request.Timeout = timeout.Value;
            }
            if (cookies != null)
            {
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookies);
            }
            return request;
        }
    }
}
