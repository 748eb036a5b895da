/*
 * Holds the bindable state of an About dialog: software name, version and rights text, details of
 * the connected camera with their localized captions, help and contact texts, and the visibility
 * of several labels and links. Each property with a backing field stores the value and raises
 * PropertyChanged under the property's own name, so the view refreshes on every assignment.
 * InitializedAttribute copies the version texts from App.SoftwareModel, calls UpdateDeviceInfo to
 * read the current device from the shared VideoManagerViewModel, loads the logo and derives
 * IRIS_Link from a saved setting. RegisterLanguageHandle fills the captions from the current
 * language package, and InitializedCommand points the view's events at static AboutService
 * handlers.
 */
using System;
using System.Collections.Generic;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using LanleVel.Log;
using SoltaRix.ViewModels.Services.SubWindows;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Helpers;

namespace SoltaRix.ViewModels.SubWindows
{
    #region "關於"

    public class AboutViewModel : BaseViewModel
    {

        #region "資料&命令綁定"
        /// <summary>
        /// HyperLink點選事件
        /// </summary>
        public ICommand MySherHyperlinkClick { get; set; }

        /// <summary>
        /// These command properties are null until InitializedCommand assigns them. Their
        /// auto-setters raise no change notification, so a binding that read them before then keeps
        /// the null.
        /// </summary>
        public ICommand HyperlinkClick { get; set; }

        public ICommand WinLoadedCommand { get; set; }

        public ICommand WinCloseCommand { get; set; }

        public ICommand MouseLeftButtonDownCommand { get; set; }

        ////小S流水號是否顯示
        private Visibility snVisible;
        /// <summary>
        /// 小S流水號是否顯示
        /// </summary>
        public Visibility SNVisble
        {
            get
            {
                return this.snVisible;
            }
            set
            {
                this.snVisible = value;
                // The string passed to RaisePropertyChanged must match the property name exactly,
                // including the spelling SNVisble. Renaming the property without changing this
                // string leaves bound controls unaware of changes, and the same pattern holds for
                // every notifying property below.
                this.RaisePropertyChanged("SNVisble");
            }
        }

        //影機流水號是否顯示
        private Visibility cameraNoVisible;
        /// <summary>
        /// 影機流水號是否顯示
        /// </summary>
        public Visibility CameraNoVisible
        {
            get
            {
                return this.cameraNoVisible;
            }
            set
            {
                this.cameraNoVisible = value;
                this.RaisePropertyChanged("CameraNoVisible");
            }
        }


        //前輟文字
        private string preTitle;
        /// <summary>
        /// 前輟文字
        /// </summary>
        public string PreTitle
        {
            get
            {
                return this.preTitle;
            }
            set
            {
                this.preTitle = value;
                this.RaisePropertyChanged("PreTitle");
            }
        }
        //公司名稱 產品型號
        string companyLabelText;
        /// <summary>
        /// 公司名稱 產品型號
        /// </summary>
        public string SoftwareName
        {
            get
            {
                return companyLabelText;
            }
            set
            {
                companyLabelText = value;
                // The notification uses the property name SoftwareName, not the backing field name
                // companyLabelText, because bindings match on the property.
                this.RaisePropertyChanged("SoftwareName");
            }
        }

