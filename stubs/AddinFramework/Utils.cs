// Stand-in for the host application's add-in framework: helpers that add-ins share.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using Newtonsoft.Json;

namespace SplitMediaLabs.Xsplit.AddinFramework
{
    public static class Utils
    {
        /// <summary>Sends data to url with method and returns the text of the answer.</summary>
        public static string GenerateHttpWebRequestResponse(string url, string data, string method)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            if (method != "GET")
            {
                byte[] body = Encoding.UTF8.GetBytes(data);
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
            }
            using (WebResponse response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>The text of the document's node, or defaultValue where there is none.</summary>
        public static string GetNodeValueDef(XmlDocument node, string defaultValue)
        {
            return node == null || node.DocumentElement == null ? defaultValue : node.DocumentElement.InnerText;
        }

        public static void WriteToDebugView(string text)
        {
            Debug.WriteLine(text);
        }

        public static void LogException(Exception e, params string[] details)
        {
            Trace.WriteLine(e + Environment.NewLine + string.Join(Environment.NewLine, details));
        }
    }
}
