/*
 * Backs the OCR options panel in WPF. It exposes localized labels, option lists, enable flags and
 * commands for binding, and keeps an undo/redo history. InitializedAttribute passes this view
 * model to OptionControlViewModelService, one init call per option group. InitializedCommand wires
 * the commands, most of which call static service methods, and subscribes to application-wide
 * EventAggregator events for folder open, image selection, image presence, preview selection and
 * rotation. OperationHistoryList, SelectedImagePath and ShowImagePath are state shared between
 * those event handlers, the CanBack/CanNext predicates and the service. RegisterLanguageHandle
 * re-reads every label from LanguageHelper.CurrentPackage, and WriteLastSetting persists the
 * current selections through LastSettingHelper.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SoltaRix.Consts;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.Enums;
using SoltaRix.OCR.Models.Operation;
using SoltaRix.OCR.ViewModels.Services;
using SoltaRix.OCR.Models.SubWindow;
using LanleVel.MVVM.Framework;
using SoltaRix.OCR.Helpers;
using SoltaRix.Helpers;
using SoltaRix.Services;

namespace SoltaRix.OCR.ViewModels
{
    /// <summary>
    /// View model whose state is read and written by the static methods of
    /// OptionControlViewModelService; most handlers pass `this` to that service.
    /// </summary>
    public class OptionControlViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts as true, so the options panel is enabled before anything assigns this property.
        /// </summary>
        private bool optionIsEnable = true;
        public bool OptionIsEnable
        {
            get { return optionIsEnable; }
            set
            {
                optionIsEnable = value;
                // The setter raises PropertyChanged on every assignment, even when the value has
                // not changed. Every property in this class follows the same pattern.
                RaisePropertyChanged("OptionIsEnable");
            }
        }

        /// <summary>
        /// Confirmation-button text for exiting, filled from GenericKey.Key_OCR_ExitConfirm in
        /// RegisterLanguageHandle. The misspelled name must stay as it is, because the string
        /// passed to RaisePropertyChanged and any XAML binding refer to it.
        /// </summary>
        private string exitConfimText;
        public string ExitConfimText
        {
            get { return exitConfimText; }
            set
            {
                exitConfimText = value;
                RaisePropertyChanged("ExitConfimText");
            }
        }

        private string exitWaringContent;
        public string ExitWaringContent
        {
            get { return exitWaringContent; }
            set
            {
                exitWaringContent = value;
                RaisePropertyChanged("ExitWaringContent");
            }
        }


        /// <summary>
        /// Header label for the output format group; it is reassigned from "Key_OutputFormat"
        /// whenever the language handler runs.
        /// </summary>
        private string outputFormatName;
        public string OutputFormatName
        {
            get { return outputFormatName; }
            set
            {
                outputFormatName = value;
                RaisePropertyChanged("OutputFormatName");
            }
        }

        /// <summary>
        /// Backing field for OutputFormatOptionModels despite its singular name.
        /// RegisterLanguageHandle relabels each entry from its DisplayKey, or from the
        /// OutputFormatMode enum name when the key is empty.
        /// </summary>
        private ObservableCollection<OCROutputFormatOptionModel> outputFormatOptionModel = new ObservableCollection<OCROutputFormatOptionModel>();
        public ObservableCollection<OCROutputFormatOptionModel> OutputFormatOptionModels
        {
            get { return outputFormatOptionModel; }
            set
            {
                outputFormatOptionModel = value;
                RaisePropertyChanged("OutputFormatOptionModels");
            }
        }

        private string languageName;
        public string LanguageName
        {
            get { return languageName; }
            set
            {
                languageName = value;
                RaisePropertyChanged("LanguageName");
            }
        }

        /// <summary>
        /// Selectable OCR languages. The language handler changes only the LanguageName header and
        /// does not relabel these entries.
        /// </summary>
        private ObservableCollection<OCRLanguageOptionModel> languageOptionModels = new ObservableCollection<OCRLanguageOptionModel>();

        public ObservableCollection<OCRLanguageOptionModel> LanguageOptionModels
        {
            get { return languageOptionModels; }
            set
            {
                languageOptionModels = value;
                RaisePropertyChanged("LanguageOptionModels");
            }
        }

        private string compressionScaleName;
        public string CompressionScaleName
        {
            get { return compressionScaleName; }
            set
            {
                compressionScaleName = value;
                RaisePropertyChanged("CompressionScaleName");
            }
        }

        private ObservableCollection<OCRCompressionOptionModel> compressionScaleOptionModels = new ObservableCollection<OCRCompressionOptionModel>();
        public ObservableCollection<OCRCompressionOptionModel> CompressionScaleOptionModels
        {
            get { return compressionScaleOptionModels; }
            set
            {
                compressionScaleOptionModels = value;
                RaisePropertyChanged("CompressionScaleOptionModels");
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

        /// <summary>
        /// Cropping choices, relabeled through OCRContextMenuHelper.UpdateOptionDisplayName when
        /// the language changes.
        /// </summary>
        private ObservableCollection<OCRCroppingOptionModel> croppingOptionModels = new ObservableCollection<OCRCroppingOptionModel>();
        public ObservableCollection<OCRCroppingOptionModel> CroppingOptionModels
        {
            get { return croppingOptionModels; }
            set
            {
                croppingOptionModels = value;
                RaisePropertyChanged("CroppingOptionModels");
            }
        }


        private string imageSettingName;
        public string ImageSettingName
        {
            get { return imageSettingName; }
            set
            {
                imageSettingName = value;
                RaisePropertyChanged("ImageSettingName");
            }
        }

        private ObservableCollection<OCRImageSettingOptionModel> imageSettingOptionModels = new ObservableCollection<OCRImageSettingOptionModel>();
        /// <summary>
        /// Has no setter, so the collection instance is fixed for the view model's lifetime. Its
        /// contents can only be changed in place, and bindings never see the instance replaced.
        /// </summary>
        public ObservableCollection<OCRImageSettingOptionModel> ImageSettingOptionModels
        {
            get { return imageSettingOptionModels; }
        }

        private string operationControlName;
        public string OperationControlName
        {
            get { return operationControlName; }
            set
            {
                operationControlName = value;
                RaisePropertyChanged("OperationControlName");
            }
        }

        /// <summary>
        /// Tooltip for the undo button, read from "BEUNDOKEY"; the redo tooltip below uses
        /// "BEREDOKEY".
        /// </summary>
        private string backOperationControlTooltips;
        public string BackOperationControlTooltips
        {
            get { return backOperationControlTooltips; }
            set
            {
                backOperationControlTooltips = value;
                RaisePropertyChanged("BackOperationControlTooltips");
            }
        }

        private string nextOperationControlTooltips;
        public string NextOperationControlTooltips
        {
            get { return nextOperationControlTooltips; }
            set
            {
                nextOperationControlTooltips = value;
                RaisePropertyChanged("NextOperationControlTooltips");
            }
        }


        private string prefixName;
        public string PrefixName
        {
            get { return prefixName; }
            set
            {
                prefixName = value;
                RaisePropertyChanged("PrefixName");
            }
        }

        /// <summary>
        /// Filename prefix text. WriteLastSetting persists it as-is under "OCR_Prefix", so a null
        /// or empty value is written unchanged.
        /// </summary>
        private string prefix;
        public string Prefix
        {
            get { return prefix; }
            set
            {
                prefix = value;
                RaisePropertyChanged("Prefix");
            }
        }

        private string nameFormatName;
        public string NameFormatName
        {
            get { return nameFormatName; }
            set
            {
                nameFormatName = value;
                RaisePropertyChanged("NameFormatName");
            }
        }

        private ObservableCollection<OCRNameFormatOptionModel> nameFormatOptionModels = new ObservableCollection<OCRNameFormatOptionModel>();
        public ObservableCollection<OCRNameFormatOptionModel> NameFormatOptionModels
        {
            get { return nameFormatOptionModels; }
            set
            {
                nameFormatOptionModels = value;
                RaisePropertyChanged("NameFormatOptionModels");
            }
        }

        /// <summary>
        /// Icon identifier that WriteLastSetting stores under "Navigation_OCR_Icon".
        /// </summary>
        private string optionIcon;
        public string OptionIcon
        {
            get { return optionIcon; }
            set
            {
                optionIcon = value;
                RaisePropertyChanged("OptionIcon");
            }
        }

        private string applyControlText;
        public string ApplyControlText
        {
            get { return applyControlText; }
            set
            {
                applyControlText = value;
                RaisePropertyChanged("ApplyControlText");
            }
        }

        private string applyName;
        public string ApplyName
        {
            get { return applyName; }
            set
            {
                applyName = value;
                RaisePropertyChanged("ApplyName");
            }
        }

        /// <summary>
        /// Starts false, as do CompressionSaleIsEnable and LanguageIsEnable. Nothing in this class
        /// sets any of the three to true.
        /// </summary>
        private bool imageSettingIsEnable;
        public bool ImageSettingIsEnable
        {
            get { return imageSettingIsEnable; }
            set
            {
                imageSettingIsEnable = value;
                RaisePropertyChanged("ImageSettingIsEnable");
            }
        }

        private bool compressionSaleIsEnable;
        public bool CompressionSaleIsEnable
        {
            get { return compressionSaleIsEnable; }
            set
            {
                compressionSaleIsEnable = value;
                RaisePropertyChanged("CompressionSaleIsEnable");
            }
        }

        private bool languageIsEnable;
        public bool LanguageIsEnable
        {
            get { return languageIsEnable; }
            set
            {
                languageIsEnable = value;
                RaisePropertyChanged("LanguageIsEnable");
            }
        }

        /// <summary>
        /// Undo/redo history held in a public field, so changes to it raise no notification. The
        /// entry flagged IsCurrent marks the position; CanBack and CanNext use the first such
        /// entry. Unload, and the no-image event, clear the list.
        /// </summary>
        public List<OperationHistory> OperationHistoryList = new List<OperationHistory>();


        /// <summary>
        /// Holds the selected option of each group. WriteLastSetting dereferences each sub-option,
        /// so all of them must be non-null when it runs.
        /// </summary>
        private OptionParameterModel optionParameter = new OptionParameterModel();
        public OptionParameterModel OptionParameter
        {
            get { return optionParameter; }
            set
            {
                optionParameter = value;
                RaisePropertyChanged("OptionParameter");
            }
        }
        private string exitName;
        public string ExitName
        {
            get { return exitName; }
            set
            {
                exitName = value;
                RaisePropertyChanged("ExitName");
            }
        }
        private string exportName;
        public string ExportName
        {
            get { return exportName; }
            set
            {
                exportName = value;
                RaisePropertyChanged("ExportName");
            }
        }
        private string saveName;
        public string SaveName
        {
            get { return saveName; }
            set
            {
                saveName = value;
                RaisePropertyChanged("SaveName");
            }
        }
        /// <summary>
        /// Auto-property without change notification; a binding reading it will not see later
        /// reassignment.
        /// </summary>
        public OCRWatermarkParameterModel WaterMark { get; set; }

        /// <summary>
        /// Public field with no notification. Only OCRIsHaveImageEvent resets it here; Unload
        /// leaves it untouched.
        /// </summary>
        public string ShowImagePath = string.Empty;

        /// <summary>
        /// Updated from preview selection events. It is cleared on Unload and when the image set
        /// becomes empty.
        /// </summary>
        public string SelectedImagePath = string.Empty;

        /// <summary>
        /// Starts as an empty BitmapImage instance rather than null, so a binding has an object
        /// from the start.
        /// </summary>
        private BitmapImage sechemeLogoIcon = new BitmapImage();
        public BitmapImage SechemeLogoIcon
        {
            get { return sechemeLogoIcon; }
            set
            {
                sechemeLogoIcon = value;
                RaisePropertyChanged("SechemeLogoIcon");
            }
        }

        #region 初始化Command
        /// <summary>
        /// All commands stay null until InitializedCommand assigns them.
        /// </summary>
        public ICommand LoadedCommand { get; set; }
        public ICommand UnloadedCommand { get; set; }

        public ICommand BackOperationControlCommand { get; set; }
        public ICommand NextOperationControlCommand { get; set; }
        public ICommand ApplyCroppingCommand { get; set; }
        public ICommand ApplyImageSettingCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        /// <summary>
        /// The misspelled name must be kept, because it is the public binding name.
        /// </summary>
        public ICommand ExprotCommand { get; set; }
        public ICommand OutputFormatSelectedChangedCommand { get; set; }
        public ICommand CroppingSelectedChangedCommand { get; set; }
        public ICommand NameFormatSelectChangedCommand { get; set; }

        public ICommand PrefixLostFocusCommand { get; set; }
        public ICommand ExitCommand { get; set; }
        public ICommand LanguageSelectedChangedCommand { get; set; }

        #endregion


        #region 初始化属性
        /// <summary>
        ///     初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            // Hands this view model to one service initializer per option group, in this order:
            // output format, cropping, image setting, compression, language, name format, prefix,
            // watermark.
            OptionControlViewModelService.InitOutPut(this);
            OptionControlViewModelService.InitCropp(this);
            OptionControlViewModelService.InitImageSetting(this);
            OptionControlViewModelService.InitCompress(this);
            OptionControlViewModelService.InitLanguage(this);
            OptionControlViewModelService.InitNameFormat(this);
            OptionControlViewModelService.InitPrefix(this);
            OptionControlViewModelService.InitializedWatermark(this);
        }
        #endregion
        #region 初始化命令
        protected override void InitializedCommand()
        {
            // Exit, Unload and LanguageSelectedChanged go through private instance methods because
            // they need this instance's state. Most other commands bind directly to static service
            // methods.
            ExitCommand = new DelegateCommand<object>(Exit);
            LoadedCommand = new DelegateCommand<EventCommandParameter>(OptionControlViewModelService.Load);
            UnloadedCommand = new DelegateCommand<EventCommandParameter>(Unload);

            // Undo and redo are gated by CanBack and CanNext. Both return false unless the command
            // parameter is itself an OptionControlViewModel, so the view must pass the view model
            // as CommandParameter.
            BackOperationControlCommand = new DelegateCommand<object>(OptionControlViewModelService.BackOperation, CanBack);
            NextOperationControlCommand = new DelegateCommand<object>(OptionControlViewModelService.NextOperation, CanNext);
            // Apply cropping, apply image setting, save and export all share the service's
            // CanApply predicate, so they become enabled or disabled together.
            ApplyCroppingCommand = new DelegateCommand<object>(OptionControlViewModelService.ApplyCropping, OptionControlViewModelService.CanApply);
            ApplyImageSettingCommand = new DelegateCommand<object>(OptionControlViewModelService.ApplyImageSetting, OptionControlViewModelService.CanApply);
            SaveCommand = new DelegateCommand<object>(OptionControlViewModelService.Save, OptionControlViewModelService.CanApply);
            ExprotCommand = new DelegateCommand<object>(OptionControlViewModelService.Exprot, OptionControlViewModelService.CanApply);
            OutputFormatSelectedChangedCommand = new DelegateCommand<EventCommandParameter>(OptionControlViewModelService.OutputFormatSelectedChangedCommand);
            NameFormatSelectChangedCommand = new DelegateCommand<EventCommandParameter>(OptionControlViewModelService.NameFormatSelectChanged);
            PrefixLostFocusCommand = new DelegateCommand<EventCommandParameter>(OptionControlViewModelService.PrefixLostFocus);
            CroppingSelectedChangedCommand = new DelegateCommand<EventCommandParameter>(OptionControlViewModelService.CroppingSelectedChanged);
            // After the commands are built, the handlers below subscribe to the singleton
            // EventAggregator instances. This view model then receives those events for as long as
            // the subscriptions exist.
            LanguageSelectedChangedCommand = new DelegateCommand<EventCommandParameter>(LanguageSelectedChanged);
            //OCR选择文件夹之后更改OutputFormat类型
            EventAggregator<OCRFolderOpenWindowEventArg>.Instance.Event += OCRSetOutputFormat;
            //OCR操作选择了其他图片是更新设置
            EventAggregator<OCRSelectedChangedSaveEventArg>.Instance.Event += OCRSelectedChangedSaveEvent;
            //OCR是否有图片
            EventAggregator<OCRIsHaveImageEventArg>.Instance.Event += OCRIsHaveImageEvent;
            //OCR预览选择事件
            EventAggregator<OCRImagePreviewSelectedChangedEventArg>.Instance.Event += OCRImagePreviewSelectedChanged;
            //OCR右键菜单旋转图片事件
            EventAggregator<OCRRotateEventArg>.Instance.Event += OCRRotate;
        }

        /// <summary>
        /// 切换语言需要删除缓存
        /// </summary>
        /// <param name="obj"></param>
        private void LanguageSelectedChanged(EventCommandParameter obj)
        {
            // Runs on every language selection event, whichever language was chosen. It goes
            // through the RecogTheadSvc singleton, not through OptionControlViewModelService.
            RecogTheadSvc.Instance.DeleteOCRTempFile();
        }

        /// <summary>
        /// 退出清空
        /// </summary>
        /// <param name="obj"></param>
        private void Unload(EventCommandParameter obj)
        {
            // Resets the undo/redo history and the selected path when the control unloads.
            // ShowImagePath is kept, unlike the no-image reset in OCRIsHaveImageEvent.
            OperationHistoryList.Clear();
            SelectedImagePath = string.Empty;
        }

        /// <summary>
        /// OCR右键旋转图片事件刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArg"></param>
        private void OCRRotate(object sender, OCRRotateEventArg eventArg)
        {
            // Reuses the service's general Apply routine for rotation. It passes the rotated
            // file's DestPath from the event together with the integer selector 3.
            OptionControlViewModelService.Apply(this, 3, eventArg.DestPath);
        }

        /// <summary>
        /// OCR选择文件夹之后更改OutputFormat或ImageSetting类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArg"></param>
        private void OCRSetOutputFormat(object sender, OCRFolderOpenWindowEventArg eventArg)
        {
            // Copies the format carried by the folder-open event and lets the service adjust the
            // option state for it.
            OCROutputFormatEnum format = eventArg.OCROutputFormat;
            OptionControlViewModelService.OCRSetOutputFormat(this, format);
        } 
        #endregion

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="arg"></param>
        private void Exit(object arg)
        {
            // Passes both the command argument and this view model, so the service can read the
            // exit texts and state held here.
            OptionControlViewModelService.Exit(arg, this);
        }

        /// <summary>
        /// 是否可以下一步
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        private bool CanNext(object arg)
        {
            // Redo needs a current entry that is not the last one. With 3 entries and the current
            // one at index 1, 1 < 2 returns true; at index 2 it returns false. An empty list, or
            // one with no entry marked current, returns false.
            if (arg != null && arg is OptionControlViewModel && OperationHistoryList.Count > 0)
            {
                if (OperationHistoryList.Any(s => s.IsCurrent))
                {
                    if (OperationHistoryList.FindIndex(s => s.IsCurrent) < OperationHistoryList.Count - 1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 是否可以上一步
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        private bool CanBack(object arg)
        {
            // Undo needs at least 2 entries. If one is current, its index must be at least 1:
            // index 0 gives false, index 1 gives true. If no entry is marked current, any list of
            // 2 or more returns true.
            if (arg != null && arg is OptionControlViewModel && OperationHistoryList.Count > 1)
            {
                if (OperationHistoryList.Any(s => s.IsCurrent))
                {
                    if (OperationHistoryList.FindIndex(s => s.IsCurrent) >= 1)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// 预览图片选择更新
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCRImagePreviewSelectedChanged(object arg1, OCRImagePreviewSelectedChangedEventArg arg2)
        {
            if (arg2 != null)
            {
                // A null event argument is ignored; otherwise the preview's path replaces the
                // stored selection.
                SelectedImagePath = arg2.SelectedImagePath;
                //多线程问题无法及时更新CanExcute,导致FileExplore弹框之后无法右键点击
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// 是否有图片事件
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCRIsHaveImageEvent(object arg1, OCRIsHaveImageEventArg arg2)
        {
            // Null arguments, and events that report images still present, leave everything
            // unchanged. Only the no-image case clears both paths and the history, which also
            // makes CanBack and CanNext return false.
            if (arg2 == null)
            {
                return;
            }
            if (arg2.IsHaveImage)
            {
                return;
            }
            SelectedImagePath = string.Empty;
            ShowImagePath = string.Empty;
            OperationHistoryList.Clear();
        }

        /// <summary>
        /// OCR选择文件夹等操作选择了其他图片是更新设置
        /// 从列表区域选择文件切换图片时、不保存值。目前文件中没有不执行Setting
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCRSelectedChangedSaveEvent(object arg1, OCRSelectedChangedSaveEventArg arg2)
        {
            if (arg2.IsNeedSave)
            {
                // Uses the same service Save that SaveCommand binds to, passing this view model
                // directly rather than a command parameter.
                OptionControlViewModelService.Save(this);
            }
        }


        #region 语言切换

        /// <summary>
        /// 语言设置
        /// </summary>
        protected override void RegisterLanguageHandle()
        {

            //Cropping   自由裁剪
            CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];

            // Cropping, image setting, name format and compression lists are relabeled by the
            // shared helper. Output format is relabeled inline below because it needs the
            // enum-name fallback.
            OCRContextMenuHelper.UpdateOptionDisplayName(CroppingOptionModels);

            //ImageSetting   Edit Control
            ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            OCRContextMenuHelper.UpdateOptionDisplayName(ImageSettingOptionModels);

            //OutputFormat
            OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            // For each output format entry: if DisplayKey has text, the localized string is used.
            // If DisplayKey is null or empty, the entry shows its OutputFormatMode enum member
            // name without translation.
            foreach (OCROutputFormatOptionModel item in OutputFormatOptionModels)
            {
                if (!string.IsNullOrEmpty(item.DisplayKey))
                {
                    item.DisplayName = LanguageHelper.CurrentPackage[item.DisplayKey];
                }
                else
                {
                    item.DisplayName = item.OutputFormatMode.ToString();
                }
            }

            //Language
            LanguageName = LanguageHelper.CurrentPackage["Key_Language"];

            //NameFormat
            PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            // The prefix and naming-mode labels are refreshed together, then the helper relabels
            // the naming-mode options.
            NameFormatName = LanguageHelper.CurrentPackage["Key_NamedBy"];
            OCRContextMenuHelper.UpdateOptionDisplayName(NameFormatOptionModels);

            // These two tooltips label the buttons bound to BackOperationControlCommand and
            // NextOperationControlCommand.
            BackOperationControlTooltips = LanguageHelper.CurrentPackage["BEUNDOKEY"];
            NextOperationControlTooltips = LanguageHelper.CurrentPackage["BEREDOKEY"];
            //Exprot And Save
            ExportName = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];
            // Most keys are string literals, but the exit texts and ApplyControlText come from
            // GenericKey constants. Both kinds index the same CurrentPackage.
            ExitName = LanguageHelper.CurrentPackage["Key_HotKey_Tempfile_Exit"];
            ExitWaringContent = LanguageHelper.CurrentPackage[GenericKey.Key_OCR_ExitText];
            ExitConfimText = LanguageHelper.CurrentPackage[GenericKey.Key_OCR_ExitConfirm];

            // ApplyName and SaveName are caption strings only; changing them does not affect the
            // commands' CanApply gating.
            ApplyName = LanguageHelper.CurrentPackage["BENAPPLYKEY"];
            SaveName = LanguageHelper.CurrentPackage["SAVEKEY"];

            ApplyControlText = LanguageHelper.CurrentPackage[GenericKey.ApplyControlText];

            //Compression
            CompressionScaleName = LanguageHelper.CurrentPackage["Key_Setting_Compression"];
            // Compression labels are refreshed last, through the same helper used for the other
            // option lists.
            OCRContextMenuHelper.UpdateOptionDisplayName(CompressionScaleOptionModels);
            
        }

        #endregion

        /// <summary>
        /// 更新最近设置信息
        /// </summary>
        public void WriteLastSetting()
        {
            // Writes eight keys. Most store a mode or type value, but "OCR_Language" stores the
            // language option's DisplayName, which is the localized text.
            LastSettingHelper.WriteValue("Navigation_OCR_Icon", OptionIcon);
            // Each of these reads fails if the matching OptionParameter sub-option is null, so
            // call this only after initialization has populated them.
            LastSettingHelper.WriteValue("OCR_Compress", OptionParameter.CompressionScaleOption.CompressionType);
            LastSettingHelper.WriteValue("OCR_Crop", OptionParameter.CroppingOption.CroppingMode);
            LastSettingHelper.WriteValue("OCR_Effect", OptionParameter.ImageSettingOption.ImageSettingMode);
            LastSettingHelper.WriteValue("OCR_Language", OptionParameter.LanguageOption.DisplayName);
            LastSettingHelper.WriteValue("OCR_Names", OptionParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("OCR_OutPut", OptionParameter.OutputFormatOption.OutputFormatMode);
            LastSettingHelper.WriteValue("OCR_Prefix", OptionParameter.Prefix);
        }


    }
}
