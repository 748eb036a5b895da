/*
 * Drives the translator navigation page: it holds the bindable captions, option lists and button
 * states, and turns user commands into updates on the shared video, folder and translation-service
 * objects. InitializedAttribute builds the option collections and TranslatorParameterModel from
 * saved settings, InitializedCommand wires the commands, and WriteLastSetting writes the chosen
 * values back under the same keys. A capture passes through BeforeCapture, which reserves one
 * folder entry per cropping rectangle, then CaptureM, which grabs the frame, then AfterCapture,
 * which queues the result. A single BackgroundWorker drains that static queue, writes each output
 * image and reports progress to the folder view through published events, keeping the capture
 * button disabled while an item is processed.
 */
using SoltaRix.Consts;
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Helpers;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.SubWindows;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.Views.SubWindows;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.ViewModels.Services;   

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// 翻译视图的ViewModel
    /// </summary>
    public class TranslatorViewModel : BaseNavigationViewModel
    { 
        #region 视图属性
        /// <summary>
        /// 冻结
        /// </summary>
        private string freezeText;
        /// <summary>
        /// Every setter in this class stores the value and raises PropertyChanged with the property
        /// name as a literal string, without comparing against the old value, so assigning the same
        /// value still notifies the view; renaming a property means changing that string too.
        /// </summary>
        public string FreezeText
        {
            get { return freezeText; }
            set 
            {
                freezeText = value;
                RaisePropertyChanged("FreezeText");
            }
        }

        /// <summary>
        /// 解冻
        /// </summary>
        private string unFreezeText;
        public string UnFreezeText
        {
            get { return unFreezeText; }
            set 
            {
                unFreezeText = value;
                RaisePropertyChanged("UnFreezeText");
            }
        }

        /// <summary>
        /// 冻结按钮的可见性
        /// </summary>
        private Visibility freezeBtnVisible;

        /// <summary>
        /// 冻结按钮的可见性
        /// </summary>
        public Visibility FreezeBtnVisible
        {
            get { return freezeBtnVisible; }
            set
            {
                freezeBtnVisible = value;
                RaisePropertyChanged("FreezeBtnVisible");
            }
        }

        /// <summary>
        /// 解冻按钮的可见性
        /// </summary>
        private Visibility unFreezeBtnVisible = Visibility.Collapsed;
        /// <summary>
        /// Starts Collapsed while freezeBtnVisible starts at Visibility's default value, Visible,
        /// so the page first offers only the freeze button; Freeze and UnFreeze then swap the two.
        /// </summary>
        public Visibility UnFreezeBtnVisible
        {
            get { return unFreezeBtnVisible; }
            set 
            {
                unFreezeBtnVisible = value;
                RaisePropertyChanged("UnFreezeBtnVisible");
            }
        }

        /// <summary>
        /// 保存按钮是否允许
        /// </summary>
        private bool isSaveEnabled;
        public bool IsSaveEnabled
        {
            get {
                return isSaveEnabled;
            }
            set {
                isSaveEnabled = value;
                RaisePropertyChanged("IsSaveEnabled");
            }
        }

        /// <summary>
        /// 拍摄按钮
        /// </summary>
        private Visibility captureBtnVisible;
        

        /// <summary>
        /// 拍摄按钮的可见性
        /// </summary>
        public Visibility CaptureBtnVisible
        {
            get { return captureBtnVisible; }
            set
            {
                captureBtnVisible = value;
                RaisePropertyChanged("CaptureBtnVisible");
            }
        }

        /// <summary>
        /// 保存按钮的可见性
        /// </summary>
        private Visibility saveBtnVisible = Visibility.Collapsed;
        /// <summary>
        /// Starts Collapsed while captureBtnVisible starts Visible by default; ChangPreviewOption
        /// always sets the two as an opposite pair, showing Save in picture preview and Capture
        /// otherwise.
        /// </summary>
        public Visibility SaveBtnVisible
        {
            get { return saveBtnVisible; }
            set
            {
                saveBtnVisible = value;
                RaisePropertyChanged("SaveBtnVisible");
            }
        }

        /// <summary>
        /// Set true in picture preview and false in every other mode by ChangPreviewOption; CanSave
        /// does not read it.
        /// </summary>
        private bool isEnableSaveRect;
        /// <summary>
        /// 是否能进行保存矩形
        /// </summary>
        public bool IsEnableSaveRect
        {
            get
            {
                return isEnableSaveRect;
            }
            set
            {
                isEnableSaveRect = value;
                RaisePropertyChanged("IsEnableSaveRect");
            }
        }

        #region 右侧要显示的文字

        /// <summary>
        /// 保存翻译标记
        /// </summary>
        private string keepMarksTextName;
        /// <summary>
        /// 翻译文件标记
        /// </summary>
        public string KeepMarksTextName
        {
            get
            {
                return keepMarksTextName;
            }
            set
            {
                keepMarksTextName = value;
                RaisePropertyChanged("KeepMarksTextName");
            }
        }


        /// <summary>
        /// 朗读翻译结果
        /// </summary>
        private string playAudioTextName;
        /// <summary>
        /// 朗读翻译结果
        /// </summary>
        public string PlayAudioTextName
        {
            get
            {
                return playAudioTextName;
            }
            set
            {
                playAudioTextName = value;
                RaisePropertyChanged("PlayAudioTextName");
            }
        }

        /// <summary>
        /// 翻译字典
        /// </summary>
        private string dictionaryTextName;
        /// <summary>
        /// 翻译字典
        /// </summary>
        public string DictionaryTextName
        {
            get
            {
                return dictionaryTextName;
            }
            set
            {
                dictionaryTextName = value;
                RaisePropertyChanged("DictionaryTextName");
            }
        }

        /// <summary>
        /// 预览方式
        /// </summary>
        private string previewTextName;
        /// <summary>
        /// 预览方式
        /// </summary>
        public string PreviewTextName
        {
            get
            {
                return previewTextName;
            }
            set
            {
                previewTextName = value;
                RaisePropertyChanged("PreviewTextName");
            }
        }

        /// <summary>
        /// 取词方式
        /// </summary>
        private string triggerTextName;
        /// <summary>
        /// 取词方式
        /// </summary>
        public string TriggerTextName
        {
            get
            {
                return triggerTextName;
            }
            set
            {
                triggerTextName = value;
                RaisePropertyChanged("TriggerTextName");
            }
        }

        /// <summary>
        /// 输出语言
        /// </summary>
        private string outputTextName;
        /// <summary>
        /// 输出语言
        /// </summary>
        public string OutputTextName
        {
            get
            {
                return outputTextName;
            }
            set
            {
                outputTextName = value;
                RaisePropertyChanged("OutputTextName");
            }
        }

        /// <summary>
        /// 输入语言
        /// </summary>
        private string inputTextName;
        /// <summary>
        /// 输入语言
        /// </summary>
        public string InputTextName
        {
            get
            {
                return inputTextName;
            }
            set
            {
                inputTextName = value;
                RaisePropertyChanged("InputTextName");
            }
        }

        #endregion

        #region 配置

        /// <summary>
        /// 原文言种列表
        /// </summary>
        private ObservableCollection<FigTransLanguage> srcFigTransLanguages = new ObservableCollection<FigTransLanguage>();

        /// <summary>
        /// 原文言种列表
        /// </summary>
        public ObservableCollection<FigTransLanguage> SrcFigTransLanguages
        {
            get
            {
                return srcFigTransLanguages;
            }
            set
            {
                srcFigTransLanguages = value;
                RaisePropertyChanged("SrcFigTransLanguages");
            }
        }

        /// <summary>
        /// 译文言种列表
        /// </summary>
        private ObservableCollection<FigTransLanguage> destFigTransLanguages = new ObservableCollection<FigTransLanguage>();

        /// <summary>
        /// 译文言种列表
        /// </summary>
        public ObservableCollection<FigTransLanguage> DestFigTransLanguages
        {
            get
            {
                return destFigTransLanguages;
            }
            set
            {
                destFigTransLanguages = value;
                RaisePropertyChanged("DestFigTransLanguages");
            }
        }

        /// <summary>
        /// 翻译类型表
        /// </summary>
        private ObservableCollection<SelectWordOptionModel> selectWordTypes = new ObservableCollection<SelectWordOptionModel>();
        /// <summary>
        /// 翻译类型表
        /// </summary>
        public ObservableCollection<SelectWordOptionModel> SelectWordTypes
        {
            get {
                return selectWordTypes;
            }
            set {
                selectWordTypes = value;
                RaisePropertyChanged("SelectWordTypes");
            }
        }

        /// <summary>
        /// 翻译预览方式的选择项
        /// </summary>
        private ObservableCollection<TranslatorPreviewOptionModel> previewOptionModels = new ObservableCollection<TranslatorPreviewOptionModel>();
        /// <summary>
        /// 翻译预览方式的选择项
        /// </summary>
        public ObservableCollection<TranslatorPreviewOptionModel> PreviewOptionModels
        {
            get { return previewOptionModels; }
            set 
            {
                previewOptionModels = value;
                RaisePropertyChanged("PreviewOptionModels");
            }
        }

        /// <summary>
        /// 翻译的字典操作选择项
        /// </summary>
        private ObservableCollection<TranslatorDictionaryOptionModel> dictionarys = new ObservableCollection<TranslatorDictionaryOptionModel>();
        /// <summary>
        /// 翻译的字典操作选择项
        /// </summary>
        public ObservableCollection<TranslatorDictionaryOptionModel> Dictionarys
        {
            get {
                return dictionarys;
            }
            set {
                dictionarys = value;
                RaisePropertyChanged("Dictionarys");
            }
        }

        /// <summary>
        /// 全屏文字
        /// </summary>
        private string fullScreenName;
        /// <summary>
        /// 全屏文字
        /// </summary>
        public string FullScreenName
        {
            get { return fullScreenName; }
            set 
            {
                fullScreenName = value;
                RaisePropertyChanged("FullScreenName");
            }
        }

        /// <summary>
        /// 拍摄按钮名称
        /// </summary>
        private string captureButtonText;
        /// <summary>
        /// 拍摄按钮名称
        /// </summary>
        public string CaptureButtonText
        {
            get 
            {
                return captureButtonText;
            }
            set 
            {
                captureButtonText = value;
                RaisePropertyChanged("CaptureButtonText");
            }
        }

        /// <summary>
        /// 保存翻译参数
        /// </summary>
        private TranslatorParameterModel translatorParameterModel;
        /// <summary>
        /// 保存翻译参数
        /// </summary>
        public TranslatorParameterModel TranslatorParameterModel
        {
            // Holds the page's current selections: languages, word-pick mode, preview mode,
            // dictionary, name format, prefix, number and the audio and mask flags. The change
            // handlers read from it and WriteLastSetting persists it; InitializedAttribute creates
            // it before the Init methods fill it.
            get 
            { 
                return translatorParameterModel; 
            }
            set 
            {
                translatorParameterModel = value;
                RaisePropertyChanged("TranslatorParameterModel");
            }
        }

        /// <summary>
        /// 是否允许
        /// </summary>
        private bool captureButtonIsEnable = true;
        /// <summary>
        /// 是否允许
        /// </summary>
        public bool CaptureButtonIsEnable 
        {
            // Starts true; CaptureM and the worker loop set it false, and AfterCapture and the
            // worker's finally block set it back, each re-enable followed by
            // CommandManager.InvalidateRequerySuggested so WPF queries the commands' CanExecute
            // again.
            get { return captureButtonIsEnable; }
            set 
            {
                captureButtonIsEnable = value;
                RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }

        #endregion 配置

        #region 文件名& 保存

        /// <summary>
        /// 文件名格式
        /// </summary>
        private Visibility fileNamePanelVisible = Visibility.Collapsed;
        /// <summary>
        /// 文件名格式
        /// </summary>
        public Visibility FileNamePanelVisible
        {
            // Collapsed by default; NameFormatChanged and InitailizedNameFormat show it only when
            // the numbered name format is selected.
            get { return fileNamePanelVisible; }
            set 
            {
                fileNamePanelVisible = value;
                RaisePropertyChanged("FileNamePanelVisible");
            }
        }


        /// <summary>
        /// 文件名
        /// </summary>
        private string fileNameText;

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileNameText
        {
            get { return fileNameText; }
            set
            {
                fileNameText = value;
                RaisePropertyChanged("FileNameText");
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private string saveText;

        /// <summary>
        /// 保存
        /// </summary>
        public string SaveText
        {
            get { return saveText; }
            set
            {
                saveText = value;
                RaisePropertyChanged("SaveText");
            }
        }

        #endregion 文件名 & 保存 

        #endregion 视图属性

        #region 命令
        /// <summary>
        /// 命令
        /// </summary>
        public ICommand FullScreenCommand { get; set; }
        /// <summary>
        /// 命令
        /// </summary>
        public ICommand CaptureCommand { get; set; }
        /// <summary>
        /// 命令
        /// </summary>
        public ICommand LoadedCommand { get; set; }
        /// <summary>
        /// 命令
        /// </summary>
        public ICommand SelectWordTypeChangedCommand { get; set; }

        /// <summary>
        /// 命令
        /// </summary>
        public ICommand SrcLanguageChangedCommand { get; set; }

        /// <summary>
        /// 命令
        /// </summary>
        public ICommand DestLanguageChangedCommand { get; set; }

        /// <summary>
        /// 命令
        /// </summary>
        public ICommand PreviewOptionChangedCommand { get; set; }

        /// <summary>
        /// 命令
        /// </summary>
        public ICommand NameFormatChangedCommand { get; set; }

        /// <summary>
        /// 朗读
        /// </summary>
        public ICommand PlayAudioClickCommand { get; set; }

        /// <summary>
        /// 保存
        /// </summary>
        public ICommand SaveCommand { get; set; }

        /// <summary>
        /// 冻结图像
        /// </summary>

        public ICommand FreezeCommand { get; set; }

        /// <summary>
        /// 解冻
        /// </summary>
        public ICommand UnFreezeCommand { get; set; }
        /// <summary>
        /// Opens the tutorial animation as a modal dialog through PlayAnimate.
        /// </summary>
        public ICommand PlayAnimateCommand { get; set; }
        #endregion 命令

        /// <summary>
        /// 当前工作文件夹路径
        /// </summary>
        private string CurrentWorkFolderPath { get; set; }

        /// <summary>
        /// 是否已加载
        /// </summary>
        private bool isLoaded { get; set; }

        /// <summary>
        /// 文件夹图像处理线程
        /// </summary>
        private BackgroundWorker FolderImageProcessThread;

        #region 初始函数

        /// <summary>
        /// 节点类型
        /// </summary>
        protected override void InitializedAttribute()
        {
            // Setup runs in a fixed order: TranslatorParameterModel must exist before the Init
            // methods below assign its current selections, and each Init method fills its option
            // collection before picking the saved entry from it.
            Navigation = NavigationEnum.Translator;

            #region 初始化模型
            InitModel();
            //实例化翻译参数模型
            TranslatorParameterModel = new TranslatorParameterModel();
            //字典
            InitDictionary();
            //预览
            InitPreviewTypes();
            //词种
            InitLanguages();
            //取词方式
            InitSelectWords();
            //文件名
            InitailizedNameFormat();

            #region 读取配置文件参数

            // These four values have no option list, so they are read straight from the last
            // settings under the same keys WriteLastSetting uses.
            TranslatorParameterModel.Prefix = LastSettingHelper.ReadValue<string>("Translator_Prefix");
            TranslatorParameterModel.FileNameFormatNo = LastSettingHelper.ReadValue<string>("Translator_NameNo");
            TranslatorParameterModel.IsPlayAudio = LastSettingHelper.ReadValue<bool>("Translator_IsPlayAudio");
            TranslatorParameterModel.IsSaveMasks = LastSettingHelper.ReadValue<bool>("Translator_IsSaveMasks"); 
            #endregion 读取配置文件参数

            #endregion 初始化模型

            // One worker serves every capture on this page; WorkerSupportsCancellation is needed
            // because DoWork calls CancelAsync on this same worker when its loop ends.
            FolderImageProcessThread = new BackgroundWorker();
            FolderImageProcessThread.DoWork += new DoWorkEventHandler(FolderImageProcessThread_DoWork);
            FolderImageProcessThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(FolderImageProcessThread_RunWorkerCompleted);
            FolderImageProcessThread.WorkerSupportsCancellation = true;

            GroupTypes.Add(NavigationGroupType.EducationModel);
        }

        /// <summary>
        /// 命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // Capture, Save and Freeze get a CanExecute predicate, the rest are always enabled.
            // The selection-change handlers take an EventCommandParameter but read the new
            // selection from TranslatorParameterModel rather than from the parameter.
            FullScreenCommand = new DelegateCommand<object>(FullScreen);
            CaptureCommand = new DelegateCommand<object>(Capture, ButtonCanCaptrue);
            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            SelectWordTypeChangedCommand = new DelegateCommand<EventCommandParameter>(SelectWordTypeChanged);
            SrcLanguageChangedCommand = new DelegateCommand<EventCommandParameter>(SrcLanguageChanged);
            DestLanguageChangedCommand = new DelegateCommand<EventCommandParameter>(DestLanguageChanged);
            PreviewOptionChangedCommand = new DelegateCommand<EventCommandParameter>(PreviewOptionChanged);
            NameFormatChangedCommand = new DelegateCommand<EventCommandParameter>(NameFormatChanged);
            PlayAudioClickCommand = new DelegateCommand<object>(PlayAudioClick);
            SaveCommand = new DelegateCommand<object>(Save, CanSave);
            FreezeCommand = new DelegateCommand<object>(Freeze, CanFreeze);
            UnFreezeCommand = new DelegateCommand<object>(UnFreeze);
            PlayAnimateCommand = new DelegateCommand<EventCommandParameter>(PlayAnimate);
        }

        /// <summary>
        /// 注册语言处理
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Every caption is looked up by key in LanguageHelper.CurrentPackage and assigned
            // through its property, so the view is notified of each one.
            CaptureButtonText = LanguageHelper.CurrentPackage["Key_Navigation_Photo"];
            FullScreenName = LanguageHelper.CurrentPackage[GenericKey.Key_FullScreen];
            InputTextName = LanguageHelper.CurrentPackage["Key_Translator_InputTextName"];
            OutputTextName = LanguageHelper.CurrentPackage["Key_Translator_OutputTextName"];
            KeepMarksTextName = LanguageHelper.CurrentPackage["Key_Translator_KeepMarksTextName"];
            PlayAudioTextName = LanguageHelper.CurrentPackage["Key_Translator_PlayAudioTextName"];
            DictionaryTextName = LanguageHelper.CurrentPackage["Key_Translator_DictionaryTextName"];
            PreviewTextName = LanguageHelper.CurrentPackage["Key_Translator_PreviewTextName"];
            TriggerTextName = LanguageHelper.CurrentPackage["Key_Translator_TriggerTextName"];

            // These calls rebuild the option captions, so the four collections must already be
            // populated; NameFormatOptionModels is created in InitailizedNameFormat.
            UpdateOptionDisplayName(Dictionarys);
            UpdateOptionDisplayName(PreviewOptionModels);
            UpdateOptionDisplayName(SelectWordTypes);
            UpdateOptionDisplayName(NameFormatOptionModels);

            //文件名
            PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            // The name-format caption is resolved through LanguageSetHelper from the software
            // model's NamedByText, not through the package indexer used by the other captions.
            NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            FileNameText = LanguageHelper.CurrentPackage["Key_Translator_FileNameText"];
            SaveText = LanguageHelper.CurrentPackage["SAVEKEY"];
            FreezeText = LanguageHelper.CurrentPackage["Key_Translator_FreezeText"];
            UnFreezeText = LanguageHelper.CurrentPackage["Key_Translator_UnFreezeText"];
        }

        #endregion 初始函数

        #region 命令执行函数

        /// <summary>
        /// 执行解冻
        /// </summary>
        /// <param name="e"></param>
        private void UnFreeze(object e) 
        {
            // Passes true to PauseDevice, the opposite flag from Freeze, and leaves the device
            // alone when there is no main scene; the button swap happens in either case.
            if (VideoManager.MainDeviceScene != null)
            {
                DeviceOpManager.PauseDevice(VideoManager.MainDeviceScene, true);
            }
            FreezeBtnVisible = Visibility.Visible;
            UnFreezeBtnVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// 执行冻结
        /// </summary>
        /// <param name="e"></param>
        private void Freeze(object e) 
        {
            // Mirrors UnFreeze with the false flag, then hides the freeze button and shows the
            // unfreeze one.
            if (VideoManager.MainDeviceScene != null)
            {
                DeviceOpManager.PauseDevice(VideoManager.MainDeviceScene, false);
            }
            FreezeBtnVisible = Visibility.Collapsed;
            UnFreezeBtnVisible = Visibility.Visible;
        }

        /// <summary>
        /// 是否可以冻结
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool CanFreeze(object e)
        {
            // Freezing is allowed under the same condition as capturing, minus the null-parameter
            // check that ButtonCanCaptrue adds.
            return CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// 判断按键是否可按
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public bool ButtonCanCaptrue(object arg)
        {
            // A null command parameter disables Capture outright, whatever
            // CaptureButtonCanIsEnable would report.
            if (arg == null)
            {
                return false;
            }
            return CaptureButtonCanIsEnable();
        }
        #endregion 命令执行函数

        #region 继承函数

        /// <summary>
        /// 重定义folderView_ItemList，使其不支持多照片输出
        /// </summary>
        private static Dictionary<string, List<string>> folderView_ItemList = new Dictionary<string, List<string>>();

        /// <summary>
        /// 需要处理的文件路径列表
        /// </summary>
        private static List<string> folderWaitProcessPath = new List<string>();

        /// <summary>
        /// 需要处理的图像模型列表
        /// </summary>
        private static Dictionary<ServiceModel, List<string>> folderWaitProcessImage = new Dictionary<ServiceModel, List<string>>();

        /// <summary>
        /// 捕获后逻辑
        /// </summary>
        /// <param name="service"></param>
        /// <param name="pageModelList"></param>
        public override void AfterCapture(ServiceModel service, List<BasePageModel> pageModelList)
        {
            try
            {
                // Looks up the folder keys BeforeCapture stored under this capture's source path;
                // FirstOrDefault over the dictionary yields a default pair with a null Key when
                // nothing matches.
                KeyValuePair<string, List<string>> folder = folderView_ItemList.FirstOrDefault(o => o.Key == service.SrcPath);
                // No pending entry means nothing to queue; this return still runs the finally
                // block below, so the capture button is re-enabled on every path out of the
                // method.
                if (string.IsNullOrEmpty(folder.Key))
                {
                    return;
                }

                // folderWaitProcessPath serves as the lock for both queues, and DoWork and the
                // completion handler take the same lock when they read the queues or start the
                // worker.
                lock (folderWaitProcessPath)
                {
                    folderWaitProcessPath.Add(service.SrcPath);
                    // The path list keeps arrival order and the dictionary maps each ServiceModel
                    // to its folder keys; Dictionary.Add throws if the same ServiceModel is queued
                    // twice, and the catch below logs that.
                    folderWaitProcessImage.Add(service, folder.Value);

                    // One worker drains the whole queue. It is only started when idle, so a capture
                    // made while it runs is picked up by its loop or by its completion handler.
                    if (!FolderImageProcessThread.IsBusy)
                    {
                        FolderImageProcessThread.RunWorkerAsync(this);
                    }
                }

                // The pending entry is dropped once queued, so a later capture can register the
                // same source path again in BeforeCapture.
                folderView_ItemList.Remove(folder.Key);
                return;
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
            finally
            {
                // BeginInvoke posts the re-enable to the UI thread without waiting for it; the
                // requery then makes Capture and Freeze evaluate their CanExecute again.
                ApplicationHelper.BeginInvoke(() =>
                {
                    CaptureButtonIsEnable = true;
                    CommandManager.InvalidateRequerySuggested();
                });
            }
        }

        /// <summary>
        /// 捕获前逻辑
        /// </summary>
        /// <param name="service"></param>
        /// <param name="pageModelList"></param>
        /// <returns></returns>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModelList)
        {
            // UpdateServiceModel may replace the model through ref; a false result cancels the
            // capture before any folder entries are created.
            if (!UpdateServiceModel(ref service)) return false;

            //分析路径是否为空
            if (TranslatorParameterModel.NameFormat.NameFormatMode == NameFormatEnum.Number)
            {
                // In numbered mode the saved counter text seeds PathHelper's file number before
                // any path is generated; the worker later copies the advanced number back.
                PathHelper.SetFileNo(TranslatorParameterModel.FileNameFormatNo);
            }

            //设置输出图像类型为Jpg
            service.OutputInfo.OutputFormat = OutputFormatEnum.JPG;
            // Output is forced to JPG with automatic cropping, so the JPG branch below is always
            // taken; SetCroppingRect is called on the model before its ListRect is read.
            service.CroppingModel.Cropping = CroppingEnum.Automatic;
            //获取目标文件列表
            List<string> folderList = new List<string>();
            OutputFormatEnum outputFormat = service.OutputInfo.OutputFormat;

            IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(service);
            if (outputFormat == OutputFormatEnum.JPG)
            {
                // Each cropping rectangle gets its own temporary output path and folder item,
                // published at once as a placeholder; with two rectangles DstPathList gains two
                // paths and folderList two keys, and the worker later handles index 0 and then 1
                // in that same order.
                foreach (MRectR r in service.CroppingModel.ListRect)
                {
                    string dstTempPath = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);

                    service.DstPathList.Add(dstTempPath);

                    string item = PathHelper.GetItemKey();
                    folderList.Add(item);
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(item) { IsImage = true, ModelType = 1 });
                }

                // The keys are stored under SrcPath for AfterCapture to find; Dictionary.Add
                // throws ArgumentException if that path already has a pending entry.
                folderView_ItemList.Add(service.SrcPath, folderList);
            }
            return true;
        }

        /// <summary>
        /// 重定义拍照与视频缓存
        /// </summary>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModelList)
        {
            // Invoke blocks until the UI thread has disabled the button, so it is off before the
            // frame is captured.
            ApplicationHelper.Invoke(() =>
            {
                CaptureButtonIsEnable = false;
            });

            // The result of capturing the main scene's current device into SrcPath is returned as
            // this override's success flag.
            return VideoManager.CaptureM(serviceModel.SrcPath, VideoManager.MainDeviceScene.CurrentDevice);
        }
        #endregion 继承函数

        /// <summary>
        /// 保存按键是否能操作
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool CanSave(object e)
        {
            // Save is enabled only when mask saving is on and the translation service holds at
            // least one rectangle; a null or empty rectangle list disables it.
            if (TranslatorParameterModel.IsSaveMasks)
            {
                if (FigTranslateSvc.Instance.mRectRs != null && FigTranslateSvc.Instance.mRectRs.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 执行保存
        /// </summary>
        /// <param name="e"></param>
        private void Save(object e)
        {
            // Publishes a SaveFigTransRectsEventArg with no sender and no payload, leaving the
            // saving to the event's subscribers.
            EventAggregator<SaveFigTransRectsEventArg>.Instance.Publish(null, null);
        }

        #region 命令处理函数

        /// <summary>
        /// 朗读翻译结果
        /// </summary>
        /// <param name="e"></param>
        private void PlayAudioClick(object e)
        {
            // Copies the audio flag into the video view's parameters on each click; Loaded makes
            // the same copy once after the first load.
            VideoViewModel videoViewModel = ViewModelLocator.GetInstance().VideoViewModel;
            videoViewModel.VideoParameter.IsPlayAudio = TranslatorParameterModel.IsPlayAudio;
        }

        /// <summary>
        /// 执行写入最后设定
        /// </summary>
        public void WriteLastSetting()
        {
            // Stores selections by code or enum value rather than by object, under the keys
            // InitLanguages and the other Init methods read back; every current selection must be
            // non-null when this runs.
            LastSettingHelper.WriteValue("Translator_SrcLanguage", TranslatorParameterModel.SrcCurrentLanguage.NCode);
            LastSettingHelper.WriteValue("Translator_DestLanguage", TranslatorParameterModel.DestCurrentLanguage.NCode);
            LastSettingHelper.WriteValue("Translator_NameFormat", TranslatorParameterModel.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Translator_SelectWordModel", TranslatorParameterModel.CurrentSelectWordType.SelectWordModel);
            LastSettingHelper.WriteValue("Translator_PreviewModel", TranslatorParameterModel.CurrentPreviewOptionModel.TranslatorPreviewModel);
            LastSettingHelper.WriteValue("Translator_Dictionary", TranslatorParameterModel.CurrentDictionary.TranslatorDictionary);
            LastSettingHelper.WriteValue("Translator_Prefix", TranslatorParameterModel.Prefix);
            LastSettingHelper.WriteValue("Translator_NameNo", TranslatorParameterModel.FileNameFormatNo);
            LastSettingHelper.WriteValue("Translator_IsPlayAudio", TranslatorParameterModel.IsPlayAudio);
            LastSettingHelper.WriteValue("Translator_IsSaveMasks", TranslatorParameterModel.IsSaveMasks);

            //保存翻译文本文件名称
            string newWordTxtName = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.NewWordViewModel.NewWordTxtName;
            // Also stores the new-word file name taken from the main view model and the current
            // folder path, under translator-specific keys.
            LastSettingHelper.WriteValue("Translator_NewWordTxtName", newWordTxtName);
            LastSettingHelper.WriteValue("Translator_Path", FolderParameter.CurrentFolderPath);
        }

        /// <summary>
        /// 全屏
        /// </summary>
        /// <param name="obj"></param>
        private void FullScreen(object obj)
        {
            // Clears IsFigTrans on the video parameters before publishing the full-screen request.
            ViewModelLocator.GetInstance().VideoViewModel.VideoParameter.IsFigTrans = false;
            EventAggregator<TranslatorFullEventArg>.Instance.Publish(this, new TranslatorFullEventArg { DisplayType = SoltarixDisplayType.FullScreen });
        }

        /// <summary>
        /// 文件名格式修改
        /// </summary>
        /// <param name="parameter"></param>
        private void NameFormatChanged(EventCommandParameter parameter)
        {
            // The file-name panel shows only for numbered naming, the mode in which
            // FileNameFormatNo is used.
            if (TranslatorParameterModel.NameFormat.NameFormatMode == NameFormatEnum.Number)
            {
                FileNamePanelVisible = Visibility.Visible;
            }
            else
            {
                FileNamePanelVisible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 执行设置翻译方式
        /// </summary>
        /// <param name="type"></param>
        internal void SetPreviewOptionType(TranslatorPreviewEnum type)
        {
            // type must be one of the modes in PreviewOptionModels, since ChangPreviewOption reads
            // CurrentPreviewOptionModel without a null check.
            TranslatorParameterModel.CurrentPreviewOptionModel = PreviewOptionModels.FirstOrDefault(o => o.TranslatorPreviewModel == type);
            ChangPreviewOption();
        }

        /// <summary>
        /// 预览方式切换
        /// </summary>
        private void ChangPreviewOption()
        {
            // Applies the preview mode to the shared video and folder view models: Picture
            // switches the video view into image mode with Import shown and Save in place of
            // Capture, and any other mode restores live preview with Capture shown.
            VideoViewModel videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;

            //选择图片模式
            if (TranslatorParameterModel.CurrentPreviewOptionModel.TranslatorPreviewModel == TranslatorPreviewEnum.Picture)
            {
                //设置为图片模式
                videoVm.VideoParameter.IsImageModel = true;

                //图片盖住A3,A4页的图
                videoVm.VideoParameter.A3A4ImageVisible = Visibility.Collapsed;

                //打开选择图像按钮
                folderVm.ImportVisible = Visibility.Visible;

                //设置保存
                IsEnableSaveRect = true;
                CaptureBtnVisible = Visibility.Collapsed;
                SaveBtnVisible = Visibility.Visible;
            }
            else
            {
                //恢复连续摄像头模式
                videoVm.VideoParameter.IsImageModel = false;

                //显示A3,A4页的图片
                videoVm.VideoParameter.A3A4ImageVisible = Visibility.Visible;

                //关闭选择图像按钮
                folderVm.ImportVisible = Visibility.Collapsed;

                //重新允许拍摄动作
                CaptureBtnVisible = Visibility.Visible;
                SaveBtnVisible = Visibility.Collapsed;
                IsEnableSaveRect = false;
            }

            // The add-image tip appears only in Picture mode with no image loaded, and main hit
            // testing is off while it shows; switching to Picture with an empty ImagePath shows
            // the tip, and any loaded path hides it.
            if (string.IsNullOrEmpty(videoVm.VideoParameter.ImagePath) && TranslatorParameterModel.CurrentPreviewOptionModel.TranslatorPreviewModel == TranslatorPreviewEnum.Picture)
            {
                videoVm.VideoParameter.IsAddImageTipVisible = true;
                videoVm.VideoParameter.IsMainHiTestVisible = false;
            }
            else
            {
                videoVm.VideoParameter.IsAddImageTipVisible = false;
                videoVm.VideoParameter.IsMainHiTestVisible = true;
            }
        }

        /// <summary>
        /// 预览方式修改，Translator模块下参数调用
        /// </summary>
        /// <param name="parameter"></param>
        private void PreviewOptionChanged(EventCommandParameter parameter)
        {
            // Runs the shared preview switch first; only Video mode then resets the view geometry.
            ChangPreviewOption();
            if (TranslatorParameterModel.CurrentPreviewOptionModel.TranslatorPreviewModel == TranslatorPreviewEnum.Video)
            {
                VideoManagerViewModel videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
                // Each link of the chain is checked, so without a device scene or preview
                // resolution the zoom and size stay as they were.
                if (videoManagerViewModel != null && videoManagerViewModel.MainDeviceScene != null && videoManagerViewModel.MainDeviceScene.CurrentPreviewResolution != null)
                {
                    VideoViewModel videoVm = ViewModelLocator.GetInstance().VideoViewModel;
                    // Scale and Rotate go back to 0 and the original size takes the preview
                    // resolution, for example 1920 by 1080 when that is the current resolution.
                    videoVm.Scale = 0;
                    videoVm.Rotate = 0;
                    videoVm.OriginalWidth = videoManagerViewModel.MainDeviceScene.CurrentPreviewResolution.Width;
                    videoVm.OriginalHeight = videoManagerViewModel.MainDeviceScene.CurrentPreviewResolution.Height;
                }
            }
        }

        /// <summary>
        /// 目的语
        /// </summary>
        /// <param name="parameter"></param>
        private void DestLanguageChanged(EventCommandParameter parameter)
        {
            // The translation service holds its own copy of each language selection, so both
            // change handlers push the chosen item to it.
            FigTranslateSvc.Instance.DestLanguage = TranslatorParameterModel.DestCurrentLanguage;
        }

        /// <summary>
        /// 原语言
        /// </summary>
        /// <param name="parameter"></param>
        private void SrcLanguageChanged(EventCommandParameter parameter)
        {
            FigTranslateSvc.Instance.SrcLanguage = TranslatorParameterModel.SrcCurrentLanguage;
        }

        /// <summary>
        /// 翻译类型切换
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectWordTypeChanged(EventCommandParameter parameter)
        {
            // Other components learn the new word-pick mode only through this published event.
            EventAggregator<SelectWordTypeChangedEventArg>.Instance.Publish(this, new SelectWordTypeChangedEventArg { SelectWordType = TranslatorParameterModel.CurrentSelectWordType.SelectWordModel });
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        private void PlayAnimate(EventCommandParameter parameter)
        {
            // A click always shows the tutorial modally, unlike ShowAnimate, which follows the
            // saved flags.
            CreateAnimatedWindow().ShowDialog();
        }

        /// <summary>
        /// 打开翻译动画
        /// </summary>
        private void ShowAnimate()
        {
            // Both flags are read as integers; Key_IsTranslatorLoaded marks whether the page has
            // opened before, and later loads show the tutorial only when
            // Key_IsShowTranslatorTutorial equals 1.
            int isLoaded = LastSettingHelper.ReadValue<int>("Key_IsTranslatorLoaded");
            int isShowTutorial = LastSettingHelper.ReadValue<int>("Key_IsShowTranslatorTutorial");

            // On the very first load the tutorial shows regardless of the second flag, the loaded
            // flag is written as "1", and NotAutoOpenVideoIsEnabled becomes true only when the
            // show flag is 0.
            if (isLoaded == 0)
            {
                ViewModelLocator.GetInstance().TranslatorAnimatedTutorial.NotAutoOpenVideoIsEnabled = isShowTutorial == 0;
                LastSettingHelper.WriteValue("Key_IsTranslatorLoaded", "1");
                // ShowSpecifyTime receives 13 here and in the later-load branch below.
                CreateAnimatedWindow().ShowSpecifyTime(13);
                return;
            }

            if (isShowTutorial == 1)
            {
                CreateAnimatedWindow().ShowSpecifyTime(13);
            }
        }

        /// <summary>
        /// 指定词种
        /// </summary>
        /// <param name="parameter"></param>
        private void Loaded(EventCommandParameter parameter)
        {
            // Each time the view loads, cropping is reset to automatic and the A3A4 image
            // visibility follows the current preview mode.
            EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs() { Cropping = CroppingEnum.Automatic });

            VideoViewModel videoVm = ViewModelLocator.GetInstance().VideoViewModel;

            if (TranslatorParameterModel.CurrentPreviewOptionModel.TranslatorPreviewModel == TranslatorPreviewEnum.Picture)
            {
                videoVm.VideoParameter.A3A4ImageVisible = Visibility.Collapsed;
            }
            else
            {
                videoVm.VideoParameter.A3A4ImageVisible = Visibility.Visible;
            }

            // isLoaded limits the delayed setup to the first load of this instance; later loads
            // only repeat the steps above and below.
            if (!isLoaded)
            {
                isLoaded = true;
                Task.Factory.StartNew(() =>
                {
                    // Waits one second on a pool thread and then posts the setup to the
                    // dispatcher, so it runs after the view has loaded; any exception there is
                    // logged by its stack trace only.
                    Thread.Sleep(1000);

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // 加载完成后，复位翻译是否朗读（因为数据绑定不了）
                            videoVm.VideoParameter.IsPlayAudio = TranslatorParameterModel.IsPlayAudio;

                            //设置词种
                            videoVm.VideoParameter.SelectWordType = TranslatorParameterModel.CurrentSelectWordType.SelectWordModel;

                            //更新当前预览方式
                            ChangPreviewOption();

                            //显示动画 
                            ShowAnimate();
                        }
                        catch (Exception ex)
                        {
                            LogHelper.LogError(ex.StackTrace);
                        }
                    }));
                });
            }

            //不显示拍照和视频中的工具条
            ToolBarParameter.ChangA3A4Visibility = Visibility.Collapsed;
            // The toolbar controls that do not apply to this page are hidden on every load.
            ToolBarParameter.LightCtrlVisible = Visibility.Collapsed;
            ToolBarParameter.WatermarkVisibility = Visibility.Collapsed;
            ToolBarParameter.ManualCroppingVisibility = Visibility.Collapsed;
            ToolBarParameter.LeftRotateVisibility = Visibility.Collapsed;
            ToolBarParameter.RightRotateVisibility = Visibility.Collapsed;
            ToolBarParameter.ChangA3A4Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Builds the tutorial dialog owned by the main window, sized to three quarters of the
        /// preview resolution times the status bar scale; 1920 by 1080 at scale 0.5 gives 720 by
        /// 405.
        /// </summary>
        private TranslatorAnimatedDialog CreateAnimatedWindow()
        {
            TranslatorAnimatedDialog animatedDialog = new TranslatorAnimatedDialog
            {
                Owner = Application.Current.MainWindow,
                DataContext = ViewModelLocator.GetInstance().TranslatorAnimatedTutorial
            };
            // Only VideoManager is checked for null here; the fallback size is 500 by 400.
            if (VideoManager != null)
            {
                double width = VideoManager.MainDeviceScene.CurrentPreviewResolution.Width;
                double height = VideoManager.MainDeviceScene.CurrentPreviewResolution.Height;
                StatusBarViewModel statusBarViewModel = ViewModelLocator.GetInstance().StatusBarViewModel;

                animatedDialog.Width = statusBarViewModel.Scale * width * 0.75;
                animatedDialog.Height = statusBarViewModel.Scale * height * 0.75;
            }
            else
            {
                animatedDialog.Width = 500;
                animatedDialog.Height = 400;
            }
            return animatedDialog;
        }

        /// <summary>
        /// Runs on the worker thread and drains the queue in arrival order; each pass takes the
        /// head path, finds its ServiceModel, processes every output index and then releases the
        /// model.
        /// </summary>
        private void FolderImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // The count is read outside the lock; the loop also stops when the application is
            // closing, leaving any remaining entries in the queues.
            while (folderWaitProcessPath.Count > 0 && !CommoMainViewModelService.SoftClosing)
            {
                IsImageProcess = true;
                KeyValuePair<ServiceModel, List<string>> folder = new KeyValuePair<ServiceModel, List<string>>();
                lock (folderWaitProcessPath)
                {
                    // The head path and its ServiceModel are taken under one lock so AfterCapture
                    // cannot alter the queues between the lookup and the removal.
                    folder = folderWaitProcessImage.First(x => x.Key.SrcPath == folderWaitProcessPath[0]);

                    if (folderWaitProcessPath.Count > 0)
                    {
                        folderWaitProcessPath.RemoveAt(0);
                    }
                }

                ServiceModel serviceModel = folder.Key;

                List<string> folderKeyTemp = folder.Value;

                // Disables capture for the duration of this item; Invoke waits for the UI thread,
                // and the requery runs after the disable.
                ApplicationHelper.Invoke(() => 
                {
                    ApplicationHelper.Invoke(() => 
                    {
                        CaptureButtonIsEnable = false;
                    });

                    CommandManager.InvalidateRequerySuggested();
                });


                try
                {
                    // The source image is loaded into a native handle, and BeforeProcess runs only
                    // when loading returned a non-zero handle, with the arguments 1920, 1080 and
                    // false.
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                    if (serviceModel.Src != IntPtr.Zero)
                    {
                        IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, 1920, 1080, false);
                    }

                    // One pass per destination path created in BeforeCapture, so folderKeyTemp[i]
                    // is the placeholder for output i; each pass marks it begun, processes and
                    // writes the image, then updates the item with its final path.
                    for (int i = 0; i < serviceModel.DstPathList.Count; i++)
                    {
                        ApplicationHelper.Invoke(() =>
                        {
                            EventAggregator<FolderBeginItemProcessEventArg>.Instance.Publish(null, new FolderBeginItemProcessEventArg(folderKeyTemp[i]));
                        });

                        IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, i, 0);

                        // The final name follows the numbered or date-time mode, and the image is
                        // written there in the format and DPI held by the model.
                        string newPath = PathHelper.GetFinalFilePath(serviceModel, TranslatorParameterModel.NameFormat.NameFormatMode == NameFormatEnum.Number, false);
                        IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(serviceModel.DstList[i], newPath, serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);

                        ApplicationHelper.Invoke(() =>
                        {
                            EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folderKeyTemp[i]) { ItemPath = newPath });
                            EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderKeyTemp[i], true));
                            // The number advanced by PathHelper is copied back into
                            // FileNameFormatNo so the next capture, and the saved setting,
                            // continue from it.
                            TranslatorParameterModel.FileNameFormatNo = PathHelper.GetFileNoStr();
                        });
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                finally
                {
                    // Removes the model from the lookup under the same lock whether processing
                    // succeeded or failed.
                    lock (folderWaitProcessPath)
                    {
                        folderWaitProcessImage.Remove(serviceModel);
                    }

                    //移入待删除队列，因为ocr在处理中，不能立即删除
                    Task.Factory.StartNew(() =>
                    {
                        // Disposal and memory clearing run on a separate task so the loop can move
                        // to the next item without waiting.
                        SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                        serviceModel.Dispose();
                        User32Helper.ClearMemory();
                    });

                    // Capture is re-enabled after every item, including one that threw.
                    ApplicationHelper.Invoke(() =>
                    {
                        CaptureButtonIsEnable = true;
                        CommandManager.InvalidateRequerySuggested();
                    });
                }
            }
            // Reached when the queue is empty or the application is closing; CancelAsync here only
            // sets CancellationPending on the worker that is already finishing.
            IsImageProcess = false;
            FolderImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// Runs after DoWork returns and IsBusy has turned false, covering a path that AfterCapture
        /// queued after the loop exited while the worker still reported busy.
        /// </summary>
        private void FolderImageProcessThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (folderWaitProcessPath)
            {
                // The busy and closing checks are repeated under the lock so at most one new run
                // is started.
                if (folderWaitProcessPath.Count > 0 && !CommoMainViewModelService.SoftClosing && !FolderImageProcessThread.IsBusy)
                {
                    FolderImageProcessThread.RunWorkerAsync(this);
                }
            }
        }

        /// <summary>
        /// Writes output index to newPath, then on the UI thread updates the folder item with that
        /// path and ends it with false, skipping either event when its string is null or empty.
        /// </summary>
        private void UpdateFolderView(int index, string newPath, string folderKey, ServiceModel serviceModel)
        {
            //写入文件
            IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(serviceModel.DstList[index], newPath,
                serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);

            ApplicationHelper.Invoke(() =>
            {
                if (!string.IsNullOrEmpty(newPath))
                {
                    EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folderKey) { ItemPath = newPath });
                }

                if (!string.IsNullOrEmpty(folderKey))
                {
                    EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderKey, false));
                }
            });
        }
        #endregion 命令处理函数

        /// <summary>
        /// 拍照
        /// </summary>
        /// <param name="obj"></param>
        private void Capture(object obj)
        {
            // Starts a capture through ExcuteAction with this page's navigation type,
            // TranslatorParameterModel and ToolBarParameter.
            ExcuteAction(Navigation, TranslatorParameterModel, ToolBarParameter, null);
        }

        #region 下拉框初始化源函数

        /// <summary>
        /// 初始化字典
        /// </summary>
        private void InitDictionary()
        {
            // The dictionary choices come from the software model's list, and the current one is
            // the saved Translator_Dictionary entry as resolved by NavigationHelper.
            Dictionarys = ContextMenuHelper.GetContextMenuCollection<TranslatorDictionaryOptionModel, TranslatorDictionaryEnum>(App.SoftwareModel.TranslatorDictionaryList);
            TranslatorParameterModel.CurrentDictionary = NavigationHelper.GetDictionaryOptionModelByKey(Dictionarys, "Translator_Dictionary");
        }

        /// <summary>
        /// 初始化预览模式
        /// </summary>
        private void InitPreviewTypes()
        {
            // Preview choices follow the same pattern, resolved from the saved
            // Translator_PreviewModel key.
            PreviewOptionModels = ContextMenuHelper.GetContextMenuCollection<TranslatorPreviewOptionModel, TranslatorPreviewEnum>(App.SoftwareModel.TranslatorPreviewTypeList);
            TranslatorParameterModel.CurrentPreviewOptionModel = NavigationHelper.GetPreViewOptionModelByKey(PreviewOptionModels, "Translator_PreviewModel");
        }

        /// <summary>
        /// 初始化取词方式
        /// </summary>
        private void InitSelectWords()
        {
            // Word-pick choices follow the same pattern, resolved from the saved
            // Translator_SelectWordModel key.
            SelectWordTypes = ContextMenuHelper.GetContextMenuCollection<SelectWordOptionModel, SelectWordEnum>(App.SoftwareModel.SelectWordTypeList);
            TranslatorParameterModel.CurrentSelectWordType = NavigationHelper.GetTransSelectWordModelByKey(SelectWordTypes, "Translator_SelectWordModel");
        }

        /// <summary>
        /// 初始化词种
        /// </summary>
        private void InitLanguages()
        {
            // Source and destination lists come from separate GetLanuages calls, and each current
            // item is matched by NCode; a saved code missing from the list leaves that selection
            // null.
            SrcFigTransLanguages = FigTransLanguage.GetLanuages();
            string srcKey = LastSettingHelper.ReadValue<string>("Translator_SrcLanguage");
            // Defaults used when nothing was saved: en for the source language and zh for the
            // destination.
            srcKey = string.IsNullOrEmpty(srcKey) ? "en" : srcKey;
            TranslatorParameterModel.SrcCurrentLanguage = SrcFigTransLanguages.FirstOrDefault(o => o.NCode == srcKey);

            DestFigTransLanguages = FigTransLanguage.GetLanuages();
            string destKey = LastSettingHelper.ReadValue<string>("Translator_DestLanguage");
            destKey = string.IsNullOrEmpty(destKey) ? "zh" : destKey;
            TranslatorParameterModel.DestCurrentLanguage = DestFigTransLanguages.FirstOrDefault(o => o.NCode == destKey);

            // The resolved languages are pushed to the translation service at once, just as the
            // change handlers do later.
            FigTranslateSvc.Instance.SrcLanguage = TranslatorParameterModel.SrcCurrentLanguage;
            FigTranslateSvc.Instance.DestLanguage = TranslatorParameterModel.DestCurrentLanguage;
        }

        /// <summary>
        /// 初始化文件名格式
        /// </summary>
        private void InitailizedNameFormat()
        {
            // The name-format list is fixed at two entries, numbered and date-time, and the
            // current one is the saved Translator_NameFormat choice.
            NameFormatOptionModels = new ObservableCollection<SoltaRix.Models.Navigation.NameFormatOptionModel>();
            NameFormatOptionModels.Add(new SoltaRix.Models.Navigation.NameFormatOptionModel { NameFormatMode = NameFormatEnum.Number, DisplayKey = "Key_NamedBy_Serial" });
            NameFormatOptionModels.Add(new SoltaRix.Models.Navigation.NameFormatOptionModel { NameFormatMode = NameFormatEnum.DateTime, DisplayKey = "Key_NamedBy_DateTime" });
            TranslatorParameterModel.NameFormat = NavigationHelper.GetNameFormatOptionByKey(NameFormatOptionModels, "Translator_NameFormat");

            // Only the visible case is set, since the panel already starts collapsed.
            if (TranslatorParameterModel.NameFormat.NameFormatMode == NameFormatEnum.Number)
            {
                FileNamePanelVisible = Visibility.Visible;
            }
        }
        #endregion 下拉框初始化源函数

    }
}
