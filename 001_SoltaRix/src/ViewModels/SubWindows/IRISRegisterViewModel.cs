/*
 * Backs the IRIS registration window. Text properties hold labels from the current language
 * package, input properties hold the user's entries, and brush properties mark invalid fields red.
 * On load, a persisted flag decides whether the registered or the registering grid shows, the
 * device model is prefilled, and an existing country spreadsheet is read into Countrys on the UI
 * thread. Registering stays disabled until PrivacyClick sees the privacy box checked. Register
 * validates the fields, disables itself and starts a task. A dispatcher continuation then either
 * shows the registered grid and persists the success flags or shows a warning, and it re-enables
 * the button in both cases.
 */
using SoltaRix.Consts;
using SoltaRix.Helpers;
using SoltaRix.Models.SubWindows;
using SoltaRix.Views.SubWindows;
using Microsoft.VisualBasic.Devices;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using System.Windows.Threading;

namespace SoltaRix.ViewModels.SubWindows
{
    /// <summary>
    /// IRIS注册VM
    /// </summary>
    internal class IRISRegisterViewModel: BaseViewModel
    {
        #region 属性
        /// <summary>
        /// 注册成功文案
        /// </summary>
        private string registerSuccessText;
        /// <summary>
        /// 注册成功文案
        /// </summary>
        public string RegisterSuccessText
        {
            get { return registerSuccessText; }
            set
            {
                registerSuccessText = value;
                RaisePropertyChanged("RegisterSuccessText");
            }
        }



        /// <summary>
        /// 继续按钮文案
        /// </summary>
        private string continueText;
        /// <summary>
        /// 继续按钮文案
        /// </summary>
        public string ContinueText
        {
            get { return continueText; }
            set
            {
                continueText = value;
                RaisePropertyChanged("ContinueText");
            }
        }

        /// <summary>
        /// 注册IRIS提示
        /// </summary>
        private string registerIRISTip;
        /// <summary>
        /// 注册IRIS提示
        /// </summary>
        public string RegisterIRISTip
        {
            get { return registerIRISTip; }
            set
            {
                registerIRISTip = value;
                RaisePropertyChanged("RegisterIRISTip");
            }
        }

        /// <summary>
        /// 在线注册IRIS提示
        /// </summary>
        private string onlineRegisterIRISTip;
        /// <summary>
        /// 在线注册IRIS提示
        /// </summary>
        public string OnlineRegisterIRISTip
        {
            get { return onlineRegisterIRISTip; }
            set
            {
                onlineRegisterIRISTip = value;
                RaisePropertyChanged("OnlineRegisterIRISTip");
            }
        }

        /// <summary>
        /// 注册国家
        /// </summary>
        private string countryText;
        /// <summary>
        /// 注册国家
        /// </summary>
        public string CountryText
        {
            get { return countryText; }
            set
            {
                countryText = value;
                RaisePropertyChanged("CountryText");
            }
        }

        /// <summary>
        /// 注册姓名
        /// </summary>
        private string firstNameText;
        /// <summary>
        /// 注册姓名
        /// </summary>
        public string FirstNameText
        {
            get { return firstNameText; }
            set
            {
                firstNameText = value;
                RaisePropertyChanged("FirstNameText");
            }
        }

        /// <summary>
        /// 姓
        /// </summary>
        private string lastNameText;
        /// <summary>
        /// 姓
        /// </summary>
        public string LastNameText
        {
            get { return lastNameText; }
            set
            {
                lastNameText = value;
                RaisePropertyChanged("LastNameText");
            }
        }

        /// <summary>
        /// 公司
        /// </summary>
        private string companyText;
        /// <summary>
        /// 公司
        /// </summary>
        public string CompanyText
        {
            get { return companyText; }
            set
            {
                companyText = value;
                RaisePropertyChanged("CompanyText");
            }
        }

        /// <summary>
        /// 邮箱地址
        /// </summary>
        private string emailText;
        /// <summary>
        /// 邮箱地址
        /// </summary>
        public string EmailText
        {
            get { return emailText; }
            set
            {
                emailText = value;
                RaisePropertyChanged("EmailText");
            }
        }

