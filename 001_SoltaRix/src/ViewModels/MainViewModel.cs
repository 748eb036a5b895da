/*
 * Main window view model: it holds the child view models taken from ViewModelLocator, the
 * display-style and visibility flags the view binds to, and the list of mode groups (office,
 * education, book scan). InitializedAttribute builds the groups and wires the children.
 * InitializedCommand creates the commands and subscribes to application events. Most command and
 * event work is handed to MainViewModelService. The local handlers only change this model's own
 * state: DisplayType, NewWordViewVisible, IsGroupModelsEnabled and SelectedNavigation.
 * RegisterLanguageHandle fills every language-dependent text from LanguageHelper.CurrentPackage,
 * using the keys stored on the navigation and group items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanleVel.Log;
using LanleVel.MVVM.Framework;

using SoltaRix.Enums;
using SoltaRix.Enums.VideoManager;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.IVideoManagerService;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.ViewModels.ToolBar;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Services;
using SoltaRix.Models;
using Microsoft.Win32;
using SoltaRix.ViewModels.Visualizer;
using System.Speech.Synthesis;
using System.Windows.Shell;
using SoltaRix.EventHandlers.VisualizerPanel;
using System.Runtime.CompilerServices;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// Gets its setup from BaseViewModel through three overrides: InitializedAttribute,
    /// InitializedCommand and RegisterLanguageHandle. Every settable property raises a change
    /// notification with its own name as a string literal, so renaming a property means changing
    /// that literal too.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        #region 属性
        /// <summary>
        /// Starts as Normal. Only the setter below keeps IsVisibilityByDisplayType in step, so
        /// assign the property rather than this field.
        /// </summary>
        private SoltarixDisplayType displayType = SoltarixDisplayType.Normal;//整体显示风格
        public SoltarixDisplayType DisplayType              //整体显示风格
        {
            get { return displayType; }
            // Any value other than Normal sets IsVisibilityByDisplayType to true, and Normal sets
            // it to false. For example, a full-screen event carrying a non-Normal type hides the
            // toolbar, and a later Normal shows it again. The setter raises a notification every
            // time, even when the value has not changed.
            set
            {
                displayType = value;
                if (displayType == SoltarixDisplayType.Normal)
                {
                    IsVisibilityByDisplayType = false;
                }
                else { IsVisibilityByDisplayType = true; }
                RaisePropertyChanged("DisplayType");
            }
        }

        /// <summary>
        /// Starts as true, while displayType starts as Normal. The two only match once DisplayType
        /// has been assigned.
        /// </summary>
        private bool isVisibilityByDisplayType = true;//是否按整体显示风格隐藏掉工具条
        public bool IsVisibilityByDisplayType
        {
            get { return isVisibilityByDisplayType; }
            set { isVisibilityByDisplayType = value; RaisePropertyChanged("IsVisibilityByDisplayType"); }
        }

        public ICommand ModelGroupChangedCommand { get; set; }

        public ICommand MidPanelMouseUpCommand { get; set; }

        public ICommand MouseLeftButtonUpCommand { get; set; }

        public ICommand SelectedChangedCommand { get; set; }

        public ICommand LoadedCommand { get; set; }

        public ICommand ClosedCommand { get; set; }

        public ICommand ClosingCommand { get; set; }

        public ICommand SizeChangedCommand { get; set; }

        public ICommand MouseLeftButtonDownCommand { get; set; }

        public string ToSetNavigation { get; set; }

        private string curProcessNum;//当前进度
        public string CurProcessNum
        {
            get { return curProcessNum; }
            set { curProcessNum = value; RaisePropertyChanged("CurProcessNum"); }
        }

        private string allProcessNum;//总计进度
        public string AllProcessNum
        {
            get { return allProcessNum; }
            set { allProcessNum = value; RaisePropertyChanged("AllProcessNum"); }
        }

        private int curSelectSetMenuKey;//当前选择的SetMenu菜单ID
        public int CurSelectSetMenuKey
        {
            get { return curSelectSetMenuKey; }
            set { curSelectSetMenuKey = value; RaisePropertyChanged("CurSelectSetMenuKey"); }
        }

        private bool isShowToolTips;
        public bool IsShowToolTips
        {
            get { return isShowToolTips; }
            set { isShowToolTips = value; RaisePropertyChanged("IsShowToolTips"); }
        }

        private bool isMaxEnabled;
        public bool IsMaxEnabled
        {
            get { return isMaxEnabled; }
            set { isMaxEnabled = value; RaisePropertyChanged("IsMaxEnabled"); }
        }

        /// <summary>
        /// Starts Collapsed, so the closing mask is hidden until something sets it.
        /// </summary>
        private Visibility closingVisibility = Visibility.Collapsed;
        /// <summary>
        /// 应用程序是否正在等待关闭。等待关闭时显示遮罩层
        /// </summary>
        public Visibility ClosingVisibility
        {
            get { return closingVisibility; }
            set
            {
                // Setting the same value returns early, so the view gets no repeated notification.
                if (closingVisibility == value)
                {
                    return;
                }

                this.closingVisibility = value;
                this.RaisePropertyChanged("ClosingVisibility");
            }
        }

        /// <summary>
        /// No initializer, so this starts at the enum default, Visibility.Visible.
        /// </summary>
        private Visibility mainBorderVisibility;
        /// <summary>
        /// 蒙板可见性
        /// </summary>
        public Visibility MainBorderVisibility
        {
            get { return this.mainBorderVisibility; }
            set
            {
                if (this.mainBorderVisibility == value)
                {
                    return;
                }

                this.mainBorderVisibility = value;
                this.RaisePropertyChanged("MainBorderVisibility");
            }
        }

        /// <summary>
        /// The field keeps its spelling imagePorcess, while the property is ImageProcess. The text
        /// comes from the language key Key_MainView_ProcessImage in RegisterLanguageHandle.
        /// </summary>
        private string imagePorcess;
        public string ImageProcess
        {
            get { return this.imagePorcess; }
            set
            {
                if (this.imagePorcess == value)
                {
                    return;
                }

                this.imagePorcess = value;
                this.RaisePropertyChanged("ImageProcess");
            }
        }

        private VisualizerViewModel visualizerViewModel;
        public VisualizerViewModel VisualizerViewModel
        {
            get { return visualizerViewModel; }
            set { visualizerViewModel = value; RaisePropertyChanged("VisualizerViewModel"); }
        }

        private VisitorOptionViewModel visitorOptionViewModel;
        public VisitorOptionViewModel VisitorOptionViewModel
        {
            get { return visitorOptionViewModel; }
            set { visitorOptionViewModel = value; RaisePropertyChanged("VisitorOptionViewModel"); }
        }


        private SoltaRix.ViewModels.HeaderBar.HeaderBarViewModel headerViewModel;
        /// <summary>
        /// 获取或设置 HeaderViewModel。
        /// </summary>
        public SoltaRix.ViewModels.HeaderBar.HeaderBarViewModel HeaderViewModel
        {
            get { return this.headerViewModel; }
            set { this.headerViewModel = value; this.RaisePropertyChanged("HeaderViewModel"); }
        }


        private SoltaRix.ViewModels.ToolBar.ToolBarViewModel toolBarViewModel;
        public SoltaRix.ViewModels.ToolBar.ToolBarViewModel ToolBarViewModel
        {
            get { return toolBarViewModel; }
            set { toolBarViewModel = value; RaisePropertyChanged("ToolBarViewModel"); }
        }

        private StatusBarViewModel statusBarViewModel;
        /// <summary>
        /// 获取或设置 StatusBarViewModel。
        /// </summary>
        public StatusBarViewModel StatusBarViewModel
        {
            get { return this.statusBarViewModel; }
            set { this.statusBarViewModel = value; this.RaisePropertyChanged("StatusBarViewModel"); }
        }

        private TempFileViewModel tempFileViewModel;
        /// <summary>
        /// 临时文件窗口模型
        /// </summary>
        public TempFileViewModel TempFileViewModel
        {
            get { return tempFileViewModel; }
            set { tempFileViewModel = value; RaisePropertyChanged("TempFileViewModel"); }
        }

        private NewWordViewModel newWordViewModel;
        /// <summary>
        /// 生词表窗口模型
        /// </summary>
        public NewWordViewModel NewWordViewModel
        {
            get { return newWordViewModel; }
            set { newWordViewModel = value; RaisePropertyChanged("NewWordViewModel"); }
        }



        private FolderViewModel folderViewModel;
        /// <summary>
        /// 文件夹窗口模型
        /// </summary>
        public FolderViewModel FolderViewModel
        {
            get { return folderViewModel; }
            set { folderViewModel = value; RaisePropertyChanged("FolderViewModel"); }
        }

        /// <summary>
        /// The setter checks for the same reference, so assigning the same collection again raises
        /// nothing. Adding or removing items notifies through the collection's own
        /// CollectionChanged instead. RegisterLanguageHandle walks this list to set each item's
        /// Title.
        /// </summary>
        private ObservableCollection<SoltaRix.ViewModels.NavigationBar.BaseNavigationViewModel> navigationViewModels = new ObservableCollection<SoltaRix.ViewModels.NavigationBar.BaseNavigationViewModel>();
        /// <summary>
        /// 获取或设置 NavigationViewModels。
        /// </summary>
        public ObservableCollection<SoltaRix.ViewModels.NavigationBar.BaseNavigationViewModel> NavigationViewModels
        {
            get { return this.navigationViewModels; }
            set
            {
                if (this.navigationViewModels == value)
                {
                    return;
                }

                this.navigationViewModels = value;
                this.RaisePropertyChanged("NavigationViewModels");
            }
        }


        /// <summary>
        /// NavigationCountChanged resets this to the first navigation item. ModelGroupChanged reads
        /// its Navigation value and expects it to be set when the group changes.
        /// </summary>
        private SoltaRix.ViewModels.NavigationBar.BaseNavigationViewModel selectedNavigation;
        /// <summary>
        /// 获取或设置 SelectedNavigation。
        /// </summary>
        public SoltaRix.ViewModels.NavigationBar.BaseNavigationViewModel SelectedNavigation
        {
            get { return this.selectedNavigation; }
            set
            {
                if (this.selectedNavigation == value)
                {
                    return;
                }

                this.selectedNavigation = value;
                this.RaisePropertyChanged("SelectedNavigation");
            }
        }
        private VideoViewModel videoViewModel;
        public VideoViewModel VideoViewModel
        {
            get { return this.videoViewModel; }
            set { this.videoViewModel = value; this.RaisePropertyChanged("VideoViewModel"); }
        }
        private bool isOnlyHaveHotKeyNavigation;
        public bool IsOnlyHaveHotKeyNavigation
        {
            get { return isOnlyHaveHotKeyNavigation; }
            set { isOnlyHaveHotKeyNavigation = value; RaisePropertyChanged("IsOnlyHaveHotKeyNavigation"); }
        }

        private bool isOpenBookbtn;
        public bool IsOpenBookbtn
        {
            get { return isOpenBookbtn; }
            set { isOpenBookbtn = value; RaisePropertyChanged("IsOpenBookbtn"); }
        }
        private bool isShowDetail = true;
        public bool IsShowDetail
        {
            get { return this.isShowDetail; }
            set { this.isShowDetail = value; this.RaisePropertyChanged("IsShowDetail"); }
        }


        private bool isShowNavigation = false;
        /// <summary>
        /// 是否显示几根工具条
        /// </summary>
        public bool IsShowNavigation
        {
            get { return this.isShowNavigation; }
            set { this.isShowNavigation = value; this.RaisePropertyChanged("IsShowNavigation"); }
        }

        private bool isNormal = true;
        public bool IsNormal
        {
            get { return this.isNormal; }
            set { this.isNormal = value; this.RaisePropertyChanged("IsNormal"); }
        }

        private bool isVisualizer = false;
        public bool IsVisualizer
        {
            get { return this.isVisualizer; }
            set { this.isVisualizer = value; this.RaisePropertyChanged("IsVisualizer"); }
        }

        private bool isVisitor;
        public bool IsVisitor
        {
            get { return isVisitor; }
            set { isVisitor = value; RaisePropertyChanged("IsVisitor"); }
        }

        /// <summary>
        /// Starts at the enum default, Visibility.Visible, unlike NewWordViewVisible, which starts
        /// Collapsed.
        /// </summary>
        private Visibility tempFileVisible;
        /// <summary>
        /// 临时文件可视性
        /// </summary>
        public Visibility TempFileVisible
        {
            get { return this.tempFileVisible; }
            set { this.tempFileVisible = value; this.RaisePropertyChanged("TempFileVisible"); }
        }


        /// <summary>
        /// TranslatorFullEvent switches this: Collapsed in Normal display and Visible in every
        /// other display type.
        /// </summary>
        private Visibility newWordViewVisible = Visibility.Collapsed;
        /// <summary>
        /// 生词表可视性
        /// </summary>
        public Visibility NewWordViewVisible
        {
            get { return newWordViewVisible; }
            set { newWordViewVisible = value; this.RaisePropertyChanged("NewWordViewVisible"); }
        }

        private bool isOCRModel = false;
        public bool IsOCRModel
        {
            get { return isOCRModel; }
            set { isOCRModel = value; RaisePropertyChanged("IsOCRModel"); }
        }

        private bool isShowModelGroup;
        public bool IsShowModelGroup
        {
            get { return isShowModelGroup; }
            set { isShowModelGroup = value; RaisePropertyChanged("IsShowModelGroup"); }
        }

        private ObservableCollection<NavigationGroupModel> groupModels = new ObservableCollection<NavigationGroupModel>();
        public ObservableCollection<NavigationGroupModel> GroupModels
        {
            get { return groupModels; }
            set { groupModels = value; RaisePropertyChanged("GroupModels"); }
        }

        /// <summary>
        /// Starts as an empty placeholder. CreateModelGroups replaces it with one of the entries in
        /// GroupModels, so the selection refers to an item inside that list.
        /// </summary>
        private NavigationGroupModel curGroupModel = new NavigationGroupModel();
        public NavigationGroupModel CurGroupModel
        {
            get { return curGroupModel; }
            set { curGroupModel = value; this.RaisePropertyChanged("CurGroupModel"); }
        }

        /// <summary>
        /// CaptureStatusChangedEvent clears this while a capture is running, so the mode group
        /// cannot be changed in the middle of a capture.
        /// </summary>
        private bool isGroupModelsEnabled = true;
        public bool IsGroupModelsEnabled
        {
            get { return isGroupModelsEnabled; }
            set { isGroupModelsEnabled = value; RaisePropertyChanged("IsGroupModelsEnabled"); }
        }

        private bool isTabEnabled = true;
        /// <summary>
        /// 是否启用导航TAB界面左右切换
        /// </summary>
        public bool IsTabEnabled
        {
            get { return isTabEnabled; }
            set { isTabEnabled = value; RaisePropertyChanged("IsTabEnabled"); }
        }

        private string modeText;
        public string ModeText
        {
            get { return modeText; }
            set
            {
                modeText = value;
                RaisePropertyChanged("ModeText");
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// CreateModelGroups runs first, so GroupModels and CurGroupModel are filled before the
        /// child view models are attached. The children are not created here. They are taken from
        /// the locator's properties, so other views that use the locator see the same objects.
        /// </summary>
        protected override void InitializedAttribute()
        {
            // 需要及时产生的ViewModel在此处初始化            
            CreateModelGroups();
            //头部view
            this.HeaderViewModel = ViewModelLocator.GetInstance().HeaderViewModel;

            this.ToolBarViewModel = ViewModelLocator.GetInstance().ToolBarViewModel;

            this.VideoViewModel = ViewModelLocator.GetInstance().VideoViewModel;
            this.VisitorOptionViewModel = ViewModelLocator.GetInstance().VisitorOptionViewModel;
            this.FolderViewModel = ViewModelLocator.GetInstance().FolderViewModel;
            this.TempFileViewModel = ViewModelLocator.GetInstance().TempFileViewModel;
            this.NewWordViewModel = ViewModelLocator.GetInstance().NewWordViewModel;

            LogHelper.LogInfo("Load DeskCamUI...");
        }


        /// <summary>
        /// Each event below is subscribed with += and no matching -= appears here, so the handlers
        /// stay attached for as long as the event sources keep them. Handlers named on
        /// MainViewModelService hold the shared logic, and the ones without that prefix are local
        /// to this class.
        /// </summary>
        protected override void InitializedCommand()
        {
            LoadedCommand = new DelegateCommand<EventCommandParameter>(MainViewModelService.Loaded);
            ModelGroupChangedCommand = new DelegateCommand<EventCommandParameter>(ModelGroupChanged);
            MidPanelMouseUpCommand = new DelegateCommand<EventCommandParameter>(MidPanelMouseUp);
            SelectedChangedCommand = new DelegateCommand<EventCommandParameter>(MainViewModelService.SelectedChanged);

            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(MainViewModelService.MouseLeftButtonDown);
            //注册程序切换视频设备时的行为
            EventAggregator<VideoResolutionChangedEventArg>.Instance.Event += MainViewModelService.VideoResolutionChanged;

            //注册文件路径变化发生时的行为 127
            EventAggregator<FolderPathChangedEventArg>.Instance.Event += MainViewModelService.FolderCurrentFilePathChanged;

            EventAggregator<TempFileScanCaptureEventArg>.Instance.Event += MainViewModelService.TempFileScanCapture;
            EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Event += MainViewModelService.CuerrentDeviceChanged;

            // The device callback passes an integer state, and only state 1 starts a key capture.
            // The call is queued onto the application dispatcher with BeginInvoke, so KeyCapture
            // runs later on the UI thread whatever thread raised the callback. Other state values
            // are ignored.
            ViewModelLocator.GetInstance().VideoManagerViewModel.RegisterKeyRecept(new Action<int>((state) =>
            {
                if (state == 1)
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MainViewModelService.KeyCapture();
                    }));
                }
            }));

            EventAggregator<TempFileDeleteImageEventArg>.Instance.Event += MainViewModelService.TempFileDeleteImage;
            // This event comes from Microsoft.Win32.SystemEvents and fires when display settings
            // such as resolution or monitor layout change.
            SystemEvents.DisplaySettingsChanged += MainViewModelService.SystemEvents_DisplaySettingsChanged;
            EventAggregator<VideoKeyButtonDeviceChangeEventArgs>.Instance.Event += MainViewModelService.VideoKeyButtonChangeEvent;

            EventAggregator<IsEnableMaxProcEvetArgs>.Instance.Event += MainViewModelService.IsEnableMaxProcess;

            EventAggregator<VPFullScreenEventArg>.Instance.Event += VPFullScreenEvent;

            EventAggregator<NavigationCountChangedArg>.Instance.Event += NavigationCountChanged;
            EventAggregator<DeviceInitSucessEventArg>.Instance.Event += MainViewModelService.DeviceInitSucess;

            EventAggregator<IsDoubleCameraEventArgs>.Instance.Event += MainViewModelService.IsDoubleCamera;

            EventAggregator<TranslatorFullEventArg>.Instance.Event += TranslatorFullEvent;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Event += CaptureStatusChangedEvent;
        }


        /// <summary>
        /// The current package is a Dictionary&lt;string, string&gt;, so its indexer throws
        /// KeyNotFoundException if a NameKey or one of the fixed keys is missing from the package.
        /// Group names are refreshed last, through UpdateGroupModelTxt.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            Dictionary<string, string> dictionary = LanguageHelper.CurrentPackage;
            foreach (var item in NavigationViewModels)
            {
                // Each navigation item carries its own NameKey, so a language switch only needs to
                // look the titles up again.
                item.Title = dictionary[item.NameKey];
            }
            ImageProcess = dictionary["Key_MainView_ProcessImage"];
            ModeText = dictionary["Key_ModelGroup_ModeText"];
            UpdateGroupModelTxt();
        }

        /// <summary>
        /// IsBegin true disables the group selector and false enables it again. For example, a
        /// capture start followed by its end gives false and then true.
        /// </summary>
        private void CaptureStatusChangedEvent(object sender, CaptureStatusChangedEventArg e)
        {
            IsGroupModelsEnabled = !e.IsBegin;
        }

        /// <summary>
        /// The view's selection event arrives wrapped in EventCommandParameter. Its EventArgs are
        /// read as SelectionChangedEventArgs.
        /// </summary>
        private void ModelGroupChanged(EventCommandParameter obj)
        {
            var arg = obj.EventArgs as SelectionChangedEventArgs;
            // Acts only when the selection moves from one group to another, meaning both the added
            // and the removed lists are non-empty. A first selection with nothing removed is
            // ignored, so SetGroupType is not called for it.
            if (arg.AddedItems != null && arg.AddedItems.Count > 0 && arg.RemovedItems != null && arg.RemovedItems.Count > 0)
            {
                VideoManagerViewModel videoManager = ViewModelLocator.GetInstance().VideoManagerViewModel;
                // Only the first removed item is checked. A ComboBox-style selector removes
                // exactly one item per change.
                NavigationGroupModel removeItem = arg.RemovedItems[0] as NavigationGroupModel;
                if (removeItem.GroupType == NavigationGroupType.EducationModel)
                {
                    // Leaving Education while the Visualizer tab is showing puts the device list
                    // back to Normal and returns the visualizer to its normal state. This uses the
                    // shared VideoManagerViewModel and the toolbar's parameters. For example,
                    // switching Education to Office on the Visualizer tab does this; on any other
                    // tab the block is skipped.
                    if (SelectedNavigation.Navigation == NavigationEnum.Visualizer)
                    {
                        DeviceOpManager.DeviceListModel = DeviceListModelEnum.Normal;
                        VisualizerViewModel.IntoNormal(videoManager, this.ToolBarViewModel.ToolBarParameter);
                    }
                }
                else if (removeItem.GroupType == NavigationGroupType.OfficeModel)
                {
                    // Leaving Office while the Visitor tab is showing turns the A5 crop off by
                    // calling SetA5CropType with false and this view model.
                    if (SelectedNavigation.Navigation == NavigationEnum.Visitor)
                    {
                        videoManager.SetA5CropType(false, this);
                    }
                }
                // Called after the cleanup for the old group, whichever group was removed.
                MainViewModelService.SetGroupType();
            }
        }

        /// <summary>
        /// Builds the group list in a fixed order: Office at index 0, Education at 1, and BookScan
        /// at 2 with ItemIsEnable set to false. Each DisplayKey is stored so the display name can
        /// be looked up again when the language changes.
        /// </summary>
        private void CreateModelGroups()
        {
            #region 创建办公，教育模式组

            GroupModels.Add(new NavigationGroupModel
            {
                DisplayKey = "Key_ModelGroup_Office",
                GroupType = NavigationGroupType.OfficeModel,
                DisplayName = LanguageHelper.CurrentPackage["Key_ModelGroup_Office"]
            });
            GroupModels.Add(new NavigationGroupModel
            {
                DisplayKey = "Key_ModelGroup_Education",
                GroupType = NavigationGroupType.EducationModel,
                DisplayName = LanguageHelper.CurrentPackage["Key_ModelGroup_Education"]
            });
            GroupModels.Add(new NavigationGroupModel
            {
                DisplayKey = "Key_ModelGroup_BookScan",
                GroupType = NavigationGroupType.BookScan,
                DisplayName = LanguageHelper.CurrentPackage["Key_ModelGroup_BookScan"],
                ItemIsEnable = false
            });
            // The last saved group index decides the starting group.
            int index = LastSettingHelper.ReadValue<int>("Key_GroupTypeIndex");
            // Only 0 and 1 are accepted. Anything else, including 2 (the disabled BookScan entry)
            // and negative numbers, falls back to 0. For example, a stored 1 selects Education,
            // while a stored 5 or -1 selects Office.
            if (index < 0 || index >= 2)
            {
                index = 0;
            }

            CurGroupModel = GroupModels[index];
            #endregion
        }

        /// <summary>
        /// Works through each group's DisplayKey, so group names follow the current language
        /// package without the list being rebuilt. A missing key throws KeyNotFoundException, as in
        /// RegisterLanguageHandle.
        /// </summary>
        private void UpdateGroupModelTxt()
        {
            foreach (var item in GroupModels)
            {
                item.DisplayName = LanguageHelper.CurrentPackage[item.DisplayKey];
            }
        }

        /// <summary>
        /// A null argument is ignored. Otherwise the DisplayType setter also updates the toolbar's
        /// visibility flag.
        /// </summary>
        private void VPFullScreenEvent(object sender, VPFullScreenEventArg e)
        {
            if (e != null)
            {
                DisplayType = e.SoltarixDisplayType;
            }
        }

        /// <summary>
        /// Sets the same DisplayType as VPFullScreenEvent and also shows the new-word panel in any
        /// display type other than Normal.
        /// </summary>
        private void TranslatorFullEvent(object sender, TranslatorFullEventArg e)
        {
            if (e != null)
            {
                DisplayType = e.DisplayType;
                if (DisplayType == SoltarixDisplayType.Normal)
                {
                    NewWordViewVisible = Visibility.Collapsed;
                }
                else
                {
                    NewWordViewVisible = Visibility.Visible;
                }
            }
        }
        //导航个数发生变化
        private void NavigationCountChanged(object arg1, NavigationCountChangedArg arg2)
        {
            if (arg2 != null)
            {
                // Passes this view model, the change type and each navigation enum to the service
                // one at a time, so a change of several navigations is applied item by item.
                foreach (var item in arg2.NavagationEnums)
                {
                    MainViewModelService.NavigationCountChanged(this, arg2.Type, item);
                }
                // The video parameters are recalculated once, after every navigation change in the
                // event has been applied, not once per item.
                MainViewModelService.CalVideoParameter();
                if (NavigationViewModels != null)
                {
                    // FirstOrDefault gives null when the collection is empty, so
                    // SelectedNavigation can end up null after every navigation has been removed.
                    SelectedNavigation = NavigationViewModels.FirstOrDefault();
                }
            }
        }

        #endregion

        private void MidPanelMouseUp(EventCommandParameter parameter)
        {
        }

    }
}
