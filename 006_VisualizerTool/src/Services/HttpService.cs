/*
 * Provides two static helpers for talking to a device over HTTP. Get fetches a page's text using
 * Basic authorization and a timeout. SplitValue returns whatever text follows a wifimode= marker
 * in a string. Neither keeps state between calls.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

namespace VisualizerTool.Services
{
    public class HttpService
    {
        /// <summary>
        /// 分割WifiMode字段和数据
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string SplitValue(string str)
        {
            string split = "wifimode=";
            int index = str.IndexOf(split);
            // The test is index > 0, so a marker at the very start of the string (index 0) is
            // treated like a missing one and gives an empty string. Example: for "x wifimode=AP"
            // the index is 2, the start is 2 + 9 = 11, and Substring(11, 13 - 11) returns "AP". A
            // null str throws before this point.
            if (index > 0)
            {
                int startIndex = index + split.Length;
                return str.Substring(startIndex, str.Length - startIndex);
            }
            else
            {
                //无法解析
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取网页文本
        /// </summary>
        /// <param name="url"></param>
        /// <param name="authorization"></param>
        /// <param name="timeOut"></param>
        /// <returns></returns>
        public static string Get(string url, string authorization, int timeOut = 6000)
        {
            try
            {
                string result = "";
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "Get";
                request.ContentType = "text/plain; charset=UTF-8";
                request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/89.0.4389.90 Safari/537.36";
                request.Timeout = timeOut;
                request.Accept = "application/json, text/plain, */*";
                // The token is appended after "Basic " unchanged, so under the Basic scheme it
                // must already be the base64 form of user:password.
                request.Headers.Add("Authorization", "Basic " + authorization);
                if (request != null)
                {
                    // GetResponse throws on a timeout, a failed connection or an error status; the
                    // catch passes that exception on to the caller, so a failure never comes back
                    // as an empty string.
                    var response = (HttpWebResponse)request.GetResponse();
                    var myStream = response.GetResponseStream();
                    var sr = new StreamReader(myStream, Encoding.GetEncoding("utf-8"));
                    result = sr.ReadToEnd();
                    sr.Close();
                    myStream.Close();
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