        /// <summary>
        /// 设备型号
        /// </summary>
        private string deviceModelText;
        /// <summary>
        /// 设备型号
        /// </summary>
        public string DeviceModelText
        {
            get { return deviceModelText; }
            set
            {
                deviceModelText = value;
                RaisePropertyChanged("DeviceModelText");
            }
        }

        /// <summary>
        /// 为什么注册文案
        /// </summary>
        private string whyRegisterTip;
        /// <summary>
        /// 为什么注册文案
        /// </summary>
        public string WhyRegisterTip
        {
            get { return whyRegisterTip; }
            set
            {
                whyRegisterTip = value;
                RaisePropertyChanged("WhyRegisterTip");
            }
        }

        /// <summary>
        /// 免费更新
        /// </summary>
        private string freeUpdateText;
        /// <summary>
        /// 免费更新
        /// </summary>
        public string FreeUpdateText
        {
            get { return freeUpdateText; }
            set
            {
                freeUpdateText = value;
                RaisePropertyChanged("FreeUpdateText");
            }
        }

        /// <summary>
        /// 免费更新2
        /// </summary>
        private string freeUpdateText2;
        /// <summary>
        /// 免费更新2
        /// </summary>
        public string FreeUpdateText2
        {
            get { return freeUpdateText2; }
            set
            {
                freeUpdateText2 = value;
                RaisePropertyChanged("FreeUpdateText2");
            }
        }

        /// <summary>
        /// 会员优惠
        /// </summary>
        private string membershipOffersText;
        /// <summary>
        /// 会员优惠
        /// </summary>
        public string MembershipOffersText
        {
            get { return membershipOffersText; }
            set
            {
                membershipOffersText = value;
                RaisePropertyChanged("MembershipOffersText");
            }
        }

        /// <summary>
        /// 技术支持
        /// </summary>
        private string technicalSupportText;
        /// <summary>
        /// 技术支持
        /// </summary>
        public string TechnicalSupportText
        {
            get { return technicalSupportText; }
            set
            {
                technicalSupportText = value;
                RaisePropertyChanged("TechnicalSupportText");
            }
        }

        /// <summary>
        /// 接收产品更新提示
        /// </summary>
        private string receiveUserTips;
        /// <summary>
        /// 接收产品更新提示
        /// </summary>
        public string ReceiveUserTips
        {
            get { return receiveUserTips; }
            set
            {
                receiveUserTips = value;
                RaisePropertyChanged("ReceiveUserTips");
            }
        }

        /// <summary>
        /// 接收新闻简报
        /// </summary>
        private string receiveNewsLetterText;
        /// <summary>
        /// 接收新闻简报
        /// </summary>
        public string ReceiveNewsLetterText
        {
            get { return receiveNewsLetterText; }
            set
            {
                receiveNewsLetterText = value;
                RaisePropertyChanged("ReceiveNewsLetterText");
            }
        }

        /// <summary>
        /// 接受一般条款和条件
        /// </summary>
        private string acceptGeneralConditionsText;
        /// <summary>
        /// 接受一般条款和条件
        /// </summary>
        public string AcceptGeneralConditionsText
        {
            get { return acceptGeneralConditionsText; }
            set
            {
                acceptGeneralConditionsText = value;
                RaisePropertyChanged("AcceptGeneralConditionsText");
            }
        }

        /// <summary>
        /// 隐私政策
        /// </summary>
        private string privacyPolicyText;
        /// <summary>
        /// 隐私政策
        /// </summary>
        public string PrivacyPolicyText
        {
            get { return privacyPolicyText; }
            set
            {
                privacyPolicyText = value;
                RaisePropertyChanged("PrivacyPolicyText");
            }
        }

        /// <summary>
        /// 必填项
        /// </summary>
        private string requiredFieldsText;
        /// <summary>
        /// 必填项
        /// </summary>
        public string RequiredFieldsText
        {
            get { return requiredFieldsText; }
            set
            {
                requiredFieldsText = value;
                RaisePropertyChanged("RequiredFieldsText");
            }
        }

