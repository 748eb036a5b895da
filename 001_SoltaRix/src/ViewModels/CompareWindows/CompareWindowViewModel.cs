/*
 * Holds the bindable state of the image comparison window: the texts for its layout, save, rotate,
 * zoom, open, navigation, view-mode and lock controls, the collection of per-image viewer view
 * models, lock and view-mode visibilities, and the grid's row and column counts. Every property
 * setter stores the value and raises a change notification under the property's name with no
 * equality check, so assigning the same value notifies again. InitializedCommand binds each
 * command to a static CompareWindowService method. RegisterLanguageHandle replaces the English
 * defaults with strings from the current language package, then asks the service to update the
 * pictures already loaded.
 */
using SoltaRix.ViewModels.Services.CompareWindows;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace SoltaRix.ViewModels.CompareWindows
{
    /// <summary>
    /// 比较窗口viewmodel
    /// </summary>
    public class CompareWindowViewModel : BaseViewModel
    {

        #region 属性定义

        /// <summary>
        /// Starts empty, and nothing in this class writes it except its own setter.
        /// </summary>
        private string saveDirectory = "";

        /// <summary>
        /// 保存路径
        /// </summary>
        public string SaveDirectory
        {
            get { return saveDirectory; }
            set
            {
                // Stored as given, with no check that the text names an existing folder or is
                // non-empty.
                saveDirectory = value;
                RaisePropertyChanged("SaveDirectory");
            }
        }

        /// <summary>
        /// The English defaults on these label fields show only until RegisterLanguageHandle
        /// overwrites each one from the language package.
        /// </summary>
        private string oneScreenText = "One Image";

        /// <summary>
        /// 1画面文本
        /// </summary>
        public string OneScreenText
        {
            get { return oneScreenText; }
            set
            {
                oneScreenText = value;
                RaisePropertyChanged("OneScreenText");
            }
        }

        private string twoScreenText = "Two Images";

        /// <summary>
        /// 2画面文本
        /// </summary>
        public string TwoScreenText
        {
            get { return twoScreenText; }
            set
            {
                twoScreenText = value;
                RaisePropertyChanged("TwoScreenText");
            }
        }

        private string threeScreenText = "Three Images";

        /// <summary>
        /// 三画面文本
        /// </summary>
        public string ThreeScreenText
        {
            get { return threeScreenText; }
            set
            {
                threeScreenText = value;
                RaisePropertyChanged("ThreeScreenText");
            }
        }

        private string fourScreenText = "Four Images";

        /// <summary>
        /// 四画面文本
        /// </summary>
        public string FourScreenText
        {
            get { return fourScreenText; }
            set
            {
                fourScreenText = value;
                RaisePropertyChanged("FourScreenText");
            }
        }

        private string sixScreenText = "Six Images";

        /// <summary>
        /// 六画面文本
        /// </summary>
        public string SixScreenText
        {
            get { return sixScreenText; }
            set
            {
                sixScreenText = value;
                RaisePropertyChanged("SixScreenText");
            }
        }

        private string saveText = "Save";

        /// <summary>
        /// 保存文本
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

        private string turnRightText = "Rotate Right 90 Degree";

        /// <summary>
        /// 向右旋转文本
        /// </summary>
        public string TurnRightText
        {
            get { return turnRightText; }
            set
            {
                turnRightText = value;
                RaisePropertyChanged("TurnRightText");
            }
        }

        private string turnLeftText = "Rotate Left 90 Degree";

        /// <summary>
        /// 向左旋转文本
        /// </summary>
        public string TurnLeftText
        {
            get { return turnLeftText; }
            set
            {
                turnLeftText = value;
                RaisePropertyChanged("TurnLeftText");
            }
        }

        /// <summary>
        /// ZoomOutText defaults to "Zoom +" and ZoomInText to "Zoom -". RegisterLanguageHandle
        /// later fills them from ZOOMOUTKEY and ZOOMINKEY, so the label a user sees depends on
        /// those package entries, not on the property name.
        /// </summary>
        private string zoomOutText = "Zoom +";

        /// <summary>
        /// 缩小文本
        /// </summary>
        public string ZoomOutText
        {
            get { return zoomOutText; }
            set
            {
                zoomOutText = value;
                RaisePropertyChanged("ZoomOutText");
            }
        }

        private string zoomInText = "Zoom -";

        /// <summary>
        /// 放大文本
        /// </summary>
        public string ZoomInText
        {
            get { return zoomInText; }
            set
            {
                zoomInText = value;
                RaisePropertyChanged("ZoomInText");
            }
        }

        /// <summary>
        /// Backs the AddFileText property, and the notification is raised under AddFileText, so
        /// bindings must use that name rather than anything based on the field's name.
        /// </summary>
        private string openFileText = "Open";

        /// <summary>
        /// 打开文件文本
        /// </summary>
        public string AddFileText
        {
            get { return openFileText; }
            set
            {
                openFileText = value;
                RaisePropertyChanged("AddFileText");
            }
        }

        /// <summary>
        /// Unlike the other labels, this field and nextText have no initializer, so both stay null
        /// until RegisterLanguageHandle assigns them.
        /// </summary>
        private string previousText;

        /// <summary>
        /// 上一文件文本
        /// </summary>
        public string PreviousText
        {
            get { return previousText; }
            set
            {
                previousText = value;
                RaisePropertyChanged("PreviousText");
            }
        }

        private string nextText;

        /// <summary>
        /// 下一文件文本
        /// </summary>
        public string NextText
        {
            get { return nextText; }
            set
            {
                nextText = value;
                RaisePropertyChanged("NextText");
            }
        }

        private string fitScreenText = "Fit Screen";

        /// <summary>
        /// 适应屏幕文本
        /// </summary>
        public string FitScreenText
        {
            get { return fitScreenText; }
            set
            {
                fitScreenText = value;
                RaisePropertyChanged("FitScreenText");
            }
        }

        private string originDisplayText = "1:1 Display";

        /// <summary>
        /// 原始状态文本
        /// </summary>
        public string OriginDisplayText
        {
            get { return originDisplayText; }
            set
            {
                originDisplayText = value;
                RaisePropertyChanged("OriginDisplayText");
            }
        }

        private string linkageText = "Lock";

        /// <summary>
        /// 锁定文本
        /// </summary>
        public string LinkageText
        {
            get { return linkageText; }
            set
            {
                linkageText = value;
                RaisePropertyChanged("LinkageText");
            }
        }

        private string unlockText = "Unlock";

        /// <summary>
        /// 解锁文本
        /// </summary>
        public string UnlockText
        {
            get { return unlockText; }
            set
            {
                unlockText = value;
                RaisePropertyChanged("UnlockText");
            }
        }

        /// <summary>
        /// Starts as an empty collection. The setter swaps in a whole new instance and notifies, so
        /// bound views pick up the replacement, while items added to or removed from one instance
        /// are reported by the collection itself.
        /// </summary>
        private ObservableCollection<PictureViewerViewModel> pictureCollection = new ObservableCollection<PictureViewerViewModel>();

        /// <summary>
        /// 图像集合
        /// </summary>
        public ObservableCollection<PictureViewerViewModel> PictureCollection
        {
            get { return pictureCollection; }
            set
            {
                pictureCollection = value;
                RaisePropertyChanged("PictureCollection");
            }
        }

        /// <summary>
        /// Starts false and is changed only through its setter.
        /// </summary>
        private bool isLock;

        /// <summary>
        /// 是否锁定
        /// </summary>
        public bool IsLock
        {
            get { return isLock; }
            set
            {
                isLock = value;
                RaisePropertyChanged("IsLock");
            }
        }

        /// <summary>
        /// Starts Collapsed, while isLockVisibility has no initializer and so starts at
        /// Visibility.Visible, the enum's zero value, so at first the lock control shows and the
        /// unlock control is hidden.
        /// </summary>
        private Visibility unLockVisibility = Visibility.Collapsed;

        /// <summary>
        /// 解锁可见性
        /// </summary>
        public Visibility UnLockVisibility
        {
            get { return unLockVisibility; }
            set
            {
                unLockVisibility = value;
                RaisePropertyChanged("UnLockVisibility");
            }
        }

        private Visibility isLockVisibility;

        /// <summary>
        /// 可见性
        /// </summary>
        public Visibility IsLockVisibility
        {
            get { return isLockVisibility; }
            set
            {
                isLockVisibility = value;
                RaisePropertyChanged("IsLockVisibility");
            }
        }


        /// <summary>
        /// Both counts start at 0 and change only through their setters, which notify bound views
        /// of the new value.
        /// </summary>
        private int rowCount;
        /// <summary>
        /// 行数
        /// </summary>
        public int RowCount
        {
            get { return rowCount; }
            set
            {
                rowCount = value;
                RaisePropertyChanged("RowCount");
            }
        }

        private int columnCount;

        /// <summary>
        /// 列数
        /// </summary>
        public int ColumnCount
        {
            get { return columnCount; }
            set
            {
                columnCount = value;
                RaisePropertyChanged("ColumnCount");
            }
        }

        /// <summary>
        /// Starts Visible while the optimal visibility starts Collapsed, so the original-size and
        /// fit choices begin with opposite visibilities.
        /// </summary>
        private Visibility mainWindoworiginalVisibility = Visibility.Visible;

        /// <summary>
        /// 导航原始状态显示
        /// </summary>
        public Visibility MainWindowOriginalVisibility
        {
            get { return mainWindoworiginalVisibility; }
            set
            {
                mainWindoworiginalVisibility = value;
                RaisePropertyChanged("MainWindowOriginalVisibility");
            }
        }

        private Visibility MainWindowoptimalVisibility = Visibility.Collapsed;

        /// <summary>
        /// 与适应窗口互斥
        /// </summary>
        public Visibility MainWindowOptimalVisibility
        {
            get { return MainWindowoptimalVisibility; }
            set
            {
                MainWindowoptimalVisibility = value;
                RaisePropertyChanged("MainWindowOptimalVisibility");
            }
        }


        #endregion 

        #region 命令定义

        /// <summary>
        /// 窗口关闭成功命令
        /// </summary>
        public System.Windows.Input.ICommand ClosedCommand { get; set; }

        /// <summary>
        /// 窗口准备关闭命令
        /// </summary>
        public System.Windows.Input.ICommand WinCloseCommand { get; set; }

        /// <summary>
        /// 切换显示界面命令
        /// </summary>
        public System.Windows.Input.ICommand SwitchScreenCommand { get; set; }

        /// <summary>
        /// 切换是否同步状态命令
        /// </summary>
        public System.Windows.Input.ICommand LockCommand { get; set; }

        /// <summary>
        /// 在缩略图列上鼠标按下命令
        /// </summary>
        public System.Windows.Input.ICommand MouseLeftButtonDownCommand { get; set; }

        /// <summary>
        /// 在大图上进行旋转
        /// </summary>
        public System.Windows.Input.ICommand MainWindowRotateCommand { get; set; }

        /// <summary>
        /// 对选中的大图窗口进行放大或缩
        /// </summary>
        public System.Windows.Input.ICommand MainWindowZoomCommand { get; set; }

        /// <summary>
        /// 选择原始状态或适应窗口
        /// </summary>
        public System.Windows.Input.ICommand MainWindowSwitchViewModeCommand { get; set; }

        /// <summary>
        /// 保存图像
        /// </summary>
        public System.Windows.Input.ICommand SaveCommand { get; set; }

        #endregion


        /// <summary>
        /// Empty, because every starting value comes from the field initializers above.
        /// </summary>
        protected override void InitializedAttribute()
        {
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            //窗口关闭成功
            this.ClosedCommand = new DelegateCommand<EventCommandParameter>(CompareWindowService.WinClosed);
            //窗口正在活动锁定
            this.LockCommand = new DelegateCommand<EventCommandParameter>(CompareWindowService.Lock);

            // No can-execute function is passed to any of these commands. Each one hands its
            // EventCommandParameter unchanged to the static CompareWindowService method, so the
            // service, not this view model, interprets the event.
            this.WinCloseCommand = new DelegateCommand<EventCommandParameter>(CompareWindowService.WinClosing);
            this.SwitchScreenCommand = new DelegateCommand<EventCommandParameter>(CompareWindowService.SwitchScreen);
            this.MainWindowRotateCommand = new DelegateCommand<EventCommandParameter>(CompareWindowService.MainRotate);
            this.MainWindowZoomCommand = new DelegateCommand<EventCommandParameter>(CompareWindowService.MainZoom);
            this.MainWindowSwitchViewModeCommand = new DelegateCommand<EventCommandParameter>(CompareWindowService.SwitchViewMode);

            this.SaveCommand = new DelegateCommand<EventCommandParameter>(CompareWindowService.Save);
            this.MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(CompareWindowService.MouseLeftButtonDown);
        }

        /// <summary>
        /// *****************注册语言触发事件区常量***********
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Each label is looked up by key in LanguageHelper.CurrentPackage and assigned through
            // its setter, so every bound label is notified when the language is registered again.
            this.OneScreenText = LanguageHelper.CurrentPackage["SCREENONEKEY"];
            this.TwoScreenText = LanguageHelper.CurrentPackage["SCREENTWOKEY"];
            this.ThreeScreenText = LanguageHelper.CurrentPackage["SCREENTHREEKEY"];
            this.FourScreenText = LanguageHelper.CurrentPackage["SCREENFOURKEY"];
            this.SixScreenText = LanguageHelper.CurrentPackage["SCREENSIXKEY"];

            // The window title lives on the base view model and is refreshed here together with
            // the other strings.
            base.Title = LanguageHelper.CurrentPackage["Key_File_Compare"];
            this.SaveText = LanguageHelper.CurrentPackage["SAVEKEY"];
            this.TurnRightText = LanguageHelper.CurrentPackage["RIGHTROTATEKEY"];
            this.TurnLeftText = LanguageHelper.CurrentPackage["LEFTROTATEKEY"];
            this.ZoomOutText = LanguageHelper.CurrentPackage["ZOOMOUTKEY"];
            this.ZoomInText = LanguageHelper.CurrentPackage["ZOOMINKEY"];
            this.AddFileText = LanguageHelper.CurrentPackage["INSERTKEY"];
            this.FitScreenText = LanguageHelper.CurrentPackage["OPTIMALKEY"];
            this.OriginDisplayText = LanguageHelper.CurrentPackage["ORIGINALKEY"];
            this.LinkageText = LanguageHelper.CurrentPackage["Key_CompareWindow_Linkage"];
            this.UnlockText = LanguageHelper.CurrentPackage["Key_CompareWindow_NoLinkage"];
            this.PreviousText = LanguageHelper.CurrentPackage["Key_CompareWindows_Previous"];//菜单文本修改
            this.NextText = LanguageHelper.CurrentPackage["Key_CompareWindows_Next"];//菜单文本修改

            // The null check covers PictureCollection having been set to null through its public
            // setter. The Count check skips the service call when no images are loaded, for
            // instance while the collection is still the empty one from the field initializer.
            if (this.PictureCollection != null && this.PictureCollection.Count > 0)
            {
                // Passes the whole collection so loaded pictures are brought to the same language
                // as the window labels.
                Services.CompareWindows.CompareWindowService.UpdateLanguage(this.PictureCollection);
            }
        }

        private Func<object, bool> MainWindowEnableFunction;
    }
}
