using System;
using System.IO;
using System.Net;
using System.Text;

namespace Drarinia.Client.Common.Base
{
    /// <summary>
    /// Plain HTTP requests to the back-end service. Bodies are JSON; GET and DELETE carry their
    /// data as the query string. Every request sends the session cookies the service has set, so
    /// the Identify forms are the same requests. Failures throw WebException.
    /// </summary>
    public static class HttpHelp
    {
        private static readonly CookieContainer Cookies = new CookieContainer();

        public static string SendPost(string url, string data) => Send("POST", url, data);

        public static string SendPostIdentify(string url, string data) => Send("POST", url, data);

        public static string SendPut(string url, string data) => Send("PUT", url, data);

        public static string SendDelete(string url, string data) => Send("DELETE", WithQuery(url, data), null);

        public static string SendGetIdentify(string url, string data) => Send("GET", WithQuery(url, data), null);

        /// <summary>
        /// With escape, the data is escaped as one query value (a JSON text, say).
        /// </summary>
        public static string SendGet(string url, string data, bool escape) => Send("GET", WithQuery(url, escape && data != null ? Uri.EscapeDataString(data) : data), null);

        private static string WithQuery(string url, string query) => string.IsNullOrEmpty(query) ? url : url + (url.Contains("?") ? "&" : "?") + query;

        private static string Send(string method, string url, string body)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.CookieContainer = Cookies;
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                request.ContentType = "application/json; charset=utf-8";
                using (var stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }
}