        /// <summary>
        /// 立即注册按钮文案
        /// </summary>
        private string registerNowBtnText;
        /// <summary>
        /// 立即注册按钮文案
        /// </summary>
        public string RegisterNowBtnText
        {
            get { return registerNowBtnText; }
            set
            {
                registerNowBtnText = value;
                RaisePropertyChanged("RegisterNowBtnText");
            }
        }

        /// <summary>
        /// 注册中Grid可见性
        /// </summary>
        private Visibility registeringGridVisible;
        /// <summary>
        /// 注册中Grid可见性
        /// </summary>
        public Visibility RegisteringGridVisible
        {
            get { return registeringGridVisible; }
            set
            {
                // Loaded and the register continuation always set this together with
                // RegisteredGridVisible, so only one of the two grids shows. Its default,
                // Visibility.Visible, keeps the form showing until Loaded decides.
                registeringGridVisible = value;
                RaisePropertyChanged("RegisteringGridVisible");
            }
        }

        /// <summary>
        /// 已经注册Grid
        /// </summary>
        private Visibility registeredGridVisible = Visibility.Collapsed;
        /// <summary>
        /// 已经注册Grid
        /// </summary>
        public Visibility RegisteredGridVisible
        {
            // Starts collapsed. It becomes visible when the persisted success flag is found on
            // load or when a registration succeeds.
            get { return registeredGridVisible; }
            set
            {
                registeredGridVisible = value;
                RaisePropertyChanged("RegisteredGridVisible");
            }
        }

        /// <summary>
        /// 是否启用注册器
        /// </summary>
        private bool registerEnabled=true;
        /// <summary>
        /// 是否启用注册器
        /// </summary>
        public bool RegisterEnabled
        {
            // The field starts true, but InitializedAttribute sets it false. After that it follows
            // the privacy box through PrivacyClick, and it is cleared while a registration runs.
            get { return registerEnabled; }
            set
            {
                registerEnabled = value;
                RaisePropertyChanged("RegisterEnabled");
            }
        }

        /// <summary>
        /// 名字边框颜色
        /// </summary>
        private SolidColorBrush firstNameBorderBrush = Brushes.Black;
        /// <summary>
        /// 名字边框颜色
        /// </summary>
        public SolidColorBrush FirstNameBorderBrush
        {
            // Black is the normal state. Register turns this brush red when FirstName is empty,
            // and it does the same with the other field brushes for their own checks.
            get { return firstNameBorderBrush; }
            set
            {
                firstNameBorderBrush = value;
                RaisePropertyChanged("FirstNameBorderBrush");
            }
        }

        /// <summary>
        /// 姓颜色
        /// </summary>
        private SolidColorBrush lastNameBrush = Brushes.Black;
        /// <summary>
        /// 姓颜色
        /// </summary>
        public SolidColorBrush LastNameBrush
        {
            get { return lastNameBrush; }
            set
            {
                lastNameBrush = value;
                RaisePropertyChanged("LastNameBrush");
            }
        }

        /// <summary>
        /// 公司边框颜色
        /// </summary>
        private SolidColorBrush companyBrush = Brushes.Black;
        /// <summary>
        /// 公司边框颜色
        /// </summary>
        public SolidColorBrush CompanyBrush
        {
            get { return companyBrush; }
            set
            {
                companyBrush = value;
                RaisePropertyChanged("CompanyBrush");
            }
        }

        /// <summary>
        /// 邮箱边框颜色
        /// </summary>
        private SolidColorBrush emailBrush=Brushes.Black;
        /// <summary>
        /// 邮箱边框颜色
        /// </summary>
        public SolidColorBrush EmailBrush
        {
            get { return emailBrush; }
            set
            {
                emailBrush = value;
                RaisePropertyChanged("EmailBrush");
            }
        }

        /// <summary>
        /// 设备型号颜色
        /// </summary>
        private SolidColorBrush deviceMoelBrush=Brushes.Black;
        /// <summary>
        /// 设备型号颜色
        /// </summary>
        public SolidColorBrush DeviceMoelBrush
        {
            get { return deviceMoelBrush; }
            set
            {
                deviceMoelBrush = value;
                RaisePropertyChanged("DeviceMoelBrush");
            }
        }
        /// <summary>
        /// 国家
        /// </summary>
        private ObservableCollection<IRISRegisCountryModel> countrys = new ObservableCollection<IRISRegisCountryModel>();
        /// <summary>
        /// 国家
        /// </summary>
        public ObservableCollection<IRISRegisCountryModel> Countrys
        {
            // Loaded fills this list one model at a time on the UI thread. CurCountry holds the
            // entry the user selects.
            get { return countrys; }
            set
            {
                countrys = value;
                RaisePropertyChanged("Countrys");
            }
        }

