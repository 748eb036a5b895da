/*
 * Backs a visualizer window's custom title bar. It exposes bindable text, logo, colour, sizing and
 * visibility properties, and twelve commands that InitializedCommand wires to private handlers.
 * The size handlers resolve ITitleBarSvc from IocContainer on each call and pass it the Window
 * carried in the command parameter. They then swap which of the maximise and restore buttons is
 * visible and update the static IsNormalSize, which every instance shares. A tab change maps
 * NVIndex onto mode flags of the main view model and publishes a VPNavigationSelectedChangedArg.
 * Video recording notifications show or hide an overlay that disables the bar's controls.
 */
namespace SoltaRix.ViewModels.Visualizer {
    using SoltaRix.EventHandlers;
    using SoltaRix.EventHandlers.NavigationBar;
    using SoltaRix.EventHandlers.VisualizerPanel;
    using SoltaRix.Models;
    using SoltaRix.Services.VisualizerNavigation;
    using SoltaRix.ViewModels.Services;
    using SoltaRix.ViewModels.Services.Visualizer;
    using SoltaRix.Views.Visualizer;
    using LanleVel.MVVM.Framework;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Carries no state beyond its bindable fields; sizes come from CtrSizeSvc through InitCtrSize,
    /// and window operations go to ITitleBarSvc.
    /// </summary>
    public class TitleBarViewModel
        : BaseViewModel
        , ISizeOptionModel {
        #region Property

        private ImageSource subLogoImage;
        /// <summary>
        /// 副LOGO画像 / Sub logo image
        /// </summary>
        public ImageSource SubLogoImage {
            get {
                return this.subLogoImage;
            }

            // Like every setter in this class, it raises PropertyChanged on each assignment, even
            // when the new value equals the old one, so bindings refresh every time.
            set {
                this.subLogoImage = value;
                this.RaisePropertyChanged("SubLogoImage");
            }
        }

        private Boolean subLogoVisible;
        /// <summary>
        /// 副LOGO画像の可視性 / Sub logo image visibility
        /// </summary>
        public Boolean SubLogoVisible {
            get {
                return this.subLogoVisible;
            }

            set {
                this.subLogoVisible = value;
                this.RaisePropertyChanged("SubLogoVisible");
            }
        }

        //是否是正常窗口大小
        internal static Boolean IsNormalSize { get; set; }

        private String visualizerText;
        /// <summary>
        /// 通常 / Normal
        /// </summary>
        public String VisualizerText {
            get {
                return this.visualizerText;
            }

            set {
                this.visualizerText = value;
                this.RaisePropertyChanged("VisualizerText");
            }
        }

        private String splitScreenText;
        /// <summary>
        /// 比較 / Compare
        /// </summary>
        public String SplitScreenText {
            get {
                return this.splitScreenText;
            }

            set {
                this.splitScreenText = value;
                this.RaisePropertyChanged("SplitScreenText");
            }
        }

        private String whiteBorderText;
        /// <summary>
        /// 付箋 / White border
        /// </summary>
        public String WhiteBorderText {
            get {
                return this.whiteBorderText;
            }

            set {
                this.whiteBorderText = value;
                this.RaisePropertyChanged("WhiteBorderText");
            }
        }

        private String visualCamText;
        /// <summary>
        /// インテリジェント ビジュアライザ / Visual Cam
        /// </summary>
        public String VisualCamText {
            get {
                return this.visualCamText;
            }

            set {
                this.visualCamText = value;
                this.RaisePropertyChanged("VisualCamText");
            }
        }

        /// <summary>
        /// Both size buttons start collapsed; FollowWindowState shows one of them after the main
        /// window's state from then on.
        /// </summary>
        private Visibility maxSizeButtonVisibility = Visibility.Collapsed;
        private Visibility normalSizeButtonVisibility = Visibility.Collapsed;
        /// <summary>
        /// 正常模式下显示GRID
        /// </summary>
        public Visibility MaxSizeButtonVisibility {
            get { return this.maxSizeButtonVisibility; }
            set { this.maxSizeButtonVisibility = value; RaisePropertyChanged("MaxSizeButtonVisibility"); }
        }
        /// <summary>
        /// 正常模式下显示GRID
        /// </summary>
        public Visibility NormalSizeButtonVisibility {
            get { return this.normalSizeButtonVisibility; }
            set { this.normalSizeButtonVisibility = value; RaisePropertyChanged("NormalSizeButtonVisibility"); }
        }

        /// <summary>
        /// Tab索引
        /// </summary>
        private Int32 nVIndex = 0;
        /// <summary>
        /// Tab索引
        /// </summary>
        public Int32 NVIndex {
            // Bound to the selected tab. SelectedChanged and FullScreen read it: 0 is Visualizer,
            // 1 is SplitScreen and 2 is Whiteboard. Any other value still publishes the navigation
            // event, but with no NavigationEnum or mode flags set.
            get { return this.nVIndex; }
            set { this.nVIndex = value; RaisePropertyChanged("NVIndex"); }
        }

        /// <summary>
        /// Left at its default, Visibility.Visible, until the pointer first leaves the bar;
        /// MouseEnter and MouseLeave toggle it after that.
        /// </summary>
        private Visibility mainGirdVisible;
        /// <summary>
        /// 显示主菜单
        /// </summary>
        public Visibility MainGirdVisible {
            get { return this.mainGirdVisible; }
            set { this.mainGirdVisible = value; RaisePropertyChanged("MainGirdVisible"); }
        }

        private Visibility fullScreenVisible;

        public Visibility FullScreenVisible {
            get { return this.fullScreenVisible; }
            set { this.fullScreenVisible = value; RaisePropertyChanged("FullScreenVisible"); }
        }

        /// <summary>
        /// Made visible while a video recording or conversion is running (see
        /// VideoRecordStatusChangedEvent), so the bar's elements are covered for that time.
        /// </summary>
        private Visibility disableGridVisible = Visibility.Collapsed;
        /// <summary>
        /// 禁用标题栏元素
        /// </summary>
        public Visibility DisableGridVisible {
            get { return this.disableGridVisible; }
            set { this.disableGridVisible = value; RaisePropertyChanged("DisableGridVisible"); }
        }

        /// <summary>
        /// Holds 32 until InitCtrSize replaces it with CtrSizeSvc.TitleBarHeight; the title font
        /// size below starts at 18 the same way.
        /// </summary>
        private double barHeight = 32;
        /// <summary>
        /// 窗体高度
        /// </summary>
        public double BarHeight {
            get { return this.barHeight; }
            set { this.barHeight = value; RaisePropertyChanged("BarHeight"); }
        }

        private double titleFontSize = 18;
        public double TitleFontSize {
            get { return this.titleFontSize; }
            set { this.titleFontSize = value; RaisePropertyChanged("TitleFontSize"); }
        }

        /// <summary>
        /// 标题栏背景色
        /// </summary>
        private SolidColorBrush tileBackGround = Brushes.Black;
        /// <summary>
        /// 标题栏背景色
        /// </summary>
        public SolidColorBrush TitleBackGround {
            get { return this.tileBackGround; }
            set { this.tileBackGround = value; RaisePropertyChanged("TitleBackGround"); }
        }
        /// <summary>
        /// 最小恢复按钮禁用
        /// </summary>
        private Boolean minSizeDisabled;
        /// <summary>
        /// 最小恢复按钮禁用
        /// </summary>
        public Boolean MinSizeDisabled {
            // SelectedChanged resets this flag to false on every tab switch, as it does for
            // MaxSizeDisabled and NormalSizeDisabled.
            get { return this.minSizeDisabled; }
            set { this.minSizeDisabled = value; RaisePropertyChanged("MinSizeDisabled"); }
        }
        /// <summary>
        /// 最大化按钮禁用
        /// </summary>
        private Boolean maxSizeDisabled;
        /// <summary>
        /// 最大化按钮禁用
        /// </summary>
        public Boolean MaxSizeDisabled {
            get { return this.maxSizeDisabled; }
            set { this.maxSizeDisabled = value; RaisePropertyChanged("MaxSizeDisabled"); }
        }
        /// <summary>
        /// 正常大小按钮禁用
        /// </summary>
        private Boolean normalSizeDisabled;
        /// <summary>
        /// 正常大小按钮禁用
        /// </summary>
        public Boolean NormalSizeDisabled {
            get { return this.normalSizeDisabled; }
            set { this.normalSizeDisabled = value; RaisePropertyChanged("NormalSizeDisabled"); }
        }
        #endregion

        #region Command
        /// <summary>
        ///关闭窗口
        /// </summary>
        public ICommand CloseCommand {
            get;
            set;
        }
        /// <summary>
        /// 切换窗口
        /// </summary>
        public ICommand SelectedChangedCommand {
            get;
            set;
        }

        /// <summary>
        ///最小化窗口
        /// </summary>
        public ICommand MinSizeCommand {
            get;
            set;
        }
        /// <summary>
        /// 全屏显示
        /// </summary>
        public ICommand FullScreenCommand {
            get;
            set;
        }
        /// <summary>
        /// 设置窗口
        /// </summary>
        public ICommand SettingCommand {
            get;
            set;
        }
        /// <summary>
        /// 最大化窗口
        /// </summary>
        public ICommand MaxSizeCommand {
            get;
            set;
        }
        /// <summary>
        /// 恢复正常大小
        /// </summary>
        public ICommand NormalCommand {
            get;
            set;
        }
        /// <summary>
        /// 鼠标进入
        /// </summary>
        public ICommand MouseEnterCommand {
            get;
            set;
        }
        /// <summary>
        /// 鼠标离开
        /// </summary>
        public ICommand MouseLeaveCommand {
            get;
            set;
        }
        /// <summary>
        /// 鼠标左击
        /// </summary>
        public ICommand MouseLeftButtonDownCommand {
            get;
            set;
        }
        /// <summary>
        /// 左键抬起
        /// </summary>
        public ICommand MouseLeftButtonUpCommand {
            get;
            set;
        }

        /// <summary>
        /// 计算双击放大或还原窗口事件
        /// </summary>
        public ICommand MouseDoubleClickCommand {
            get;
            set;
        }
        #endregion

        #region Method

        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute() {
            // The resource indexer gives null for a missing key, and "as" gives null for a
            // non-brush value, so either case falls back to black.
            SolidColorBrush winBarBackBrush = Application.Current.Resources["WinBarBackBrush"] as SolidColorBrush;
            if (null == winBarBackBrush) {
                this.TitleBackGround = Brushes.Black;
            } else {
                this.TitleBackGround = winBarBackBrush;
            }

            if (null != App.SoftwareModel.SubLogoIcon && !string.IsNullOrEmpty(App.SoftwareModel.SubLogoIcon)) {
                this.SubLogoVisible = true;
                this.SubLogoImage = new BitmapImage(new Uri(string.Format("pack://application:,,,{0}", App.SoftwareModel.SubLogoIcon), UriKind.RelativeOrAbsolute));
            } else {
                // With no icon configured, the image is left unset and only the visibility flag is
                // cleared.
                this.SubLogoVisible = false;
            }
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand() {
            // Each command receives an EventCommandParameter. Its Parameter is cast to Window
            // where a handler needs one, and the cast gives null if it holds anything else.
            this.CloseCommand = new DelegateCommand<EventCommandParameter>(this.CloseWindow);
            this.MinSizeCommand = new DelegateCommand<EventCommandParameter>(this.MinWin);
            this.FullScreenCommand = new DelegateCommand<EventCommandParameter>(FullScreen);
            this.SelectedChangedCommand = new DelegateCommand<EventCommandParameter>(SelectedChanged);
            this.SettingCommand = new DelegateCommand<EventCommandParameter>(Setting);
            this.MaxSizeCommand = new DelegateCommand<EventCommandParameter>(MaxSize);
            this.NormalCommand = new DelegateCommand<EventCommandParameter>(Normal);
            this.MouseEnterCommand = new DelegateCommand<EventCommandParameter>(MouseEnter);
            this.MouseLeaveCommand = new DelegateCommand<EventCommandParameter>(MouseLeave);
            this.MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(MouseLeftButtonDown);
            this.MouseLeftButtonUpCommand = new DelegateCommand<EventCommandParameter>(MouseLeftButtonUp);
            this.MouseDoubleClickCommand = new DelegateCommand<EventCommandParameter>(MouseDoubleClick);

            // This subscription is what drives DisableGridVisible; without it the overlay would
            // never appear during recording.
            EventAggregator<VideoRecordStatusChangedEventArg>.Instance.Event += this.VideoRecordStatusChangedEvent;
        }

        /// <summary>
        /// 更新多语言
        /// </summary>
        protected override void RegisterLanguageHandle() {
            //标题为预览
            this.VisualizerText = LanguageHelper.CurrentPackage["Key_VisulizerText"];
            // The values are read again each time this handler runs, so a language switch relabels
            // the tabs.
            this.WhiteBorderText = LanguageHelper.CurrentPackage["Key_WhiteBorderText"];
            this.SplitScreenText = LanguageHelper.CurrentPackage["Key_SplitScreenText"];
            // The name is lower-cased before the Contains check, so the match ignores case.
            // Software whose name contains the marker gets a localized caption; any other build
            // shows its own name, which is not translated.
            if (App.SoftwareModel.Soft_Name.ToLower().Contains("deli")) {
                this.VisualCamText = LanguageHelper.CurrentPackage["Key_DeliVisualCamText"];
            } else {
                this.VisualCamText = App.SoftwareModel.Soft_Name;
            }
        }

        /// <summary>
        /// 更新控件尺寸
        /// </summary>
        public void InitCtrSize() {
            // Copies the current size values from CtrSizeSvc; a call is needed whenever those
            // values change, because nothing here observes them.
            this.BarHeight = CtrSizeSvc.TitleBarHeight;
            this.TitleFontSize = CtrSizeSvc.TitleFontSize;
        }

        #region 事件

        /// <summary>
        /// 视频录制,视频转换状态变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VideoRecordStatusChangedEvent(object sender, VideoRecordStatusChangedEventArg e) {
            // IsBegin true means an operation has started, so the overlay goes up; any end
            // notification takes it down, whichever operation sent it.
            if (e.IsBegin) {
                this.DisableGridVisible = Visibility.Visible;
            } else {
                this.DisableGridVisible = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 双击标题栏放大或还原窗口
        /// </summary>
        /// <param name="parameter"></param>
        private void MouseDoubleClick(EventCommandParameter parameter) {
            // The toggle is chosen by Application.Current.MainWindow's state, not by the passed
            // win. A Minimized main window matches neither branch, so nothing happens.
            Window win = parameter.Parameter as Window;
            ITitleBarSvc titleBarSvc = IocContainer.Resolve<ITitleBarSvc>();
            // Normal maximises and shows the restore button; Maximized restores and shows the
            // maximise button. The button and flag updates match those in MaxSize and Normal
            // below.
            if (Application.Current.MainWindow.WindowState == WindowState.Normal) {
                titleBarSvc.MaxSize(win);
                NormalSizeButtonVisibility = Visibility.Visible;
                MaxSizeButtonVisibility = Visibility.Collapsed;
                IsNormalSize = false;
            } else if (Application.Current.MainWindow.WindowState == WindowState.Maximized) {
                titleBarSvc.Normal(win);
                NormalSizeButtonVisibility = Visibility.Collapsed;
                MaxSizeButtonVisibility = Visibility.Visible;
                IsNormalSize = true;
            }
        }

        /// <summary>
        /// 处理鼠标抬起事件
        /// </summary>
        /// <param name="parameter"></param>
        private void MouseLeftButtonUp(EventCommandParameter parameter) {
            // Finishes the press/release pair begun in MouseLeftButtonDown; the service tracks
            // whatever drag state sits between the two calls.
            IocContainer.Resolve<ITitleBarSvc>().MouseLeftButtonUp();
        }

        /// <summary>
        /// 处理鼠标按下事件
        /// </summary>
        /// <param name="parameter"></param>
        private void MouseLeftButtonDown(EventCommandParameter parameter) {
            // Hands the window to the service on press, so the title bar can act as the drag
            // handle.
            Window win = parameter.Parameter as Window;
            IocContainer.Resolve<ITitleBarSvc>().MouseLeftButtonDown(win);
        }

        /// <summary>
        /// 处理鼠标离开事件
        /// </summary>
        /// <param name="parameter"></param>
        private void MouseLeave(EventCommandParameter parameter) {
            // Hides the main menu grid as soon as the pointer leaves the bar, so the grid shows
            // only while the pointer hovers over it.
            MainGirdVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// 处理鼠标进入事件
        /// </summary>
        /// <param name="parameter"></param>
        private void MouseEnter(EventCommandParameter parameter) {
            MainGirdVisible = Visibility.Visible;
        }

        /// <summary>
        /// Restores the window through the service, then shows the maximise button, hides the
        /// restore button and marks the size as normal.
        /// </summary>
        private void Normal(EventCommandParameter parameter) {
            Window win = parameter.Parameter as Window;
            ITitleBarSvc titleBarSvc = IocContainer.Resolve<ITitleBarSvc>();
            titleBarSvc.Normal(win);
            NormalSizeButtonVisibility = Visibility.Collapsed;
            MaxSizeButtonVisibility = Visibility.Visible;
            IsNormalSize = true;
        }

        /// <summary>
        /// Keeps the maximise and restore buttons in step with the window's state, whatever
        /// changes it: the buttons, a double click, a drag off the maximised window or the system.
        /// </summary>
        internal void FollowWindowState(Window win) {
            // Subscribes first and then applies the current state once, so the buttons are right
            // immediately instead of waiting for the first change. Each call adds another handler
            // to the same window.
            win.StateChanged += (s, e) => ShowSizeButtons(win.WindowState);
            ShowSizeButtons(win.WindowState);
        }

        private void ShowSizeButtons(WindowState state) {
            // Any state other than Maximized counts as normal. For example, Minimized gives
            // IsNormalSize true: the restore button collapses and the maximise button shows.
            IsNormalSize = state != WindowState.Maximized;
            NormalSizeButtonVisibility = IsNormalSize ? Visibility.Collapsed : Visibility.Visible;
            MaxSizeButtonVisibility = IsNormalSize ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Maximises through the service, then shows the restore button and clears IsNormalSize.
        /// FollowWindowState, if attached, reaches the same result when the window raises
        /// StateChanged.
        /// </summary>
        private void MaxSize(EventCommandParameter parameter) {
            Window win = parameter.Parameter as Window;
            ITitleBarSvc titleBarSvc = IocContainer.Resolve<ITitleBarSvc>();
            titleBarSvc.MaxSize(win);
            NormalSizeButtonVisibility = Visibility.Visible;
            MaxSizeButtonVisibility = Visibility.Collapsed;
            IsNormalSize = false;
        }

        /// <summary>
        /// A new settings window is built on each call, but the view model is shared. It is created
        /// once on the main visualizer view model and reused on later openings.
        /// </summary>
        private void Setting(EventCommandParameter parameter) {
            VisualizerSetting setting = new VisualizerSetting();
            CommonMainViewModel cmvm = ViewModelLocator.GetInstance().CommonMainViewModel;
            // Without the common main view model there is nothing to bind, so the dialog is
            // dropped before it is shown.
            if (null == cmvm) {
                return;
            }
            if (null == cmvm.VisualMainViewModel.SetViewModel) {
                cmvm.VisualMainViewModel.SetViewModel = new VisualizerSetViewModel();
            }
            setting.DataContext = cmvm.VisualMainViewModel.SetViewModel;
            // Loaded is called before every opening, so the reused view model can refresh before
            // the modal dialog appears. ShowDialog then blocks until the dialog closes.
            cmvm.VisualMainViewModel.SetViewModel.Loaded(new object());
            setting.ShowDialog();
        }

        /// <summary>
        /// Goes full screen by hiding the header and showing the visualizer's quit button, rather
        /// than by changing the window itself.
        /// </summary>
        private void FullScreen(EventCommandParameter parameter) {
            VisualMainViewModel vmvm = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel;
            vmvm.VisualizerViewModel.QuitBtnVisible = Visibility.Visible;
            // In split screen (NVIndex 1) the quit button keeps its existing margin. Every other
            // tab pushes it 35 units down from the top.
            if (1 != this.NVIndex) {
                vmvm.VisualizerViewModel.QuitBtnMargin = new Thickness(0, 35, 0, 0);
            }
            vmvm.HeaderVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// 最小化软件
        /// </summary>
        /// <param name="parameter"></param>
        private void MinWin(EventCommandParameter parameter) {
            // Minimising is handed to the service unchanged.
            Window win = parameter.Parameter as Window;
            IocContainer.Resolve<ITitleBarSvc>().MinWin(win);
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="parameter"></param>
        private void CloseWindow(EventCommandParameter parameter) {
            // The window and the flag true are handed to HeaderViewModelService, which closes the
            // window.
            HeaderViewModelService.CloseWindow(parameter.Parameter as Window, true);
        }

        /// <summary>
        /// 当切换选项事件
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectedChanged(EventCommandParameter parameter) {
            // The main view model comes from the window's DataContext, so the command parameter
            // must be the main window bound to a CommonMainViewModel.
            CommonMainViewModel cmvm = (parameter.Parameter as Window).DataContext as CommonMainViewModel;
            SelectionChangedEventArgs e = parameter.EventArgs as SelectionChangedEventArgs;
            // Only a real new selection goes on. Events with no added items, such as a cleared
            // selection, publish nothing and leave the disable flags as they were.
            if (null != e && null != e.RemovedItems && null != e.AddedItems && e.AddedItems.Count > 0) {
                // The first selection has no removed item, so previousTi is null and
                // PreNavigationEum keeps its default.
                TabItem previousTi = e.RemovedItems.Count > 0 ? e.RemovedItems[0] as TabItem : null;
                VPNavigationSelectedChangedArg arg = new VPNavigationSelectedChangedArg();
                this.MinSizeDisabled = false;
                this.MaxSizeDisabled = false;
                this.NormalSizeDisabled = false;
                // Tags are matched exactly. The "WhiteBorder" tag maps to the Whiteboard value,
                // and any unrecognised tag leaves PreNavigationEum unset.
                var previousTag = previousTi?.Tag?.ToString();
                if (!string.IsNullOrEmpty(previousTag)) {
                    switch (previousTag) {
                        case "Visualizer":
                            arg.PreNavigationEum = Enums.VP.VPNavigationEnum.Visualizer;
                            break;
                        case "SplitScreen":
                            arg.PreNavigationEum = Enums.VP.VPNavigationEnum.SplitScreen;
                            break;
                        case "WhiteBorder":
                            arg.PreNavigationEum = Enums.VP.VPNavigationEnum.Whiteboard;
                            break;
                    }
                }
                // The target mode comes from NVIndex, not from the added TabItem. It sets two
                // exclusive flags: Visualizer clears both, SplitScreen sets compare mode, and
                // Whiteboard sets white border and shows its panel.
                if (0 == this.NVIndex) {
                    arg.NavigationEnum = Enums.VP.VPNavigationEnum.Visualizer;
                    cmvm.VisualMainViewModel.NavigationViewModel.IsWhiteBorder = false;
                    cmvm.VisualMainViewModel.NavigationViewModel.IsCompareModel = false;
                    cmvm.VisualMainViewModel.WhiteBorderPanelVisible = Visibility.Collapsed;
                } else if (this.NVIndex == 1) {
                    arg.NavigationEnum = Enums.VP.VPNavigationEnum.SplitScreen;
                    cmvm.VisualMainViewModel.NavigationViewModel.IsWhiteBorder = false;
                    cmvm.VisualMainViewModel.NavigationViewModel.IsCompareModel = true;
                    cmvm.VisualMainViewModel.WhiteBorderPanelVisible = Visibility.Collapsed;
                } else if (this.NVIndex == 2) {
                    arg.NavigationEnum = Enums.VP.VPNavigationEnum.Whiteboard;
                    cmvm.VisualMainViewModel.NavigationViewModel.IsWhiteBorder = true;
                    cmvm.VisualMainViewModel.NavigationViewModel.IsCompareModel = false;
                    cmvm.VisualMainViewModel.WhiteBorderPanelVisible = Visibility.Visible;
                }
                // Publishing comes last, so subscribers see the mode flags and panel visibility
                // already updated for the new tab.
                EventAggregator<VPNavigationSelectedChangedArg>.Instance.Publish(this, arg);
            }
        }

        #endregion

        #endregion
    }
}
