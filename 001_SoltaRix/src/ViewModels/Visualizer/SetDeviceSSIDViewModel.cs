/*
 * Reads and writes a device's Wi-Fi SSID and key over HTTP GET requests to CGI paths under
 * BaseUrl, each sent with a Basic Authorization header built from fixed account fields. Loaded
 * fetches the current values on a background task, pulls them out of the reply text with
 * GetValueByStr and copies them onto the UI thread. Confirm sends the edited values back as query
 * parameters and does not read the reply. The account fields must be assigned in
 * InitializedAttribute before either request builds its header.
 */
using LanleVel.MVVM.Framework;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace SoltaRix.ViewModels.Visualizer
{
    public class SetDeviceSSIDViewModel : BaseViewModel
    {
        private string ssid;
        private string password;
        /// <summary>
        /// True while the current Wi-Fi settings are being fetched; set by Loaded and cleared only
        /// when a non-empty reply has been applied.
        /// </summary>
        private bool isInit = false;
        private string confrimText;
        private string passwordText;

        public string SSID
        {
            get { return ssid; }
            set { ssid = value; RaisePropertyChanged("SSID"); }
        }

        public string Password
        {
            get { return password; }
            set { password = value; RaisePropertyChanged("Password"); }
        }

        public bool IsInit
        {
            get { return isInit; }
            set { isInit = value; RaisePropertyChanged("IsInit"); }
        }

        public string ConfirmText
        {
            get { return confrimText; }
            set { confrimText = value; RaisePropertyChanged("ConfirmText"); }
        }

        public string PasswordText
        {
            get { return passwordText; }
            set { passwordText = value; RaisePropertyChanged("PasswordText"); }
        }

        /// <summary>
        /// Request paths begin with "/" and are appended by plain concatenation, so this is used
        /// exactly as passed to the constructor.
        /// </summary>
        private string BaseUrl { get; set; }

        /// <summary>
        /// Account name and password for the Basic header; both are assigned in
        /// InitializedAttribute.
        /// </summary>
        private string username { get; set; }

        private string upassword { get; set; }

        public System.Windows.Input.ICommand ConfirmCommand { get; set; }

        public System.Windows.Input.ICommand WinCloseCommand { get; set; }

        public System.Windows.Input.ICommand LoadedCommand { get; set; }

        public SetDeviceSSIDViewModel(string baseUrl)
        {
            BaseUrl = baseUrl;
        }
        
        /// <summary>初始化属性资源</summary>
        protected override void InitializedAttribute()
        {
            // The same fixed account is used by both Loaded and Confirm.
            username = "admin";
            upassword = "9999";
        }

        /// <summary>命令的实现</summary>
        protected override void InitializedCommand()
        {
            ConfirmCommand = new DelegateCommand<object>(Confirm);
            WinCloseCommand = new DelegateCommand<object>(WinClose);
            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
        }

        /// <summary>语言资源处理</summary>
        protected override void RegisterLanguageHandle()
        {
            ConfirmText = LanguageHelper.CurrentPackage["Key_Common_Confirm"];
            PasswordText = LanguageHelper.CurrentPackage["VisualCam_PasswordText"];
            Title = LanguageHelper.CurrentPackage["Key_SSIDSettingTitle"];
        }

        /// <summary>
        /// Runs the read off the UI thread, then applies the result through the dispatcher.
        /// </summary>
        private void Loaded(EventCommandParameter parameter)
        { 
            IsInit = true;
            string url = BaseUrl + "/cgi-bin/admin/getwifi.cgi";
            // The Basic token is the Base64 of "name:password" encoded with Encoding.Default.
            string autho = Convert.ToBase64String(Encoding.Default.GetBytes(username + ":" + upassword));

            // Captured by both lambdas: the first task writes it and the continuation reads it
            // after that task has finished.
            string msg = string.Empty;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Allows up to 30 seconds; any failure is swallowed, so msg stays empty.
                    msg =  Get(url, autho, 30000);
                }
                catch (Exception)
                {
                    
                }
            }).ContinueWith(r =>
            {
                // On an empty or failed reply, SSID, Password and IsInit are all left unchanged.
                if (!string.IsNullOrEmpty(msg))
                {
                    // The continuation may run off the UI thread, so bound properties are set
                    // through the application dispatcher.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        SSID = GetValueByStr(msg, "wifissid");
                        Password = GetValueByStr(msg, "wifikey");
                        IsInit = false;
                    }));
                }
            });
        }

        /// <summary>
        /// Finds the text between `var name="` and the next `";`. For example, with name "wifissid"
        /// and msg `var wifissid="Home";`, the prefix is found at 0 and temp is `Home";`, so end is
        /// 4 and "Home" is returned. If the prefix is absent, it returns "".
        /// </summary>
        public static string GetValueByStr(string msg, string name)
        {
            string abc = string.Format("var {0}=\"", name);
            int index = msg.IndexOf(abc);
            if (index >= 0)
            {
                string temp = msg.Substring(index + abc.Length, msg.Length - (index + abc.Length));
                // end is measured within temp, which starts right after the opening quote.
                int end = temp.IndexOf("\";");
                return temp.Substring(0, end);
            }

            return "";
        }

        /// <summary>
        /// Expects the command parameter to be the Window to close.
        /// </summary>
        private void WinClose(object e)
        {
            (e as System.Windows.Window).Close();
        }

        private void Confirm(object e)
        {
            // SSID and key are percent-encoded before being added to the query string.
            string url = BaseUrl + "/cgi-bin/admin/setwifi.cgi?-ssidhide=0&-wifissid="+ Uri.EscapeDataString(SSID ?? "") + "&-wifikey=" + Uri.EscapeDataString(Password ?? "") + "&-secretmode=3&-wifichannel=0&-wifimode=1";
            string autho = Convert.ToBase64String(Encoding.Default.GetBytes(username + ":" + upassword));

            Task.Factory.StartNew(() =>
            {
                // Fire-and-forget with a 3-second timeout; the reply and any exception are not
                // examined, and the view is not updated.
                Get(url, autho, 3000);
            });
        }

        /// <summary>
        /// Sends a GET with the given Basic token and reads the whole response body as a UTF-8
        /// string; errors reach the caller. timeOut is in milliseconds.
        /// </summary>
        public string Get(string url, string authorization, int timeOut = 6000)
        {
            try
            {
                string result = "";
                HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
                req.Method = "Get";
                req.ContentType = "text/plain; charset=UTF-8";
                req.UserAgent = "Mozilla/5.0 (Windows NT 6.1; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/89.0.4389.90 Safari/537.36";
                req.Timeout = timeOut;
                req.Accept = "application/json, text/plain, */*";
                req.Headers.Add("Authorization", "Basic " + authorization);
                if (req != null)
                {
                    Stream stream = req.GetResponse().GetResponseStream();
                    StreamReader reader = new StreamReader(stream, Encoding.GetEncoding("utf-8"));
                    result = reader.ReadToEnd();
                    reader.Close();
                    stream.Close();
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