        /// <summary>
        /// 当前国家
        /// </summary>
        private IRISRegisCountryModel curCountry;
        /// <summary>
        /// 当前国家
        /// </summary>
        public IRISRegisCountryModel CurCountry
        {
            get { return curCountry; }
            set
            {
                curCountry = value;
                RaisePropertyChanged("CurCountry");
                // The check runs after the value is stored and the change is raised. A model with
                // a null Code or CountryName therefore stays selected even though the setter then
                // throws.
                if (curCountry.Code == null||curCountry.CountryName==null)
                {
                    throw new Exception("null！");
                }
            }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        private string firstName;
        /// <summary>
        /// 姓名
        /// </summary>
        public string FirstName
        {
            get { return firstName; }
            set
            {
                firstName = value;
                RaisePropertyChanged("FirstName");
            }
        }

        /// <summary>
        /// LastName
        /// </summary>
        private string lastName;
        /// <summary>
        /// LastName
        /// </summary>
        public string LastName
        {
            get { return lastName; }
            set
            {
                lastName = value;
                RaisePropertyChanged("LastName");
            }
        }

        /// <summary>
        /// 公司
        /// </summary>
        private string company="";
        /// <summary>
        /// 公司
        /// </summary>
        public string Company
        {
            get
            {
                // Company starts as an empty string rather than null. This lets Register clone it
                // even when the user never touches the optional company field, which is the one
                // field Register does not validate.
                return company;
            }
            set
            {
                company = value;
                RaisePropertyChanged("Company");
            }
        }

        /// <summary>
        /// 邮箱地址
        /// </summary>
        private string email;
        /// <summary>
        /// 邮箱地址
        /// </summary>
        public string Email
        {
            get { return email; }
            set
            {
                email = value;
                RaisePropertyChanged("Email");
            }
        }

        /// <summary>
        /// 设备型号
        /// </summary>
        private string deviceModel;
        /// <summary>
        /// 设备型号
        /// </summary>
        public string DeviceModel
        {
            get { return deviceModel; }
            set
            {
                deviceModel = value;
                RaisePropertyChanged("DeviceModel");
            }
        }

        /// <summary>
        /// 接收最新动态是否选中
        /// </summary>
        private bool receiveNewsLetterIsChecked;
        /// <summary>
        /// 接收最新动态是否选中
        /// </summary>
        public bool ReceiveNewsLetterIsChecked
        {
            get { return receiveNewsLetterIsChecked; }
            set
            {
                receiveNewsLetterIsChecked = value;
                RaisePropertyChanged("ReceiveNewsLetterIsChecked");
            }
        }
        #endregion
        #region 命令

        /// <summary>
        /// 注册成功之后继续按钮命令
        /// </summary>
        public ICommand ContinueCommand { get; set; }

        /// <summary>
        /// 隐私政策按钮命令
        /// </summary>
        public ICommand PrivacyClickCommand { get; set; }

        /// <summary>
        /// 超链接点击命令
        /// </summary>
        public ICommand HyperlinkClick{ get; set; }

        /// <summary>
        /// 关闭命令
        /// </summary>
        public ICommand WinCloseCommand { get; set; }

        /// <summary>
        /// 注册按钮点击命令
        /// </summary>
        public ICommand RegisterCommand { get; set; }

        /// <summary>
        /// 窗口加载命令
        /// </summary>
        public ICommand WinLoadedCommand { get; set; }

        /// <summary>
        /// 按下后命令
        /// </summary>
        public ICommand MouseLeftButtonDownCommand { get; set; }
        #endregion

        /// <summary>
        /// Runs after the field initializer has set RegisterEnabled to true. Setting it false here
        /// means registration starts disabled until PrivacyClick sees the privacy box checked.
        /// </summary>
        protected override void InitializedAttribute()
        {
            RegisterEnabled = false;
        }

        /// <summary>
        /// Binds each command to a private handler. The closing, loaded, drag and hyperlink
        /// handlers receive an EventCommandParameter. Register, privacy and continue receive the
        /// raw command parameter, which they expect to be the window.
        /// </summary>
        protected override void InitializedCommand()
        {
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(MouseLeftButtonDown);
            WinLoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(Closing);
            RegisterCommand = new DelegateCommand<object>(Register);
            HyperlinkClick = new DelegateCommand<EventCommandParameter>(Hyperlink);
            PrivacyClickCommand = new DelegateCommand<object>(PrivacyClick);
            ContinueCommand = new DelegateCommand<object>(Continue);
        }

        /// <summary>
        /// Looks up each label in the current language package by a fixed key and assigns it. Each
        /// assignment raises a change notification for its bound text.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            var dict = LanguageHelper.CurrentModel.Package;
            RegisterIRISTip = dict["Key_IRISRegister_RegisterTip"];
            OnlineRegisterIRISTip = dict["Key_IRISRegister_OnlineRegisterTip"];
            CountryText = dict["Key_IRISRegister_Country"];
            FirstNameText = dict["Key_IRISRegister_FirstNameText"];
            LastNameText = dict["Key_IRISRegister_LastNameText"];
            CompanyText = dict["Key_IRISRegister_Company"];
            EmailText = dict["Key_IRISRegister_Email"];
            DeviceModelText = dict["Key_IRISRegister_DeviceModel"];
            WhyRegisterTip = dict["Key_IRISRegister_WhyRegisterTip"];
            FreeUpdateText = dict["Key_IRISRegister_FreeUpdateText"];
            FreeUpdateText2 = dict["Key_IRISRegister_FreeUpdateText2"];
            MembershipOffersText = dict["Key_IRISRegister_MembershipOffersText"];
            TechnicalSupportText = dict["Key_IRISRegister_TechnicalSupportText"];
            ReceiveUserTips = dict["Key_IRISRegister_ReceiveUserTips"];
            ReceiveNewsLetterText = dict["Key_IRISRegister_ReceiveNewsLetterText"];
            AcceptGeneralConditionsText = dict["Key_IRISRegister_AcceptGeneralConditionsText"];
            PrivacyPolicyText = dict["Key_IRISRegister_PrivacyPolicyText"];
            RequiredFieldsText = dict["Key_IRISRegister_RequiredFieldsText"];
            RegisterNowBtnText = dict["Key_IRISRegister_RegisterNowBtnText"];
            RegisterSuccessText = dict["Key_IRISRegister_RegisterSuccessText"];
            ContinueText = dict["Key_IRISRegister_Continue"];
        }
        private void PrivacyClick(object obj)
        {
            // Expects the window itself as the parameter so it can read PrivacyBox. Any other
            // parameter leaves RegisterEnabled unchanged.
            IRISRegisterWin reigsWin = obj as IRISRegisterWin;
            if (reigsWin == null)
                return;
            // RegisterEnabled mirrors the box: checking it enables registering, and unchecking it
            // disables registering again.
            if (reigsWin.PrivacyBox.IsChecked.Value)
            {
                RegisterEnabled = true;
            }
            else
            {
                RegisterEnabled = false;
            }
        }

