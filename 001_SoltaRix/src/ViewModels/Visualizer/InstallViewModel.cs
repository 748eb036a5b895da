/*
 * Backs the prompt that offers a new version. It loads three captions from the language package,
 * and its commands close the window passed in, open a fixed web page when its host resolves, or
 * launch a downloaded installer. The update command reads the installer path from UpdateInfo.xml
 * under the temp directory and copies that file into the application folder. It then starts the
 * installer with elevation and ends the current process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using LanleVel.MVVM.Framework;
using System.Xml;

namespace SoltaRix.ViewModels.Visualizer
{
    /// <summary>  
    /// 新版本安装界面ViewModel
    /// </summary>  
    public class InstallViewModel : BaseViewModel
    {
        private string installContent;

        public string InstallContent
        {
            get { return installContent; }
            set
            {
                this.installContent = value;
                this.RaisePropertyChanged("InstallContent");
            }
        }

        private string knowMoreText;

        public string KnowMoreText
        {
            get { return knowMoreText; }
            set
            {
                this.knowMoreText = value;
                this.RaisePropertyChanged("KnowMoreText");
            }
        }

        private string updateNowText;

        public string UpdateNowText
        {
            get { return updateNowText; }
            set
            {
                this.updateNowText = value;
                this.RaisePropertyChanged("UpdateNowText");
            }
        }

        public ICommand CloseCommand { get; set; }

        public ICommand UpdateNowCommand { get; set; }

        public ICommand HyperlinkClick { get; set; }

        protected override void InitializedAttribute() { }

        protected override void InitializedCommand()
        {
            this.CloseCommand = new DelegateCommand<object>(this.Close);
            this.UpdateNowCommand = new DelegateCommand<object>(this.UpdateNow);
            this.HyperlinkClick = new DelegateCommand<EventCommandParameter>(this.Hyperlink);
        }

        protected override void RegisterLanguageHandle()
        {
            this.InstallContent = LanguageHelper.CurrentPackage["Key_InstallContent"];
            this.KnowMoreText = LanguageHelper.CurrentPackage["Key_KnowMoreText"];
            this.UpdateNowText = LanguageHelper.CurrentPackage["Key_UpdateNowText"];
        }

        /// <summary>
        /// Opens the page through the shell only when its host name resolves through DNS.
        /// </summary>
        private void Hyperlink(EventCommandParameter parameter)
        {
            string url = "http://www.product-site.example";
            if (!url.StartsWith("http"))
                url = "http://" + url;
            Uri result = new Uri(url);
            if (this.CheckUrlEnabled(result.Host)) Process.Start(url);
        }

        /// <summary>
        /// Any lookup exception, including having no network, gives false. The argument is a bare
        /// host name, not a full address.
        /// </summary>
        private bool CheckUrlEnabled(string url)
        {
            try
            {
                Dns.GetHostByName(url);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns quietly when the temp UpdateInfo.xml is missing. If several InstallShieldPath
        /// children sit under the UpdateInfo root, the last one wins. A null XmlResolver keeps
        /// external resources from being fetched while the document loads.
        /// </summary>
        private void UpdateNow(object e)
        {
            string sourcePath = System.IO.Path.GetTempPath() + "\\VisualCamUpdateDown\\UpdateInfo.xml";
            if (!File.Exists(sourcePath))
            {
                return;
            }

            XmlDocument XmlDoc = new XmlDocument();
            XmlDoc.XmlResolver = null;
            XmlDoc.Load(sourcePath);
            string installPath = "";
            XmlNodeList nodeList = XmlDoc.SelectSingleNode("/UpdateInfo").ChildNodes; //获取UpdateInfo所有的子节点
            if (nodeList != null)
            {
                foreach (XmlNode xn in nodeList) //遍历所有子节点
                {
                    if (xn.Name == "InstallShieldPath")
                    {
                        installPath = xn.InnerText;
                    }
                }
            }

            // Replaces any UpdateInfo.xml in the application base directory with the loaded
            // document, and writes the temp copy back as well.
            string currentXmlFile = AppDomain.CurrentDomain.BaseDirectory + "\\UpdateInfo.xml";
            if (File.Exists(currentXmlFile))
            {
                File.Delete(currentXmlFile);
            }
            XmlDoc.Save(sourcePath);
            XmlDoc.Save(currentXmlFile);

            // Nothing is launched when the path is empty or the installer file is gone. The XML
            // copies have already been written by this point.
            if (!File.Exists(installPath))
            {
                return;
            }

            // With UseShellExecute, the "runas" verb requests elevation. If the start throws, for
            // example because the elevation prompt was declined, the fault is logged and the
            // program keeps running. Otherwise the current process is killed as soon as the
            // installer has started.
            Task.Factory.StartNew(() =>
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = installPath,
                    UseShellExecute = true,
                    Verb = "runas"
                });
            }).ContinueWith(r =>
            {
                if (r.IsFaulted)
                {
                    LanleVel.Log.LogHelper.LogError(r.Exception);
                    return;
                }
                using (Process currentProcess = Process.GetCurrentProcess())
                {
                    currentProcess.Kill();
                }
            });
        }

        /// <summary>
        /// Closes the window passed as the command parameter; any other parameter is ignored.
        /// </summary>
        private void Close(object e)
        {
            var window = e as Window;
            if (window == null)
                return;
            window.Close();
        }
    }
}
