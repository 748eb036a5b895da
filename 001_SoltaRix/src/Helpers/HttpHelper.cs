using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using SoltaRix.Consts;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Connection check and the share-image upload. Addresses come from the software settings
    /// (ShareImageBaseUrl) or from the caller.
    /// </summary>
    public static class HttpHelper
    {
        /// <summary>
        /// True when at least one network interface is up. No server is contacted.
        /// </summary>
        public static bool CheckInternetConnection()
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
        /// Body of a GET to url as text.
        /// </summary>
        public static string GetInfoFromWeb(string url)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = System.Text.Encoding.UTF8;
                return client.DownloadString(url);
            }
        }

        /// <summary>
        /// Uploads the file to the share server under its MD5 name; false when the upload fails.
        /// </summary>
        public static bool PostFile(string path, string md5)
        {
            string url = App.SoftwareModel.ShareImageBaseUrl + ShopConsts.UploadServletUrl + "?md5=" + md5;
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.UploadFile(url, "POST", path);
                }
                return true;
            }
            catch (WebException ex)
            {
                LanleVel.Log.LogHelper.LogError("PostFile " + Path.GetFileName(path) + " error:" + ex.Message);
                return false;
            }
        }
    }
}