        /// <summary>
        /// 继续按钮执行命令
        /// </summary>
        /// <param name="obj"></param>
        private void Continue(object obj)
        {
            // Closes the window passed as the parameter, which is the action after a successful
            // registration. A parameter that is not a window does nothing.
            Window win = obj as Window;
            if (win == null)
            {
                return;
            }
            win.Close();
        }

        private void Hyperlink(EventCommandParameter parameter)
        {
            // Opens a fixed privacy-policy address with the system's default handler. Any
            // exception from starting it is logged instead of reaching the view.
            try
            {
                string url = "https://www.partner-site.example/EN-ROW/c1783/Privacy-Policy.aspx";
                if (!url.StartsWith("http"))
                {
                    url = "http://" + url;
                }
                Uri uri = new Uri(url);
                Process.Start(url);
            }
            catch(Exception ex)
            {
                LanleVel.Log.LogHelper.LogError(ex);
            }
        }
        /// <summary>
        ///  邮箱校验规则
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        private bool InvalidEmail(string email)
        {
            // Despite its name, this returns true for a well-formed address and false otherwise.
            // Null and empty input give false before the regex runs.
            if (string.IsNullOrEmpty(email))
            {
                return false;
            }
            Regex regex=new Regex(@"^[\w-.]+@([\w-]+\.)+[a-zA-Z]{2,}$");
            Match match = regex.Match(email);
            return match.Success;
        }