        //連線設備相關資訊
        private string firmwareVer;
        /// <summary>
        /// 韌體版本
        /// </summary>
        public string FirmwareVer
        {
            get
            {
                return this.firmwareVer;
            }
            set
            {
                this.firmwareVer = value;
                this.RaisePropertyChanged("FirmwareVer");
            }
        }
        /// <summary>
        /// After UpdateDeviceInfo, this field, LensModel, DeviceName, SerialNumber and FirmwareVer
        /// above hold the four-letter text "null", not a null reference, unless a current device
        /// with a non-empty name is found.
        /// </summary>
        private string cameraModel;
        /// <summary>
        /// 影機型號
        /// </summary>
        public string CameraModel
        {
            get
            {
                return this.cameraModel;
            }
            set
            {
                this.cameraModel = value;
                this.RaisePropertyChanged("CameraModel");
            }
        }
        private string lensModel;
        /// <summary>
        /// 鏡頭型號
        /// </summary>
        public string LensModel
        {
            get
            {
                return this.lensModel;
            }
            set
            {
                this.lensModel = value;
                this.RaisePropertyChanged("LensModel");
            }
        }
        /// <summary>
        /// Set from the first entry of the scene's ResolutionCollection whenever DeviceCollection
        /// has entries. Unlike the other device fields it does not depend on CurrentDevice having a
        /// name, and it keeps the text "null" when the resolution collection is empty.
        /// </summary>
        private string maxResolution;
        /// <summary>
        /// 影像最大解析
        /// </summary>
        public string MaxResolution
        {
            get
            {
                return this.maxResolution;
            }
            set
            {
                this.maxResolution = value;
                this.RaisePropertyChanged("MaxResolution");
            }
        }
        private string deviceName;
        /// <summary>
        /// 影機名稱
        /// </summary>
        public string DeviceName
        {
            get
            {
                return this.deviceName;
            }
            set
            {
                this.deviceName = value;
                this.RaisePropertyChanged("DeviceName");
            }
        }
        private string serialNumber;
        /// <summary>
        /// 硬體序號
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return this.serialNumber;
            }
            set
            {
                this.serialNumber = value;
                this.RaisePropertyChanged("SerialNumber");
            }
        }


        /// <summary>
        /// Filled once in InitializedAttribute from App.SoftwareModel.VersionLabelText.
        /// RegisterLanguageHandle does not touch it, so it stays the same when the language
        /// changes.
        /// </summary>
        String versionLabelText;
        /// <summary>
        /// VersionLabel文字
        /// </summary>
        public string SoftwareVersion
        {
            get
            {
                return versionLabelText;
            }
            set
            {
                versionLabelText = value;
                this.RaisePropertyChanged("SoftwareVersion");
            }
        }
        //著作權文字
        private string softwareRightText;
        /// <summary>
        /// Like SoftwareVersion, this comes from App.SoftwareModel rather than from the language
        /// package.
        /// </summary>
        public string SoftwareRightText
        {
            get
            {
                return softwareRightText;
            }
            set
            {
                softwareRightText = value;
                this.RaisePropertyChanged("SoftwareRightText");
            }
        }

        /// <summary>
        /// There is no initializer, so it starts at Visibility.Visible, the enum's zero value.
        /// Within this class only the Isupdate setter changes it, always to the opposite of
        /// HyperlinkVisibility.
        /// </summary>
        private Visibility versionVisibility;
        /// <summary>
        /// VersionLabel文字 是否顯示
        /// </summary>
        public Visibility VersionVisibility
        {
            get
            {
                return this.versionVisibility;
            }
            set
            {
                this.versionVisibility = value;
                this.RaisePropertyChanged("VersionVisibility");
            }
        }
        private Visibility hyperlinkVisibility = Visibility.Collapsed;
        /// <summary>
        /// HyperLink連結 是否顯示
        /// </summary>
        public Visibility HyperlinkVisibility
        {
            get
            {
                return this.hyperlinkVisibility;
            }
            set
            {
                this.hyperlinkVisibility = value;
                this.RaisePropertyChanged("HyperlinkVisibility");
            }
        }
        /// <summary>
        /// The field initializer sets true without running the setter. VersionVisibility and
        /// HyperlinkVisibility therefore keep their own starting values (Visible and Collapsed)
        /// until Isupdate is first assigned.
        /// </summary>
        private bool isupdate = true;

        public bool Isupdate
        {
            get { return this.isupdate; }
            set
            {
                // The setter has no equality check, so assigning the current value still raises
                // Isupdate and then both visibility notifications.
                this.isupdate = value;
                this.RaisePropertyChanged("Isupdate");

                // True hides the version label and shows the hyperlink, and false does the
                // reverse, so exactly one of the two is visible after any assignment.
                if (this.isupdate)
                {
                    VersionVisibility = Visibility.Collapsed;
                    HyperlinkVisibility = Visibility.Visible;
                }
                else
                {
                    VersionVisibility = Visibility.Visible;
                    HyperlinkVisibility = Visibility.Collapsed;
                }
            }
        }



        /// <summary>
        /// LogoImage影像位置
        /// </summary>
        public BitmapImage LogoImage { get; set; }

        //設備顯示_名稱
        private Visibility detailVisibility;
        /// <summary>
        /// Within this class only UpdateDeviceInfo sets it.
        /// </summary>
        public Visibility DetailVisibility
        {
            get
            {
                return this.detailVisibility;
            }
            set
            {
                this.detailVisibility = value;
                this.RaisePropertyChanged("DetailVisibility");
            }
        }
        /// <summary>
        /// RegisterLanguageHandle fills the caption strings from DeviceNameTitle down to
        /// FirmwareVerTitle, and the help texts further down, from the current language package.
        /// </summary>
        private string deviceNameTitle;
        public string DeviceNameTitle
        {
            get
            {
                return this.deviceNameTitle;
            }
            set
            {
                this.deviceNameTitle = value;
                this.RaisePropertyChanged("DeviceNameTitle");
            }
        }
        private string serialNumberTitle;
        public string SerialNumberTitle
        {
            get
            {
                return this.serialNumberTitle;
            }
            set
            {
                this.serialNumberTitle = value;
                this.RaisePropertyChanged("SerialNumberTitle");
            }
        }
        private string maxResolutionTitle;
        public string MaxResolutionTitle
        {
            get
            {
                return this.maxResolutionTitle;
            }
            set
            {
                this.maxResolutionTitle = value;
                this.RaisePropertyChanged("MaxResolutionTitle");
            }
        }
        private string cameraModelTitle;
        public string CameraModelTitle
        {
            get
            {
                return this.cameraModelTitle;
            }
            set
            {
                this.cameraModelTitle = value;
                this.RaisePropertyChanged("CameraModelTitle");
            }
        }
        private string lensModelTitle;
        public string LensModelTitle
        {
            get
            {
                return this.lensModelTitle;
            }
            set
            {
                this.lensModelTitle = value;
                this.RaisePropertyChanged("LensModelTitle");
            }
        }
        private string firmwareVerTitle;
        public string FirmwareVerTitle
        {
            get
            {
                return this.firmwareVerTitle;
            }
            set
            {
                this.firmwareVerTitle = value;
                this.RaisePropertyChanged("FirmwareVerTitle");
            }
        }

        //iRIS register
        private Visibility iRISLink_Visible;
        public Visibility IRISLink_Visible
        {
            get
            {
                return this.iRISLink_Visible;
            }
            set
            {
                this.iRISLink_Visible = value;
                this.RaisePropertyChanged("IRISLink_Visible");
            }
        }

        /// <summary>
        /// Derived in InitializedAttribute from IRIS_RegistLink. It stays null unless the stored
        /// link is longer than four characters and contains ".com".
        /// </summary>
        private string iRIS_Link;
        public string IRIS_Link
        {
            get
            {
                return this.iRIS_Link;
            }
            set
            {
                this.iRIS_Link = value;
                this.RaisePropertyChanged("IRIS_Link");
            }
        }

        /// <summary>
        /// Read in InitializedAttribute from the saved setting Key_Register_IRISLink, and only when
        /// the version mode is IRIS.
        /// </summary>
        private string iRIS_RegistLink;
        public string IRIS_RegistLink
        {
            get
            {
                return this.iRIS_RegistLink;
            }
            set
            {
                this.iRIS_RegistLink = value;
                this.RaisePropertyChanged("IRIS_RegistLink");
            }
        }

        //联系顯示
        private string helpTitle;
        public string HelpTitle
        {
            get
            {
                return this.helpTitle;
            }
            set
            {
                
                this.helpTitle = value;
                this.RaisePropertyChanged("HelpTitle");
            }
        }

        //我的小S
        private string mySherLink;
        public string MySherLink
        {
            get
            {
                return this.mySherLink;
            }
            set
            {
                this.mySherLink = value;
                this.RaisePropertyChanged("MySherLink");
            }
        }

        //是否顯示我的小S
        private bool isShowMySherLink;
        /// <summary>
        /// Not assigned within this class, so it keeps the bool default false unless something
        /// outside sets it.
        /// </summary>
        public bool IsShowMySherLink
        {
            get
            {
                return isShowMySherLink;
            }
            set
            {
                this.isShowMySherLink = value;
                this.RaisePropertyChanged("IsShowMySherLink");
            }
        }

        //我的小S個資聲明
        private string mySherPrivacyPolicy;
        public string MySherPrivacyPolicy
        {
            get
            {
                return this.mySherPrivacyPolicy;
            }
            set
            {
                this.mySherPrivacyPolicy = value;
                this.RaisePropertyChanged("MySherPrivacyPolicy");
            }
        }

        //我的小S個資聲明受保護文字
        private string mySherPrivacyPolicyProtectText;
        public string MySherPrivacyPolicyProtectText
        {
            get
            {
                return this.mySherPrivacyPolicyProtectText;
            }
            set
            {
                this.mySherPrivacyPolicyProtectText = value;
                this.RaisePropertyChanged("MySherPrivacyPolicyProtectText");
            }
        }

        //一般顯示
        private string normalHelpText;
        public string NormalHelpText
        {
            get
            {
                return this.normalHelpText;
            }
            set
            {
                this.normalHelpText = value;
                this.RaisePropertyChanged("NormalHelpText");
            }
        }

        //一般聯系電話
        private string normalHelpPhone;
        public string NormalHelpPhone
        {
            get
            {
                return this.normalHelpPhone;
            }
            set
            {
                this.normalHelpPhone = value;
                this.RaisePropertyChanged("NormalHelpPhone");
            }
        }

        //小S顯示
        private string sm_HelpPhoneText;
        public string SM_HelpPhoneText
        {
            get
            {
                return this.sm_HelpPhoneText;
            }
            set
            {
                this.sm_HelpPhoneText = value;
                this.RaisePropertyChanged("SM_HelpPhoneText");
            }
        }

        private string sm_HelpPhone;
        public string SM_HelpPhone
        {
            get
            {
                return this.sm_HelpPhone;
            }
            set
            {
                this.sm_HelpPhone = value;
                this.RaisePropertyChanged("SM_HelpPhone");
            }
        }
        #endregion

        /// <summary>
        /// Public, and InitializedAttribute calls it once. Each call starts again from the
        /// placeholder text, so running it again gives a fresh snapshot of the current device.
        /// </summary>
        public void UpdateDeviceInfo()
        {
            // Every device field is first reset to the text "null", so a field the scene cannot
            // fill never keeps a value from an earlier call.
            string strNull = "null";
            FirmwareVer = strNull;
            CameraModel = strNull;
            LensModel = strNull;
            MaxResolution = strNull;
            DeviceName = strNull;
            SerialNumber = strNull;

            // Fetched from the locator singleton on each call. The null checks below keep a
            // missing VideoManagerViewModel from causing an exception.
            VideoManagerViewModel vvm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            // Details are shown only when video is showing and IsShowDeviceInfo equals exactly 1.
            // Any other setting value, or no view model, collapses them, and the text fields below
            // are filled either way.
            if (vvm != null && vvm.MainDeviceScene.IsVideoShow && App.SoftwareModel.IsShowDeviceInfo == 1)
            {
                DetailVisibility = Visibility.Visible;
            }
            else
            {
                DetailVisibility = Visibility.Collapsed;
            }
            if (vvm != null && vvm.MainDeviceScene.DeviceCollection.Count > 0)
            {
                // Only the first entry's Description is used, so the order of the collection
                // decides which resolution appears as the maximum.
                if (vvm.MainDeviceScene.ResolutionCollection.Count > 0)
                {
                    MaxResolution = vvm.MainDeviceScene.ResolutionCollection[0].Description;
                }
                // A null CurrentDevice or an empty DeviceName skips all five assignments and
                // leaves those fields at "null".
                if (vvm.MainDeviceScene.CurrentDevice != null && vvm.MainDeviceScene.CurrentDevice.DeviceName != "")
                {
                    // Each value has its underscores doubled, so a name like Cam_01 becomes
                    // Cam__01. In WPF content that parses access keys, a single underscore marks a
                    // shortcut letter and is hidden, while a doubled one shows as one literal
                    // underscore.
                    DeviceName = vvm.MainDeviceScene.CurrentDevice.DeviceName.Replace("_", "__");
                    SerialNumber = vvm.MainDeviceScene.CurrentDevice.SN.Replace("_", "__");
                    LensModel = vvm.MainDeviceScene.CurrentDevice.LensModel.Replace("_", "__");
                    CameraModel = vvm.MainDeviceScene.CurrentDevice.CameraModel.Replace("_", "__");
                    FirmwareVer = vvm.MainDeviceScene.CurrentDevice.FirmwareVersion.Replace("_", "__");
                }
            }
        }

        /// <summary>
        /// 初始化本ViewModel的屬性
        /// </summary>
        protected override void InitializedAttribute()
        {
            // Any exception from the steps below is logged and swallowed, and the steps after the
            // failing one are skipped. For example, an exception inside UpdateDeviceInfo leaves
            // LogoImage and the IRIS links unset.
            try
            {

                SoftwareVersion = App.SoftwareModel.VersionLabelText;
                SoftwareRightText = App.SoftwareModel.SoftwareRightText;

                UpdateDeviceInfo();
                // AboutIcon is appended straight after the application authority ",,," of a pack
                // URI, so it has to be a resource path that starts with "/". LogoImage raises no
                // change notification, so this assignment only reaches bindings that read it
                // afterwards.
                LogoImage = new BitmapImage(new Uri(string.Format("pack://application:,,,{0}", App.SoftwareModel.AboutIcon), UriKind.RelativeOrAbsolute));

                // The registration link is read and shortened only in the IRIS version mode.
                if (VersionHelper.GetVersionMode() == VersionEnum.IRIS)
                {
                    IRISLink_Visible = Visibility.Collapsed;
                    IRIS_RegistLink = LastSettingHelper.ReadValue<string>("Key_Register_IRISLink");
                    // Strings of four characters or fewer are skipped. IndexOf then finds the
                    // first ".com", and a negative result leaves IRIS_Link unchanged.
                    if (IRIS_RegistLink != null && IRIS_RegistLink.Length > 4)
                    {
                        int comIndex = IRIS_RegistLink.IndexOf(".com");
                        if (comIndex >= 0)
                        {
                            // Keeps everything up to and including ".com". If ".com" starts at
                            // index 10, Substring(0, 14) returns the first 14 characters, ending
                            // with the "m".
                            IRIS_Link = IRIS_RegistLink.Substring(0, comIndex + 4);
                        }
                    }
                }
                else
                {
                    IRISLink_Visible = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// 初始化本ViewModel的命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // Each command wraps a static AboutService method. The generic argument fixes the
            // parameter type the view has to supply: EventCommandParameter here, and a plain
            // object for MySherHyperlinkClick, which goes to AboutService.GarveTiaHyperlinkClick.
            this.HyperlinkClick = new DelegateCommand<EventCommandParameter>(AboutService.HyperlinkClick);
            this.WinLoadedCommand = new DelegateCommand<EventCommandParameter>(AboutService.WinLoaded);
            this.WinCloseCommand = new DelegateCommand<EventCommandParameter>(AboutService.WinClosing);
            this.MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(AboutService.MouseLeftButtonDown);
            this.MySherHyperlinkClick = new DelegateCommand<object>(AboutService.GarveTiaHyperlinkClick);
        }

        /// <summary>
        /// 註冊語系事件
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            //註冊國際化語系訊息
            Dictionary<string, string> resource = LanguageHelper.CurrentPackage;
            // PreTitle and SoftwareName go through LanguageSetHelper.GetLanguage with keys from
            // App.SoftwareModel. The remaining texts are read straight from the package
            // dictionary.
            this.PreTitle = LanguageSetHelper.GetLanguage(App.SoftwareModel.WinBarTitleBefore);
            this.SoftwareName = LanguageSetHelper.GetLanguage(App.SoftwareModel.SoftTitle);
            // The dictionary indexer throws KeyNotFoundException when the current package has no
            // such key. Nothing here catches it, so one absent key stops every caption after it
            // from being set.
            this.Title = resource["Key_HeaderBar_About"];
            this.CameraModelTitle = resource["Key_About_CameraModelTitle"];
            this.DeviceNameTitle = resource["Key_About_DeviceNameTitle"];
            this.FirmwareVerTitle = resource["Key_About_FirmwareVerTitle"];
            this.LensModelTitle = resource["Key_About_LensModelTitle"];
            this.MaxResolutionTitle = resource["Key_About_MaxResolutionTitle"];
            this.SerialNumberTitle = resource["Key_About_SerialNumberTitle"];
            this.MySherPrivacyPolicy = resource["Key_About_MySherPrivacyPolicy"];
            this.MySherPrivacyPolicyProtectText = resource["Key_About_MySherPrivacyPolicyProtectText"];
            this.HelpTitle = resource["Key_HeaderBar_Help"];
            this.NormalHelpText = resource["Key_Help_NormalPhoneText"];
            this.NormalHelpPhone = resource["Key_Help_NormalPhone"];
            this.SM_HelpPhoneText = resource["Key_Help_SM_Phone_Text"];
            this.SM_HelpPhone = resource["Key_Help_SM_Phone"];
        }
    }

    #endregion
}
