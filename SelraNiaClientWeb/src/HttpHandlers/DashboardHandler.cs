using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Services;
using SelraNia.Common.Entities;

namespace SelraNia.Client.Web.HttpHandlers
{
    /// <summary>
    /// Sends key/value requests to the dashboard's DataHandler.ashx, which sits under the
    /// SelraNiaToday URL of the client settings.
    /// </summary>
    public static class DashboardHandler
    {
        private const string DataHandlerPath = "DataHandler/DataHandler.ashx";

        /// <summary>
        /// Posts the pairs as a form (the "Key" pair names the operation) with the server
        /// credentials and returns the answer's text.
        /// </summary>
        public static string GetResponse(List<KeyValue> values)
        {
            string url = IpcProxyHelper.ClientSettings.Urls.SelraNiaToday;
            url = url.EndsWith("/") ? url + DataHandlerPath : url + "/" + DataHandlerPath;
            byte[] body = Encoding.UTF8.GetBytes(string.Join("&",
                values.Select(v => HttpUtility.UrlEncode(v.Key) + "=" + HttpUtility.UrlEncode(v.Value)).ToArray()));

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Credentials = ServerAvailability2.Instance.Credentials;
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
