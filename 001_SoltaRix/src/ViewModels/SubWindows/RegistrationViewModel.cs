/*
 * Supplies the texts of the registration notice window and routes its four commands to static
 * handlers in RegistrationViewModelService, which hold all the command logic. When the language is
 * applied, the version mode picks the key set. IRIS fills every text line, the title, the check
 * and OK texts and the register button text. GALVALIX fills lines one to five plus the check and
 * OK texts. In both modes the link comes from a stored setting, not from the language package.
 * Each property raises a change under its own name.
 */
using SoltaRix.Helpers;
using SoltaRix.ViewModels.Services.SubWindows;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.SubWindows
{
    public class RegistrationViewModel : BaseViewModel
    {
        /// <summary>
        /// 指令-关闭
        /// </summary>
        public ICommand WinCloseCommand { get; set; }
        /// <summary>
        /// 指令-超链接
        /// </summary>
        public ICommand HyperlinkClick { get; set; }
        /// <summary>
        /// 指令-注册
        /// </summary>
        public ICommand RegisterCommand { get; set; }
        /// <summary>
        /// 指令-注册检查
        /// </summary>
        public ICommand RegistCheckCommand { get; set; }
        /// <summary>
        /// Each property below reads and writes the field declared just above it, whatever that
        /// field is called.
        /// </summary>
        private string preTitle;
        /// <summary>
        /// 注册窗口-标题
        /// </summary>
        public string RegistTitle
        {
            get { return preTitle; }
            set
            {
                preTitle = value;
                RaisePropertyChanged("RegistTitle");
            }
        }
        private string companyLabelText;

        /// <summary>
        /// 注册窗口-第一行文案
        /// </summary>
        public string RegistText1
        {
            get { return companyLabelText; }
            set
            {
                companyLabelText = value;
                RaisePropertyChanged("RegistText1");
            }
        }
        private string firmwareVer;

        /// <summary>
        /// 注册窗口-第二行文案
        /// </summary>
        public string RegistText2
        {
            get { return firmwareVer; }
            set
            {
                firmwareVer = value;
                RaisePropertyChanged("RegistText2");
            }
        }
        private string cameraModel;

        /// <summary>
        /// 注册窗口-第三行文案
        /// </summary>
        public string RegistText3
        {
            get
            {
                return cameraModel;
            }
            set
            {
                cameraModel = value;
                RaisePropertyChanged("RegistText3");
            }
        }
        private string registText4;

        /// <summary>
        /// 注册窗口-第四行文案
        /// </summary>
        public string RegistText4
        {
            get { return registText4; }
            set
            {
                registText4 = value;
                RaisePropertyChanged("RegistText4");
            }
        }
        private string registText5;

        /// <summary>
        /// 注册窗口-第五行文案
        /// </summary>
        public string RegistText5
        {
            get { return registText5; }
            set
            {
                registText5 = value;
                RaisePropertyChanged("RegistText5");
            }
        }
        private string registText6;

        /// <summary>
        /// 注册窗口-第六行文案
        /// </summary>
        public string RegistText6
        {
            get
            {
                return registText6;
            }
            set
            {
                registText6 = value;
                RaisePropertyChanged("RegistText6");
            }
        }
        private string registText6Before;

        /// <summary>
        /// 注册窗口-第六行前部分文案
        /// </summary>
        public string RegistText6Before
        {
            get { return registText6Before; }
            set
            {
                registText6Before = value;
                RaisePropertyChanged("RegistText6Before");
            }
        }
        private string registText6After;
        /// <summary>
        /// 注册窗口-第六行后部分文案
        /// </summary>
        public string RegistText6After
        {
            get
            {
                return registText6After;
            }
            set
            {
                registText6After = value;
                RaisePropertyChanged("RegistText6After");
            }
        }
        private string urlLinkText;
        /// <summary>
        /// 注册窗口-URL链接
        /// </summary>
        public string UrlLinkText
        {
            get
            {
                return urlLinkText;
            }
            set
            {
                urlLinkText = value;
                RaisePropertyChanged("UrlLinkText");
            }
        }

        private string registText7;

        /// <summary>
        /// 注册窗口-第七行文案
        /// </summary>
        public string RegistText7
        {
            get
            {
                return registText7;
            }
            set
            {
                registText7 = value;
            }
        }
        private string registText8;

        /// <summary>
        /// 注册窗口-第八行文案
        /// </summary>
        public string RegistText8
        {
            get
            {
                return registText8;
            }
            set
            {
                registText8 = value;
            }
        }

        private string maxResolution;
        /// <summary>
        /// 检查更新按钮文案
        /// </summary>
        public string RegistTextCheck
        {
            get { return maxResolution; }
            set
            {
                maxResolution = value;
                RaisePropertyChanged("RegistTextCheck");
            }
        }
        private string deviceName;
        /// <summary>
        /// Ok按钮文案
        /// </summary>
        public string RegistTextOk
        {
            get
            {
                return deviceName;
            }
            set
            {
                deviceName = value;
                RaisePropertyChanged("RegistTextOk");
            }
        }

        private string registerButtonText;
        /// <summary>
        /// Register按钮文案
        /// </summary>
        public string RegisterButtonText
        {
            get
            {
                return registerButtonText;
            }
            set
            {
                // An equal value returns early, so reapplying the same language raises no change
                // for the button text.
                if (registerButtonText == value)
                    return;
                registerButtonText = value;
                RaisePropertyChanged("RegisterButtonText");

            }
        }

        protected override void InitializedAttribute()
        {

        }

        protected override void InitializedCommand()
        {
            // The hyperlink and check handlers receive an EventCommandParameter, while close and
            // register receive the raw command parameter. All four handlers are static, so they
            // get no reference to this view model beyond what the parameter carries.
            HyperlinkClick = new DelegateCommand<EventCommandParameter>(RegistrationViewModelService.HyperlinkClick);
            RegistCheckCommand = new DelegateCommand<EventCommandParameter>(RegistrationViewModelService.RegistCheck);
            WinCloseCommand = new DelegateCommand<object>(RegistrationViewModelService.WinClose);
            RegisterCommand = new DelegateCommand<object>(RegistrationViewModelService.Register);
        }

        protected override void RegisterLanguageHandle()
        {
            var package = LanguageHelper.CurrentPackage;
            // Only the IRIS and GALVALIX modes set any text; in another mode every property keeps
            // its earlier value, null when the language is first applied.
            if (VersionHelper.GetVersionMode() == VersionEnum.IRIS)
            {
                RegistText1 = package["Key_Regist_IRIS_1"];
                RegistText2 = package["Key_Regist_IRIS_2"];
                // The IRIS link is read from a stored setting rather than the language package, so
                // it does not change with the language.
                UrlLinkText = LastSettingHelper.ReadValue<string>("Key_Register_IRISLink");
                RegistText3 = package["Key_Regist_IRIS_3"];
                RegistText4 = package["Key_Regist_IRIS_4"];
                RegistText5 = package["Key_Regist_IRIS_5"];
                RegistText6 = package["Key_Regist_IRIS_6"];
                RegistText6Before = package["Key_Regist_IRIS_6_Before"];
                RegistText6After = package["Key_Regist_IRIS_6_After"];
                RegistText7 = package["Key_Regist_IRIS_7"];
                RegistText8 = package["Key_Regist_IRIS_8"];
                RegistTitle = package["Key_Regist_Title"];
                RegistTextCheck = package["Key_Regist_IRIS_Check"];
                // Both modes use the watermark OK key for the OK button text.
                RegistTextOk = package["Key_WaterMark_Ok"];
                RegisterButtonText = package["Key_IRIS_Help_RegisterDesk"];
            }
            if (VersionHelper.GetVersionMode() == VersionEnum.GALVALIX)
            {
                RegistText1 = package["Key_Regist_GALVALIX_1"];
                RegistText2 = package["Key_Regist_GALVALIX_2"];
                // Only the exact "zh-cn" language uses the first link. Every other language,
                // including other Chinese variants, gets the _EN link.
                if (LanguageHelper.CurrentLanguage == "zh-cn")
                {
                    UrlLinkText = LastSettingHelper.ReadValue<string>("Key_Register_GALVALIXLink");
                }
                else
                {
                    UrlLinkText = LastSettingHelper.ReadValue<string>("Key_Register_GALVALIXLink_EN");
                }
                RegistText3 = package["Key_Regist_GALVALIX_3"];
                RegistText4 = package["Key_Regist_GALVALIX_4"];
                RegistText5 = package["Key_Regist_GALVALIX_5"];
                // For GALVALIX the check-button text comes from the sixth text key, and RegistText6
                // to 8, the title and the register button text are not set.
                RegistTextCheck = package["Key_Regist_GALVALIX_6"];
                RegistTextOk = package["Key_WaterMark_Ok"];
            }

        }
    }
}
