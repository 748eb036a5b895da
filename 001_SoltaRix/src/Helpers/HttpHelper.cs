using System.IO;
using System.Net;
using HttpService;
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
        /// True when at least one network interface is up (UpdateService). No server is contacted.
        /// </summary>
        public static bool CheckInternetConnection()
        {
            return UpdateService.Instance.CheckInternetConnection();
        }

        /// <summary>
        /// Body of a GET to url as text (UpdateService).
        /// </summary>
        public static string GetInfoFromWeb(string url)
        {
            return UpdateService.Instance.Get(url);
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
