/*
 * Backs the photocopy navigation mode by exposing localized texts, option lists, button-enable
 * flags and commands, and it hands option setup, capture steps, option changes and deletion to
 * PhotocopyNavigationViewModelServices. Printing runs through PrintFunc. For the two-image scan
 * modes it first merges the first two paths into one file, then builds a ServiceModel from the
 * navigation parameters. PDF output is passed to ExportApplictionHelper; its result is printed
 * later in PhotocopyExport, which only reacts to events whose sender string matches this
 * instance's GUID. Other formats are converted one by one, announced to the folder view and
 * printed on a background task, and the temp file list is cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.Print;
using SoltaRix.ViewModels.Services.NavigationBar;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Exports are also routed into printing: ExportAction calls PrintAction, so the export and
    /// print interfaces end in the same PrintFunc path.
    /// </summary>
    public class PhotocopyNavigationViewModel
        : BaseNavigationViewModel, SoltaRix.Services.Navigation.INavigationPrint, SoltaRix.Services.Navigation.IDeleteImageFromWaitProcessList,
          SoltaRix.Services.Navigation.IExport
    {
        /// <summary>
        /// Both selection commands take an EventCommandParameter and are wired to the services'
        /// change handlers in InitializedCommand.
        /// </summary>
        public ICommand SelectScanChangedCommnad { get; set; }
        public ICommand SelectCroppingChangedCommnad { get; set; }
        public ICommand PhotoCommand { get; set; }
        public ICommand PrintCommand { get; set; }
        /// <summary>
        /// 拍照执行线程
        /// </summary>
        public BackgroundWorker ImageProcessThread;

        private bool captureButtonIsEnable=true;
        /// <summary>
        /// 获和设置扫描是否可用
        /// </summary>
        public bool CaptureButtonIsEnable
        {
            get { return captureButtonIsEnable; }
            set
            {
                // Returning early on an equal value keeps PropertyChanged from firing, and bound
                // controls from refreshing, when the flag is set to the value it already has.
                if (captureButtonIsEnable == value)
                {
                    return;
                }

                captureButtonIsEnable = value;
                this.RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }
        

        private string photoButtonText;
        /// <summary>
        /// 相片复印显示名称
        /// </summary>
        public string PhotoButtonText
        {
            get { return photoButtonText; }
            set 
            {
                // No equality check here, so every assignment raises PropertyChanged, including
                // the repeated ones from RegisterLanguageHandle.
                photoButtonText = value;
                this.RaisePropertyChanged("PhotoButtonText");
            }
        }

        private string croppingName;
        /// <summary>
        /// 裁切显示名称
        /// </summary>
        public string CroppingName
        {
            get { return croppingName; }
            set 
            {
                croppingName = value;
                this.RaisePropertyChanged("CroppingName");
            }
        }

        private ObservableCollection<ScanOptionModel> scanOptionModels;
        /// <summary>
        /// 选择扫描模式
        /// </summary>
        public ObservableCollection<ScanOptionModel> ScanOptionModels
        {
            get { return scanOptionModels; }
            set
            {
                scanOptionModels = value;
                this.RaisePropertyChanged("ScanOptionModels");
            } 
        }

        private string removeFingerText;
        /// <summary>
        /// 除指紋顯示名稱
        /// </summary>
        public string RemoveFingerText
        {
            get { return removeFingerText; }
            set 
            {
                removeFingerText = value;
                this.RaisePropertyChanged("RemoveFingerText");
            } 
        }

        private bool removeFingerIsEnable=true;
        public bool RemoveFingerIsEnable
        {
            get { return removeFingerIsEnable; }
            set 
            {
                removeFingerIsEnable = value;
                this.RaisePropertyChanged("RemoveFingerIsEnable");
            }
        }

        private bool printButtonIsEnable=true;
        /// <summary>
        /// 打印按鈕是否可用
        /// </summary>
        public bool PrintButtonIsEnable
        {
            get { return printButtonIsEnable; }
            set
            {
                if (printButtonIsEnable == value)
                {
                    return;
                }
                printButtonIsEnable = value;
                this.RaisePropertyChanged("PrintButtonIsEnable");
            }
        }



        /// <summary>
        /// Collapsed until something sets it, so the append button starts hidden in this mode.
        /// </summary>
        private Visibility appendCommandVisibility = Visibility.Collapsed;
        /// <summary>
        /// 控制拿掉追加按钮显示
        /// </summary>
        public Visibility AppendCommandVisibility
        {
            get { return appendCommandVisibility; }
            set 
            {
                appendCommandVisibility = value;
                this.RaisePropertyChanged("AppendCommandVisibility");
            }
        }

        /// <summary>
        /// Holds an empty string until RegisterLanguageHandle loads the localized print label.
        /// </summary>
        private string printButton = "";
        /// <summary>
        /// 打印按鈕顯示名稱
        /// </summary>
        public string PrintButton
        {
            get { return printButton; }
            set 
            {
                printButton = value;
                this.RaisePropertyChanged("PrintButton");
            }
        }
        /// <summary>
        /// Each services call fills one group of options or settings on this instance (model,
        /// cropping, scan, edge restore, image setting, prefix, output format, name format).
        /// </summary>
        protected override void InitializedAttribute()
        {
            PhotocopyNavigationViewModelServices.InitializedModel(this);
            PhotocopyNavigationViewModelServices.InitializedCropping(this);
            PhotocopyNavigationViewModelServices.InitializedScan(this);
            PhotocopyNavigationViewModelServices.InitailizedEdgeRestore(this);
            PhotocopyNavigationViewModelServices.InitailizedImageSetting(this);
            PhotocopyNavigationViewModelServices.InitailizedPrefix(this);
            PhotocopyNavigationViewModelServices.InitailizedOutputFormat(this);
            PhotocopyNavigationViewModelServices.InitailizedNameFormat(this);
        }

        protected override void InitializedCommand()
        {
            // The second delegate of PhotoCommand and PrintCommand decides whether the command can
            // run, so the enabled state of their buttons follows CanPhoto and CanPrint.
            PhotoCommand = new DelegateCommand<object>(PhotocopyNavigationViewModelServices.Photo, PhotocopyNavigationViewModelServices.CanPhoto);
            SelectCroppingChangedCommnad = new DelegateCommand<EventCommandParameter>(PhotocopyNavigationViewModelServices.SelectedCroppingChanged);
            SelectScanChangedCommnad = new DelegateCommand<EventCommandParameter>(PhotocopyNavigationViewModelServices.SelectedScanChanged);
            PrintCommand = new DelegateCommand<object>(PhotocopyNavigationViewModelServices.PrintCommand,PhotocopyNavigationViewModelServices.CanPrint);


            // This instance subscribes to export completion events here; PhotocopyExport ignores
            // any event whose sender is not this instance's GUID.
            EventAggregator<PhotocopyExportEventArgs>.Instance.Event += this.PhotocopyExport;
        }

        /// <summary>
        /// Reloads every display text and option name from LanguageHelper.CurrentPackage, so
        /// calling it again after the language package changes relabels the whole bar.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
             //自动生成方向 对换文字显示
            this.AutoRotateText = LanguageHelper.CurrentPackage["Key_Check_TextOrientation"];
            this.CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            this.UpdateOptionDisplayName(this.CroppingOptionModels);

            this.ScanName = LanguageHelper.CurrentPackage["Key_ScanMode"];

            this.UpdateOptionDisplayName(this.ScanOptionModels);

            this.ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            this.UpdateOptionDisplayName(this.ImageSettingOptionModels);

            this.PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            this.PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];

            // Unlike the other labels, the name-format label comes from LanguageSetHelper using
            // App.SoftwareModel.NamedByText rather than a package key.
            this.NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            this.UpdateOptionDisplayName(this.NameFormatOptionModels);

            this.OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            this.RemoveFingerText = LanguageHelper.CurrentPackage["FINGERCOVERKEY"];

            this.EdgeRestoreText = LanguageHelper.CurrentPackage["Key_Check_EdgeFixing"];

            foreach (OutputFormatOptionModel outputFormatOptionModel in this.OutputFormatOptionModels)
            {
                // A format with no DisplayKey shows its enum name instead; for example, a mode of
                // PDF with an empty key is labelled "PDF".
                if (!string.IsNullOrEmpty(outputFormatOptionModel.DisplayKey))
                {
                    outputFormatOptionModel.DisplayName = LanguageHelper.CurrentPackage[outputFormatOptionModel.DisplayKey];
                }
                else
                {
                    outputFormatOptionModel.DisplayName = outputFormatOptionModel.OutputFormatMode.ToString();
                }
            }

            this.PhotoButtonText = LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
            // TempFileParameter can be null at this point, so its clear-button text is only set
            // when it exists.
            if (this.TempFileParameter != null)
            {
                this.TempFileParameter.ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"];
            }

            this.PrintButton = LanguageHelper.CurrentPackage["PRINTKEY"];
        }
        public override void SelectedCroppingChanged()
        {
            // Wraps this instance in an EventCommandParameter so the same services handler serves
            // both the command path and this direct call.
            PhotocopyNavigationViewModelServices.SelectedCroppingChanged(new EventCommandParameter { Parameter = this });
        }
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            return PhotocopyNavigationViewModelServices.BeforeCapture(service, this);
        }
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {

            // The services result is not checked; capture is reported as successful in every case.
            PhotocopyNavigationViewModelServices.CaptureM(serviceModel, this);

            return true;
        }
        public override void AfterCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            PhotocopyNavigationViewModelServices.AfterCapture(service, this);
        }

        public void PrintAction(List<string> srcPathList,BaseNavigationViewModel baseVm)
        {
            // Copying this GUID onto baseVm ties the print, and any PDF export it starts, to this
            // instance, so the later export event passes the GUID check in PhotocopyExport.
            baseVm.GUID = this.GUID;
            PrintFunc(srcPathList, baseVm);
        }

        /// <summary>
        /// static方法隨時可用拿出來用
        /// 
        /// 固定使用template 和同步儲存模式
        /// </summary>
        /// <param name="srcPathList"></param>
        public static void PrintFunc(List<string> srcPathList, BaseNavigationViewModel baseVm)
        {
            // The scan mode decides two things: whether the first two paths are merged into one
            // image, and whether edge restore is turned off for this print.
            var scanMode = baseVm.NavigationParameter.Scan.ScanMode;
            //在这里对两种影像作醫
            if (scanMode == ScanEnum.DoubleHorzontal ||
                scanMode == ScanEnum.DoubleVertical ||
                scanMode == ScanEnum.ScanIdCard)
            {
                // Stays None for the ID card branch, which merges through MergeIdCard and does not
                // use a merge mode.
                MergeModeEnum mergeModel = MergeModeEnum.None;

                //如果热键指针应该放入热键的路径
                string mergePath = PathHelper.CreateSrcTempleImageFilePath(
                    baseVm.Navigation,
                    Path.GetFileNameWithoutExtension(baseVm.NavigationParameter.ChildPath));

                // With a hotkey the merged file goes under the HotKey navigation's template path
                // rather than the current navigation's, with the same base name taken from
                // ChildPath.
                if (baseVm.IsHotKey)
                {
                    mergePath = PathHelper.CreateSrcTempleImageFilePath(
                    NavigationEnum.HotKey,
                    Path.GetFileNameWithoutExtension(baseVm.NavigationParameter.ChildPath));
                }

                if (scanMode == ScanEnum.ScanIdCard)
                {

                    // Needs at least two source paths. On success the list is replaced by the
                    // single merged file, for example two paths become one mergePath entry. On
                    // failure the two originals stay and are printed separately.
                    if (ImageProcessHelper.MergeIdCard(srcPathList[0], srcPathList[1], mergePath))
                    {
                        srcPathList.Clear();
                        srcPathList.Add(mergePath);
                    }
                }
                else
                {
                    if (scanMode == ScanEnum.DoubleHorzontal)
                    {
                        mergeModel = MergeModeEnum.DoubleHorizontal;
                    }
                    else if (scanMode == ScanEnum.DoubleVertical)
                    {
                        mergeModel = MergeModeEnum.DoubleVertical;
                    }

                    // Horizontal or vertical merge follows the scan mode mapped just above. The
                    // list is rewritten only when the merge helper returns true.
                    if (ImageProcessHelper.ToolBar_Merge(srcPathList[0], srcPathList[1], mergePath, mergeModel))
                    {
                        srcPathList.Clear();
                        srcPathList.Add(mergePath);
                    }
                }
            }

            // The lines below assume baseVm is a PhotocopyNavigationViewModel. The print button
            // stays disabled until a branch below re-enables it.
            PhotocopyNavigationViewModel vm = baseVm as PhotocopyNavigationViewModel;
            vm.PrintButtonIsEnable = false;

            NavigationParameterModel navigationParameterModel;
            // ID card printing works on a clone so edge restore is turned off for this print only,
            // while the shared NavigationParameter keeps the user's setting.
            if (scanMode == ScanEnum.ScanIdCard)
            {
                // 不可使用编边
                navigationParameterModel = baseVm.NavigationParameter.Clone();
                navigationParameterModel.EdgeRestore = false;
            }
            else
            {
                navigationParameterModel = baseVm.NavigationParameter;
            }

            // The factory builds the ServiceModel from the navigation, the possibly adjusted
            // parameters and this view model's toolbar parameters, with an empty string as the
            // last argument.
            ServiceModel serviceModel = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(
                                                                        baseVm.Navigation,
                                                                        navigationParameterModel,
                                                                        vm.ToolBarParameter,
                                                                        string.Empty);

            //更新ServiceModel
            if (!vm.UpdateServiceModel(ref serviceModel))
            {
                vm.PrintButtonIsEnable = true;
                return;
            }

            // The GUID travels on the ServiceModel, which lets the export result be matched back
            // to this view model.
            serviceModel.GUID = baseVm.GUID;

            //各别输出
            if (baseVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF)
            {
                // 使用ExportApplictionHelper输出PDF
                ExportApplictionHelper.Instance.Export(srcPathList, 
                                                       serviceModel, 
                                                       true, 
                                                       ViewModelLocator.GetInstance().VideoManagerViewModel, 
                                                       ViewModelLocator.MainViewInstance,
                                                       App.SoftwareModel.IsUseSingleOCR,
                                                       true,
                                                       false);
                return;
            }

            List<string> dstPathList = new List<string>();
            string dstPath = string.Empty;
            foreach (string srcPath in srcPathList)
            {
                // Each source image is written to the current navigation folder in the chosen
                // output format, using the prefix, name format and the service model's DPI, and
                // the resulting path is collected for printing.
                dstPath = IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatByPath(srcPath,
                                                                               serviceModel.CurrentNavigationFolderPath,
                                                                               baseVm.NavigationParameter.Prefix,
                                                                               baseVm.NavigationParameter.NameFormat.NameFormatMode,
                                                                               baseVm.NavigationParameter.OutputFormat.OutputFormatMode,
                                                                               serviceModel.xDPI,
                                                                               serviceModel.yDPI);
                // Publishing a FolderAddItemEventArg for each written file lets folder subscribers
                // add it as it is produced.
                FolderAddItemEventArg arg = new FolderAddItemEventArg(null);
                arg.InitalizationWhenExistFile(dstPath,true);
                EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, arg);

                dstPathList.Add(dstPath);
            }
            
            // Once every image has been converted, all temp files are cleared.
            EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(null, new TempFileCollectionChangedEventArgs()
            {
                Operation = Enums.FolderView.OperationType.DeleteAll
            });
            
            
            //非arrange模式不需要显示结果，直接输出打印即可

            Task.Factory.StartNew(() =>
            {
                IocContainer.Resolve<IPrint>().Print(dstPathList);
            });

            vm.PrintButtonIsEnable = true;

            // Asks WPF to re-query CanExecute so PrintCommand and PhotoCommand refresh their
            // enabled state now that the flag has changed.
            CommandManager.InvalidateRequerySuggested();

        }

        private void PhotocopyExport(Object arg1, PhotocopyExportEventArgs arg2)
        {
            // The sender is compared by its string form against this GUID; a null sender or
            // another instance's GUID is ignored.
            if (arg1 == null || arg1.ToString() != this.GUID)
            {
                return;
            }

            List<string> SendList = new List<string>();

            // A failed export leaves the list empty, yet Print is still called and the temp files
            // are still cleared.
            if (arg2.IsExportSuccess)
            {
                SendList.Add(arg2.DestPath);

            }

            Task.Factory.StartNew(() =>
            {
                IocContainer.Resolve<IPrint>().Print(SendList);
            });

            EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(null, new TempFileCollectionChangedEventArgs()
            {
                Operation = Enums.FolderView.OperationType.DeleteAll
            });

            // Re-enables the button on the instance held by ViewModelLocator, not necessarily on
            // this object.
            ViewModelLocator.GetInstance().PhotocopyNavigationViewModel.PrintButtonIsEnable = true;
        }


        //查詢拍照按钮是否可用
        public override bool CaptrueButtonIsEnabled()
        {
            // Passes this instance as the command parameter so the capture button and PhotoCommand
            // use the same CanPhoto rule.
            return PhotocopyNavigationViewModelServices.CanPhoto(this);
        }

        /// <summary>
        /// 删除列表中的图片
        /// </summary>
        /// <param name="pathList"></param>
        public void DeleteImage(List<string> pathList)
        {
            // Forwards the paths to the services, which remove those images from the wait-process
            // list.
            PhotocopyNavigationViewModelServices.DeleteImageFormWaitProcess(pathList);
        }

        /// <summary>
        /// 当service配置伟峰进行改变时刷新选中状态
        /// </summary>
        /// <param name="navigationValuesModel"></param>
        public override void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            // The base update runs first. The scan option is then chosen by matching the enum's
            // name to the stored scan string, and FirstOrDefault sets Scan to null when no option
            // matches.
            base.UpdateNavigationParameter(navigationValuesModel);//更新父类必原则需要相同的字段

            //对于特殊配置下的项目更新成相同的挑选
            this.NavigationParameter.Scan = this.ScanOptionModels.FirstOrDefault(o =>
                                                                                 o.ScanMode.ToString() == navigationValuesModel.Scan);
        }

        public override void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            base.UpdateNavigationParameter(srcVm);

            // Taking over the source GUID means export events started from srcVm's prints are also
            // accepted by this instance.
            this.GUID = srcVm.GUID;

            // The scan option is only replaced when the source has one; it is matched by enum
            // value against this instance's own option list.
            if (srcVm.NavigationParameter.Scan != null)
            {
                //对于特殊配置下的项目更新成相同的挑选
                this.NavigationParameter.Scan = this.ScanOptionModels.FirstOrDefault(o =>
                                                                                 o.ScanMode ==
                                                                                 srcVm.NavigationParameter.Scan.
                                                                                     ScanMode);
            }
        }

        public void ExportAction(NavigationEnum navigationEunm, NavigationParameterModel navigationParameter, List<string> srcPathList)
        {
            // The navigation and parameter arguments are not used; printing always uses this
            // instance's own NavigationParameter and GUID.
            PrintAction(srcPathList, this);
        }
    }
}
