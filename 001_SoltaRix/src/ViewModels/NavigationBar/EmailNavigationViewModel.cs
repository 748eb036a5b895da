/*
 * Holds the bound settings and commands of the email navigation panel and sends scanned images by
 * email. Setup, the capture hooks and the command handlers are passed on to
 * EmailNavigationViewModelService, each call getting this view model. SendFunc builds a
 * ServiceModel from the navigation parameter. In PDF mode it only hands the source paths to the
 * export helper. In other modes it converts each image, announces the new files and emails them on
 * a background task. HotKeyEmailExport emails an exported file when an event tagged with this GUID
 * arrives, using the key kept in _emailKey, which SendFunc sets. The UpdateNavigationParameter
 * overloads copy settings into EmailParameter by matching each option by its mode.
 */
using SoltaRix.Enums;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Export;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Scanner;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.Services.Navigation;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// EmailNavigation的ViewModel
    /// </summary>
    public class EmailNavigationViewModel : BaseNavigationViewModel,ISend,IDeleteImageFromWaitProcessList
    {
        //Start:工作进程和标志位
        private String _emailKey;

        public BackgroundWorker ImageProcessThread;
        //End:工作进程和标志位
        //Start:视图UI相关的属性、方法、标志位
        private bool captureButtonIsEnable = true;

        //SelectCroppingChangedCommnad
        public System.Windows.Input.ICommand SelectCroppingChangedCommnad { get; set; }

        //EmailCommand
        public System.Windows.Input.ICommand EmailCommand { get; set; }

        //CaptureCommand
        public System.Windows.Input.ICommand CaptureCommand { get; set; }

        //CaptureButtonIsEnable
        public Boolean CaptureButtonIsEnable
        {
            get { return captureButtonIsEnable; }
            set
            {
                // Returns early when the value is unchanged, so bindings get no change
                // notification for a repeated assignment; the text setters below raise it on every
                // set.
                if (captureButtonIsEnable == value) return;
                captureButtonIsEnable = value;
                RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }

        #region 视图UI显示控制

        private String photoButtonText;
        public String PhotoButtonText
        {
            get { return photoButtonText; }
            set
            {
                photoButtonText = value;
                RaisePropertyChanged("PhotoButtonText");
            }
        }

        #endregion
        //End:视图UI相关的属性、方法、标志位

        #region 界面参数属性

        #region 消除阴影、照片修复相关属性
        private EmailParameterModel emailParameter;

        /// <summary>
        /// 导航面板参数
        /// </summary>
        public EmailParameterModel EmailParameter
        {
            get { return emailParameter; }
            set
            {
                // This is reference equality, so only assigning the same instance is skipped; a
                // different instance with equal contents still raises the notification.
                if (emailParameter == value) return;

                emailParameter = value;
                RaisePropertyChanged("EmailParameter");
            }
        }

        private string croppingName;
        public string CroppingName
        {
            get { return croppingName; }
            set
            {
                croppingName = value;
                RaisePropertyChanged("CroppingName");
            }
        }

        private String removeFingerText;

        //去手指显示文本
        public String RemoveFingerText
        {
            get { return removeFingerText; }
            set
            {
                removeFingerText = value;
                RaisePropertyChanged("RemoveFingerText");
            }
        }

        private bool removeFingerIsEnable = true;

        //去手指是否可用
        public bool RemoveFingerIsEnable
        {
            get { return removeFingerIsEnable; }
            set
            {
                removeFingerIsEnable = value;
                RaisePropertyChanged("RemoveFingerIsEnable");
            }
        }

        #endregion

        #region 邮箱选项
        private string emailName;

        /// <summary>
        /// 邮箱设置Name
        /// </summary>
        public string EmailName
        {
            get { return emailName; }
            set
            {
                emailName = value;
                RaisePropertyChanged("EmailName");
            }
        }

        /// <summary>
        /// Starts as an empty collection rather than null, so the Count check in CanSend works
        /// before any option is added. Replacing the whole collection raises the notification so
        /// bindings follow the new instance.
        /// </summary>
        private ObservableCollection<EmailOptionModel> emailOptionModels = new ObservableCollection<EmailOptionModel>();

        /// <summary>
        /// 邮箱选项
        /// </summary>
        public ObservableCollection<EmailOptionModel> EmailOptionModels
        {
            get { return emailOptionModels; }
            set
            {
                emailOptionModels = value; 
                RaisePropertyChanged("EmailOptionModels");
            }
        }
        #endregion

        #region 发送按钮文本
        /// <summary>
        /// Starts empty until RegisterLanguageHandle assigns the localized send label.
        /// </summary>
        private string sendButtonText = "";

        /// <summary>
        /// 发送按钮文本
        /// </summary>
        public string SendButtonText
        {
            get { return sendButtonText; }
            set
            {
                sendButtonText = value; 
                RaisePropertyChanged("SendButtonText");
            }
        }
        #endregion

        #endregion

        //Start:导航栏相关方法
        #region 清理原有的路径文件,路径属于工作进程里的
        /// <summary>
        ///     清理原有的路径文件,路径属于工作进程里的
        /// </summary>
        public void DeleteImage(List<String> pathList)
        {
            // Only forwards the list of paths to the service.
            EmailNavigationViewModelService.DeleteImageFormWaitProcess(pathList);
        }
        #endregion

        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        protected override void InitializedAttribute()
        {
            // The same instance goes to every step, starting with the model and then the cropping,
            // email, edge-restore, image-setting, prefix, output-format and name-format options.
            EmailNavigationViewModelService.InitializedModel(this);
            EmailNavigationViewModelService.InitializedCropping(this);
            EmailNavigationViewModelService.InitializedEmail(this);
            EmailNavigationViewModelService.InitailizedEdgeRestore(this);
            EmailNavigationViewModelService.InitailizedImageSetting(this);
            EmailNavigationViewModelService.InitailizedPrefix(this);
            EmailNavigationViewModelService.InitailizedOutputFormat(this);
            EmailNavigationViewModelService.InitailizedNameFormat(this);
        }
        #endregion

        #region 注册Command
        /// <summary>
        /// 注册Command
        /// </summary>
        protected override void InitializedCommand()
        {
            // Each command's execute and can-execute delegates are service methods, so CanEmail
            // and CanCapture decide whether the bound buttons are enabled.
            SelectCroppingChangedCommnad = new DelegateCommand<EventCommandParameter>(EmailNavigationViewModelService.SelectedCroppingChanged);
            EmailCommand = new DelegateCommand<Object>(EmailNavigationViewModelService.Email, EmailNavigationViewModelService.CanEmail);
            CaptureCommand = new DelegateCommand<Object>(EmailNavigationViewModelService.ButtonCapture, EmailNavigationViewModelService.CanCapture);
            // Subscribes to hot-key export events; HotKeyEmailExport ignores any event whose
            // sender string is not this view model's GUID.
            EventAggregator<HotKeyEmailExportEventArgs>.Instance.Event += HotKeyEmailExport;
        }
        #endregion

        #region 注册翻译资源信号
        /// <summary>
        /// 注册翻译资源信号
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Runs again when the language changes. Every label is read from
            // LanguageHelper.CurrentPackage, and the option lists refresh their own display names.
            AutoRotateText = LanguageHelper.CurrentPackage["Key_Check_TextOrientation"];
            ScanName = LanguageHelper.CurrentPackage["Key_ScanMode"];
            CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            UpdateOptionDisplayName(CroppingOptionModels);

            ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            UpdateOptionDisplayName(ImageSettingOptionModels);

            PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];

            // Unlike the other labels, the name-format title is resolved through LanguageSetHelper
            // from App.SoftwareModel.NamedByText instead of a fixed key.
            NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            UpdateOptionDisplayName(NameFormatOptionModels);

            OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            EmailName = LanguageHelper.CurrentPackage["EMAILOPTIONKEY"];

            // An output format with a DisplayKey gets the localized text. One with an empty key
            // shows its enum name; for example, a PDF option with no key displays "PDF".
            foreach (OutputFormatOptionModel outputFormat in OutputFormatOptionModels)
            {
                if (!string.IsNullOrEmpty(outputFormat.DisplayKey))
                {
                    outputFormat.DisplayName = LanguageHelper.CurrentPackage[outputFormat.DisplayKey];
                }
                else
                {
                    outputFormat.DisplayName = outputFormat.OutputFormatMode.ToString();
                }
            }

            RemoveFingerText = LanguageHelper.CurrentPackage["FINGERCOVERKEY"];
            EdgeRestoreText = LanguageHelper.CurrentPackage["Key_Check_EdgeFixing"];

            PhotoButtonText = LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];

            // TempFileParameter can be null when this runs, so its clear-button text is set only
            // when it exists.
            if (TempFileParameter != null)
            {
                TempFileParameter.ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"];
            }

            SendButtonText = LanguageHelper.CurrentPackage["Key_EmailNavigation_Send"];
        }
        #endregion

        public override void SelectedCroppingChanged()
        {
            // Wraps this view model in an EventCommandParameter so the override and the bound
            // command share one service handler.
            EmailNavigationViewModelService.SelectedCroppingChanged(new EventCommandParameter()
            {
                Parameter = this
            });
        }

        /// <summary>
        /// 扫描后扫描状态设置回来后执行
        /// </summary>
        public override Boolean BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            // The pageModels argument is not passed on; the service receives only the service
            // model and this view model. The same holds for CaptureM and AfterCapture.
            return EmailNavigationViewModelService.BeforeCapture(service, this);
        }

        /// <summary>
        /// 扫描前扫描状态设置后执行
        /// </summary>
        public override Boolean CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            return EmailNavigationViewModelService.CaptureM(serviceModel, this);
        }

        /// <summary>
        /// 扫描后执行
        /// </summary>
        public override void AfterCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            EmailNavigationViewModelService.AfterCapture(service, this);
        }

        public void SendAction(List<string> srcPathList, BaseNavigationViewModel baseVm)
        {
            // Copies this GUID onto baseVm before sending. SendFunc then puts it on serviceModel,
            // and it is the tag that HotKeyEmailExport later matches.
            baseVm.GUID = GUID;
            SendFunc(srcPathList, baseVm);
        }

        public override bool CaptrueButtonIsEnabled()
        {
            // Button state comes from the same service check that drives CaptureCommand's
            // can-execute.
            return EmailNavigationViewModelService.CanCapture(this);
        }

        public override bool CanSend()
        {
            // Sending also needs at least one configured email option, on top of the base
            // conditions.
            return base.CanSend() && EmailOptionModels.Count > 0;
        }

        public void SendFunc(List<String> srcPathList, BaseNavigationViewModel baseVm)
        {
            // The parameters come from baseVm, while the toolbar parameter and UpdateServiceModel
            // come from the locator's shared EmailNavigationViewModel instance.
            EmailParameterModel emailParameterModel = baseVm.NavigationParameter as EmailParameterModel;

            EmailNavigationViewModel vm = ViewModelLocator.GetInstance().EmailNavigationViewModel;

            ServiceModel serviceModel = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(baseVm.Navigation,
                                                                                                        baseVm.NavigationParameter,
                                                                                                        vm.ToolBarParameter, "");
			// UpdateServiceModel can replace the model through ref. A false result ends the send
			// before any export, email or temp-file clearing.
			if (!vm.UpdateServiceModel(ref serviceModel))
			{
				return;
			}

            serviceModel.GUID = baseVm.GUID;

            String emailKey = emailParameterModel.Email.EmailItem;
            // Kept in a field so HotKeyEmailExport, which runs on a later event, can send to the
            // same address. A second SendFunc before that event overwrites it.
            _emailKey = emailKey;
            if (emailParameterModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF)
            {
                // The PDF branch passes the source paths to the export helper and returns, so the
                // DeleteAll publish at the end of this method is not reached on this path.
                ExportApplictionHelper.Instance.Export(srcPathList, serviceModel, true, ViewModelLocator.GetInstance().VideoManagerViewModel, ViewModelLocator.MainViewInstance, App.SoftwareModel.IsUseSingleOCR, true, false);
                return;
            }
            else
            {
                List<string> dstPathList = new List<string>();
                string dstPath = string.Empty;
                foreach (var srcPath in srcPathList)
                {
                    // Each source image is converted into the navigation folder using the prefix,
                    // name format, output format and DPI values. Output paths keep the order of
                    // srcPathList, so three sources give three destination paths.
                    dstPath = IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatByPath(srcPath,
                                                                                        serviceModel.CurrentNavigationFolderPath,
                                                                                        emailParameterModel.Prefix,
                                                                                        emailParameterModel.NameFormat.NameFormatMode,
                                                                                        emailParameterModel.OutputFormat.OutputFormatMode,
                                                                                        serviceModel.xDPI,
                                                                                        serviceModel.yDPI);
                    dstPathList.Add(dstPath);
                }

                foreach (var path in dstPathList)
                {
                    // Each converted file is announced through FolderAddItemEventArg with a null
                    // sender, before the email task starts.
                    FolderAddItemEventArg arg = new FolderAddItemEventArg(null);
                    arg.InitalizationWhenExistFile(path,true);
                    LanleVel.MVVM.Framework.EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, arg);
                }

                // The email goes out on a thread-pool task so the caller is not blocked. The
                // captured key and list are local variables that this method does not change
                // afterwards.
                Task.Factory.StartNew(() =>
                {
                    EmailHelper.Send(emailKey, dstPathList);
                });
            }
            // Clears the temp-file collection right after queuing the send, without waiting for
            // the email task to finish.
            LanleVel.MVVM.Framework.EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(null, new TempFileCollectionChangedEventArgs() { Operation = Enums.FolderView.OperationType.DeleteAll });
        }

        internal void HotKeyEmailExport(object arg1, HotKeyEmailExportEventArgs arg2)
        {
            // A null sender, or one whose string differs from this GUID, means the event belongs
            // to another view model, so it is ignored.
            if (arg1 == null || arg1.ToString() != GUID) return;

            List<String> SendList = new List<string>();

            // Only a successful export adds its path. When IsExportSuccess is false,
            // EmailHelper.Send is still called, with an empty list.
            if (arg2.IsExportSuccess)
            {
                SendList.Add(arg2.DestPath);
            }
            Task.Factory.StartNew(() =>
            {
                EmailHelper.Send(_emailKey, SendList);
            });
            // As in SendFunc, the temp files are cleared without waiting for the background send.
            LanleVel.MVVM.Framework.EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(null, new TempFileCollectionChangedEventArgs() { Operation = Enums.FolderView.OperationType.DeleteAll });
        }

        public override void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            // Copies the settings of another email view model into this one, including its GUID so
            // export events tagged for the source reach this handler.
            var srcEmailVm = srcVm as EmailNavigationViewModel;
            GUID = srcEmailVm.GUID;

            EmailParameter.ChildPath = srcEmailVm.EmailParameter.ChildPath;
            // Picks the email option whose EmailItem matches the source. With no match it falls
            // back to the first option, and stays null when the list is empty.
            EmailParameter.Email = EmailOptionModels.FirstOrDefault((s) => { return s.EmailItem == srcEmailVm.EmailParameter.Email.EmailItem; });
            if (EmailParameter.Email == null) EmailParameter.Email = EmailOptionModels.FirstOrDefault();
            if (EmailParameter.Email == null && EmailOptionModels.Count > 0) EmailParameter.Email = EmailOptionModels.First();
            EmailParameter.EdgeRestore = srcEmailVm.EmailParameter.EdgeRestore;
            // Each option is looked up in this view model's own lists by mode, so the parameter
            // refers to local option instances. When no option has that mode, the value becomes
            // null.
            EmailParameter.Cropping = CroppingOptionModels.FirstOrDefault((o) => { return o.CroppingMode == srcEmailVm.EmailParameter.Cropping.CroppingMode; });
            EmailParameter.ImageSetting = ImageSettingOptionModels.FirstOrDefault((o) => { return o.ImageSettingMode == srcEmailVm.EmailParameter.ImageSetting.ImageSettingMode; });
            EmailParameter.NameFormat = NameFormatOptionModels.FirstOrDefault((o) => { return o.NameFormatMode == srcEmailVm.EmailParameter.NameFormat.NameFormatMode; });
            EmailParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault((o) => { return o.OutputFormatMode == srcEmailVm.EmailParameter.OutputFormat.OutputFormatMode; });
            EmailParameter.Prefix = srcEmailVm.EmailParameter.Prefix;
            // Points NavigationParameter at the same EmailParameter instance, so code that reads
            // NavigationParameter (as SendFunc does) sees these values.
            NavigationParameter = EmailParameter;
        }

        public override void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            EmailParameter.ChildPath = navigationValuesModel.ChildPath;
            // Saved values keep the email as its EmailItem text and fall back to the first option
            // in the same way as the other overload.
            EmailParameter.Email = EmailOptionModels.FirstOrDefault((s) => { return s.EmailItem == navigationValuesModel.Email; });
            if (EmailParameter.Email == null) EmailParameter.Email = EmailOptionModels.FirstOrDefault();
            if (EmailParameter.Email == null && EmailOptionModels.Count > 0) EmailParameter.Email = EmailOptionModels.First();
            EmailParameter.EdgeRestore = navigationValuesModel.EdgeRestore;
            // Saved modes are strings, so each is compared with the enum's ToString. For example,
            // "PDF" matches the option whose OutputFormatMode is OutputFormatEnum.PDF.
            EmailParameter.Cropping = CroppingOptionModels.FirstOrDefault((o) => { return o.CroppingMode.ToString() == navigationValuesModel.Cropping; });
            EmailParameter.ImageSetting = ImageSettingOptionModels.FirstOrDefault((o) => { return o.ImageSettingMode.ToString() == navigationValuesModel.ImageSetting; });
            EmailParameter.NameFormat = NameFormatOptionModels.FirstOrDefault((o) => { return o.NameFormatMode.ToString() == navigationValuesModel.NameFormat; });
            EmailParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault((o) => { return o.OutputFormatMode.ToString() == navigationValuesModel.OutputFormat; });
            EmailParameter.Prefix = navigationValuesModel.Prefix;
            NavigationParameter = EmailParameter;
        }
    }
}
