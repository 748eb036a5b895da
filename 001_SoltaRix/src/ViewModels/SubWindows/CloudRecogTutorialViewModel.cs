/*
 * Backs the cloud-recognition tutorial window: a privacy-policy link and its texts, a
 * don't-show-again checkbox label and the window title. InitializedAttribute decides from
 * App.SoftwareModel whether the link is shown, and RegisterLanguageHandle fills the texts. One
 * command closes the window and the other opens the link. Closing copies the checkbox state into
 * the window's IsNotShowAgain.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using SoltaRix.Views.SubWindows;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.SubWindows
{
    public class CloudRecogTutorialViewModel : BaseViewModel
    {
        private string dontShowText;

        private string garveTiaLink;

        private bool isShowGarveTiaLink;

        private string garveTiaPrivacyPolicy;
        private string garveTiaPrivacyPolicyProtectText;

        #region 属性

        public ICommand CloseCommand { get; set; }

        public ICommand LinkCommand { get; set; }

        public string DontShowText
        {
            get { return this.dontShowText; }
            set
            {
                this.dontShowText = value;
                this.RaisePropertyChanged("DontShowText");
            }
        }

        public string GarveTiaLink
        {
            get { return this.garveTiaLink; }
            set
            {
                this.garveTiaLink = value;
                this.RaisePropertyChanged("GarveTiaLink");
            }
        }

        public bool IsShowGarveTiaLink
        {
            get { return this.isShowGarveTiaLink; }
            set
            {
                this.isShowGarveTiaLink = value;
                this.RaisePropertyChanged("IsShowGarveTiaLink");
            }
        }

        public string GarveTiaPrivacyPolicy
        {
            get { return this.garveTiaPrivacyPolicy; }
            set
            {
                this.garveTiaPrivacyPolicy = value;
                this.RaisePropertyChanged("GarveTiaPrivacyPolicy");
            }
        }

        public string GarveTiaPrivacyPolicyProtectText
        {
            get { return this.garveTiaPrivacyPolicyProtectText; }
            set
            {
                this.garveTiaPrivacyPolicyProtectText = value;
                this.RaisePropertyChanged("GarveTiaPrivacyPolicyProtectText");
            }
        }
        #endregion

        protected override void InitializedAttribute()
        {
            // A null or empty configured link hides it. In that case GarveTiaLink keeps its null
            // default.
            if (!string.IsNullOrEmpty(App.SoftwareModel.GarveTiaPrivacyPolicyLink))
            {
                this.IsShowGarveTiaLink = true;
                this.GarveTiaLink = App.SoftwareModel.GarveTiaPrivacyPolicyLink;
            }
            else
            {
                this.IsShowGarveTiaLink = false;
            }
        }

        protected override void InitializedCommand()
        {
            // Both commands take the raw command parameter. Close expects the window instance, and
            // the link command uses the parameter's ToString() as the address.
            this.CloseCommand = new DelegateCommand<object>(this.Close);
            this.LinkCommand = new DelegateCommand<object>(this.GarveTiaHyperlinkClick);
        }

        protected override void RegisterLanguageHandle()
        {
            Dictionary<string, string> lan = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage;
            this.GarveTiaPrivacyPolicy = lan["Key_About_GarveTiaPrivacyPolicy"];
            this.GarveTiaPrivacyPolicyProtectText = lan["Key_About_GarveTiaPrivacyPolicyProtectText"];
            // The checkbox label reuses the Key_TTSWaring_CheckBoxText entry. Like the other three
            // keys here it is indexed directly, so it must exist in the package.
            this.DontShowText = lan["Key_TTSWaring_CheckBoxText"];
            this.Title = lan["Key_CloudRecogWindow_Title"];
        }

        private void Close(object obj)
        {
            // The parameter must be the CloudRecogTutorialWindow itself, because for any other
            // object the as-cast yields null.
            CloudRecogTutorialWindow window = obj as CloudRecogTutorialWindow;
            window.Close();

            // The checkbox is read after Close(). An indeterminate (null) state is stored as
            // false, and a checked or unchecked box is stored as it is.
            bool? showAgain = window.ShowAgainTb.IsChecked;
            if (!showAgain.HasValue)
            {
                window.IsNotShowAgain = false;
            }
            else
            {
                window.IsNotShowAgain = showAgain;
            }
        }

        private void GarveTiaHyperlinkClick(object obj)
        {
            // Any exception, whether from a null parameter, an invalid URI or a failed launch, is
            // caught and discarded, so a bad link produces no visible effect.
            try
            {
                string url = obj.ToString();
                if (!url.StartsWith("http"))
                {
                    url = "http://" + url;
                }

                Uri targetURI = new Uri(url);
                Process.Start(url);
            }
            catch (Exception)
            {
            }
        }
    }
}
