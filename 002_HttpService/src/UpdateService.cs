using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using HttpService.Models;

namespace HttpService
{
    /// <summary>
    /// HTTP requests of the program: update check, downloads, uploads and plain GET/POST. Every
    /// address comes from the caller (the program's settings); none is held here.
    /// </summary>
    public class UpdateService
    {
        private static readonly UpdateService instance = new UpdateService();

        public static UpdateService Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Timeout of one request, in milliseconds.
        /// </summary>
        private const int RequestTimeout = 30000;

        private UpdateService()
        {
        }

        /// <summary>
        /// True when at least one network interface is up. No server is contacted.
        /// </summary>
        public bool CheckInternetConnection()
        {
            try
            {
                return NetworkInterface.GetIsNetworkAvailable();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// First IPv4 address of this machine, or an empty string.
        /// </summary>
        public string GetLocalIP()
        {
            foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    return address.ToString();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// GET; returns the body as UTF-8 text.
        /// </summary>
        public string Get(string url)
        {
            HttpWebRequest request = CreateRequest(url, "GET");
            return ReadResponse(request);
        }

        /// <summary>
        /// Asks the update server at baseUrl (ending in '?') for the newest version of appName;
        /// null when the server has no newer one (empty answer or version 0).
        /// </summary>
        public ResultContent CheckUpdateStatus(string appName, string version, string baseUrl, int scope)
        {
            string url = baseUrl + "appname=" + Uri.EscapeDataString(appName ?? string.Empty)
                + "&version=" + Uri.EscapeDataString(version ?? string.Empty) + "&scope=" + scope;
            string json = Get(url);
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                ResultContent result = (ResultContent)new DataContractJsonSerializer(typeof(ResultContent)).ReadObject(stream);
                return result != null && result.version > 0 ? result : null;
            }
        }

        /// <summary>
        /// Saves the body of url to path.
        /// </summary>
        public void DownFileByUrl(string url, string path)
        {
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(url, path);
            }
        }

        /// <summary>
        /// POSTs the pairs as an application/x-www-form-urlencoded form. Values are sent as given.
        /// An empty string when the server cannot be reached or fails (the caller tests for empty).
        /// </summary>
        public string PostData(string url, Dictionary<string, string> data)
        {
            StringBuilder form = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in data)
            {
                if (form.Length > 0)
                {
                    form.Append('&');
                }
                form.Append(pair.Key).Append('=').Append(pair.Value);
            }
            HttpWebRequest request = CreateRequest(url, "POST");
            request.ContentType = "application/x-www-form-urlencoded";
            try
            {
                WriteBody(request, Encoding.UTF8.GetBytes(form.ToString()));
                return ReadResponse(request);
            }
            catch (WebException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// POSTs an image as multipart/form-data with app key and secret as form fields.
        /// </summary>
        public string WebClientPostData(string url, string appKey, string appSecret, byte[] image)
        {
            var fields = new Dictionary<string, string> { { "app_key", appKey }, { "app_secret", appSecret } };
            return PostMultipart(url, fields, "image", "image.jpg", image);
        }

        /// <summary>
        /// Uploads one file as multipart/form-data; name goes in the form field "name".
        /// </summary>
        public string UpLoadFile(string url, string name, string fileName)
        {
            var fields = new Dictionary<string, string> { { "name", name } };
            return PostMultipart(url, fields, "file", Path.GetFileName(fileName), File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Uploads an image for STR recognition; name and type go as form fields. The only caller
        /// passes no extra fields (null).
        /// </summary>
        public string STRUploadImage(string url, byte[] image, string name, int type, Dictionary<string, string> fields)
        {
            var all = new Dictionary<string, string> { { "name", name }, { "type", type.ToString() } };
            return PostMultipart(url, all, "file", name + ".jpg", image);
        }

        /// <summary>
        /// The file's bytes as a base64 string.
        /// </summary>
        public string LoadAsBase64(string path)
        {
            return Convert.ToBase64String(File.ReadAllBytes(path));
        }

        /// <summary>
        /// Shortens a long string for signing: the first 10 characters, the length and the last 10
        /// characters. Strings of 20 characters or fewer are returned whole.
        /// </summary>
        public string Truncate(string q)
        {
            if (q == null)
            {
                return null;
            }
            int len = q.Length;
            return len <= 20 ? q : q.Substring(0, 10) + len + q.Substring(len - 10, 10);
        }

        /// <summary>
        /// Hash of the UTF-8 bytes of input, as lower-case hex.
        /// </summary>
        public string ComputeHash(string input, HashAlgorithm algorithm)
        {
            byte[] hash = algorithm.ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder builder = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                builder.Append(b.ToString("x2"));
            }
            return builder.ToString();
        }

        private string PostMultipart(string url, Dictionary<string, string> fields, string fileField, string fileName, byte[] file)
        {
            string boundary = "----" + Guid.NewGuid().ToString("N");
            using (MemoryStream body = new MemoryStream())
            {
                foreach (KeyValuePair<string, string> pair in fields)
                {
                    WriteText(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + pair.Key + "\"\r\n\r\n" + pair.Value + "\r\n");
                }
                WriteText(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + fileName
                    + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                body.Write(file, 0, file.Length);
                WriteText(body, "\r\n--" + boundary + "--\r\n");

                HttpWebRequest request = CreateRequest(url, "POST");
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                WriteBody(request, body.ToArray());
                return ReadResponse(request);
            }
        }

        private static void WriteText(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static HttpWebRequest CreateRequest(string url, string method)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.Timeout = RequestTimeout;
            return request;
        }

        private static void WriteBody(HttpWebRequest request, byte[] body)
        {
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
        }

        private static string ReadResponse(HttpWebRequest request)
        {
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