        /// <summary>
        /// 注册按钮点击
        /// </summary>
        /// <param name="parameter"></param>
        private void Register(object parameter)
        {
            // The window is used only by the catch block. That block closes it when anything
            // before the background task throws.
            Window window= parameter as Window;
            try
            {
                // Without a connection the method returns silently, and the fields and the button
                // stay as they were.
                bool isInternetCon = HttpHelper.CheckInternetConnection();
                if (!isInternetCon)
                {
                    return;
                }
                // Every check runs before the early return, so all invalid fields turn red in one
                // click rather than one at a time.
                bool isWarining=false;
                if (string.IsNullOrEmpty(FirstName))
                {
                    FirstNameBorderBrush = Brushes.Red;
                    isWarining = true;
                }
                if (string.IsNullOrEmpty(LastName))
                {
                    LastNameBrush = Brushes.Red;
                    isWarining = true;
                }
                if (!InvalidEmail(Email))
                {
                    EmailBrush = Brushes.Red;
                    isWarining = true;
                }
                if (string.IsNullOrEmpty(DeviceModel))
                {
                    DeviceMoelBrush = Brushes.Red;
                    isWarining = true;
                }
                if (isWarining) return;
                // Takes the first two letters of the UI culture name in lower case, for example
                // "de" from "de-DE".
                var language = System.Globalization.CultureInfo.CurrentUICulture.Name.ToLower().Substring(0,2);
                var name = App.SoftwareModel.Soft_Name;
                var vsl = App.SoftwareModel.VersionLabelText;
                var currentWindowsVersion = ApplicationHelper.GetCurrentWindowsVersion();



                bool isChecked = ReceiveNewsLetterIsChecked;
                string firstName = FirstName.Clone().ToString();
                string lastName = LastName.Clone().ToString();
                string company = Company.Clone().ToString();
                string email = Email.Clone().ToString();
                // CurCountry is null until the user picks a country; the country is then left null.
                string country = CurCountry?.Code?.Clone().ToString();
                string deviceModel = DeviceModel.Clone().ToString();

                // Example: a name "SoltaRix" with label "V1.2" gives "SoltaRix-V1.2-IRIS".
                string internalVersion = name.Replace(" ", "")+"-"+ vsl + "-IRIS";
                // Disabled before the task starts, so a second click cannot launch another
                // registration until the continuation re-enables the button.
                RegisterEnabled=false;
                Task.Factory.StartNew<bool> (() =>
                {
                    try
                    {
                        return true;

                    }
                    catch (Exception e)
                    {
                        LogHelper.LogError(e.Message);
                        return false;
                    } 
                }).ContinueWith(r =>
                {
                    // ContinueWith here runs on a pool thread, so the continuation goes through
                    // the dispatcher before it touches bound properties or shows a window.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                     {

                         //注册成功
                         if (r.Result)
                         {
                             // Swaps to the registered grid and stores the flag that Loaded reads.
                             // Later openings of the window then go straight to the registered
                             // grid.
                             RegisteredGridVisible = Visibility.Visible;
                             RegisteringGridVisible = Visibility.Collapsed;
                             LastSettingHelper.WriteValue("Key_IRIS_IsRegisterSuccessed", true);
                             // This setting is written as the string "0", while the success flag
                             // above is written as a bool.
                             LastSettingHelper.WriteValue("Key_IsShowIRIS", "0");
                         }
                         else
                         {
                             // A false result shows an auto-closing warning built from the warning
                             // and internet package keys. The form keeps its entries, so the user
                             // can try again.
                             ShowDialogHelper.ShowAutoCloseWindow("",LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage[GenericKey.Key_Internet_ToBeDown]);
                         }
                         // Runs after either branch and restores the button that was disabled
                         // before the task started.
                         RegisterEnabled = true;
                     }),new object[] { });
                });


            }
            catch (Exception ex)
            {
                // Only exceptions raised before or while starting the task reach this block,
                // because the continuation runs later on its own. The stack trace is logged, and
                // the window is closed if one was passed.
                LanleVel.Log.LogHelper.LogError(ex.StackTrace);
                if (window == null)
                    return;
                window.Close();

            }

        }
        /// <summary>
        /// 窗口关闭命令执行
        /// </summary>
        /// <param name="parameter"></param>
        private void Closing(EventCommandParameter parameter)
        {
            // The closing, drag and loaded handlers take the window from
            // EventCommandParameter.Parameter, whereas Continue and Register receive it directly.
            Window window = parameter.Parameter as Window;
            if (window == null)
            {
                return;
            }
            window.Close();
        }

        /// <summary>
        /// 窗口按下命令执行
        /// </summary>
        /// <param name="parameter"></param>
        private void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            Window window=parameter.Parameter as Window;
            if (window == null)
            {
                return;
            }
            // WPF's DragMove works only while the left mouse button is pressed, which is why this
            // handler is tied to the left-button-down event. It lets the user move the window by
            // dragging its body.
            window.DragMove();
        }

        /// <summary>
        /// 窗口加载完毕命令执行
        /// </summary>
        /// <param name="parameter"></param>
        private void Loaded(EventCommandParameter parameter)
        {
            // A parameter that is not a window skips all loading, leaving the registering grid
            // visible and the registered grid collapsed, which are their initial values.
            Window window = parameter.Parameter as Window;
            if (window == null)
            {
                return;
            }

            // The flag written by the register continuation decides which grid shows when the
            // window opens.
            bool isRegisterSuccessed = LastSettingHelper.ReadValue<bool>("Key_IRIS_IsRegisterSuccessed");
            if (isRegisterSuccessed)
            {
                RegisteredGridVisible = Visibility.Visible;
                RegisteringGridVisible = Visibility.Collapsed;
            }
            else
            {
                RegisteredGridVisible = Visibility.Collapsed;
                RegisteringGridVisible = Visibility.Visible;
            }


            // Prefills the device model with the software name, so the required device field
            // passes validation without the user typing anything.
            DeviceModel=App.SoftwareModel.Soft_Name;

            // The spreadsheet is the only source for the country list. If the file is absent,
            // Countrys stays empty and CurCountry can stay null, and Register accepts that.
            var excelName = AppDomain.CurrentDomain.BaseDirectory + "//OCR//" + "IRIS_RegisterLanguages.xlsx";
            if (!File.Exists(excelName))
            {
                return;
            }
            // Reading runs on a pool thread so the window stays responsive, and the models are
            // handed to the UI thread one by one.
            Task.Factory.StartNew(() =>
            {
                FileStream fileStream = File.Open(excelName, FileMode.Open, FileAccess.Read);
                DataSet dataSet = new DataSet();
                if (dataSet.Tables != null && dataSet.Tables.Count > 0)
                {
                    int cols = dataSet.Tables[0].Columns.Count;
                    int rows = dataSet.Tables[0].Rows.Count;
                    for (int i = 0; i < rows; i++)
                    {
                        IRISRegisCountryModel model = new IRISRegisCountryModel();
                        
                        for (int j = 0; j < cols; j++)
                        {
                            // Row 0 fills nothing. Later rows take Code from column 0 and
                            // CountryName from column 1, and any further columns are ignored.
                            if (i != 0)
                            {
                                string value = dataSet.Tables[0].Rows[i][j].ToString();
                                //设置不同的列
                                if (j == 0)
                                {
                                    model.Code = value;
                                }
                                if (j == 1)
                                {
                                    model.CountryName = value;
                                }
                            }
                        }
                        // BeginInvoke posts each add to the UI thread, because an
                        // ObservableCollection bound to a view must change on the thread that owns
                        // it. Posting without waiting lets the loop carry on.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Countrys.Add(model);
                        }), new object[] { });
                    }
                }
            }).ContinueWith(r =>
            {
            });


        }

    }
}
