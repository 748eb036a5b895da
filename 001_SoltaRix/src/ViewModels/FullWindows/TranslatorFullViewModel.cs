/*
 * Drives the full-screen translator view: a pop-up control panel that hides itself on a timer,
 * lock and freeze button pairs, and commands that forward rotate, zoom, view-mode, focus and
 * freeze requests to the video side. Zoom, rotation and view-mode changes are published through
 * EventAggregator, while focus and freeze go to DeviceOpManager with the main scene of the shared
 * VideoManagerViewModel. Panel hiding turns on two flags: IsOpenCnPop, which the view binds to,
 * and IsOpenCnFuc, an unnotified gate that decides whether mouse enter and leave may show the
 * panel or restart HideTimer. A TranslatorFullEventArg subscription reacts to switching into full
 * screen.
 */
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Enums;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Controls.Transforms.Models;
using LanleVel.MVVM.Framework;
using System;
using System.Threading.Tasks;
using SoltaRix.Enums.FullScreenWindows;
using System.Windows;
using System.Windows.Threading;
using System.Threading;

namespace SoltaRix.ViewModels.FullWindows
{
    /// <summary>
    /// 翻译全屏viewmodel
    /// </summary>
    public class TranslatorFullViewModel : BaseViewModel
    {
        /// <summary>
        /// Nothing in this class assigns FocusIsEnabled after this initializer.
        /// </summary>
        private bool focusIsEnabled = true;
        /// <summary>
        /// True at start, so the panel is open when the view first appears. The timer tick, Mini
        /// and GridMouseEnter are the paths in this class that change it afterwards.
        /// </summary>
        private bool isOpenCnPop = true;

        private BaseNavigationViewModel mainBase;

        public BaseNavigationViewModel MainBase
        {
            get { return mainBase; }
            set
            {
                mainBase = value;
                RaisePropertyChanged("MainBase");
            } 
        }

        /// <summary>
        /// A plain public field, so assigning it raises no notification. CanFous, Focus and both
        /// freeze commands read MainDeviceScene from it.
        /// </summary>
        public VideoManagerViewModel VideoManagerViewModel;

        /// <summary>
        /// 自动隐藏
        /// </summary>
        public System.Windows.Threading.DispatcherTimer HideTimer { get; set; } 

        /// <summary>
        /// 聚焦是否可用
        /// </summary>
        public bool FocusIsEnabled 
        {
            get { return focusIsEnabled; }
            set
            {
                focusIsEnabled = value;
                RaisePropertyChanged("FocusIsEnabled");
            } 
        }

        /// <summary>
        /// 是否打开功能界面
        /// </summary>
        public bool IsOpenCnPop
        {
            get { return isOpenCnPop; }
            set
            {
                isOpenCnPop = value;
                RaisePropertyChanged("IsOpenCnPop");
            } 
        }
        private System.Windows.Visibility fitScreenVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 原始状态与适应屏幕的显示
        /// </summary>
        public System.Windows.Visibility FitScreenVisibility
        {
            get { return fitScreenVisibility; }
            set
            {
                fitScreenVisibility = value;
                RaisePropertyChanged("FitScreenVisibility");
            } 
        }

        /// <summary>
        /// Has no initializer, so it starts as Visibility.Visible while unFreezeBtnVisible starts
        /// Collapsed. FreezeVideo and UnFreezeVideo always set the two to opposite values.
        /// </summary>
        private System.Windows.Visibility freezeBtnVisible;
        public System.Windows.Visibility FreezeBtnVisible
        {
            get { return freezeBtnVisible; }
            set
            {
                freezeBtnVisible = value;
                RaisePropertyChanged("FreezeBtnVisible");
            }
        }

        private System.Windows.Visibility unFreezeBtnVisible = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility UnFreezeBtnVisible
        {
            get { return unFreezeBtnVisible; }
            set
            {
                unFreezeBtnVisible = value;
                RaisePropertyChanged("UnFreezeBtnVisible");
            }
        }

        /// <summary>
        /// Same pattern: starts Visible with unLockBtnVisible Collapsed, and Lock, UnLock and Mini
        /// always set the pair to opposite values. TranslatorFullEvent arms the hide timer only
        /// while this is Visible.
        /// </summary>
        private System.Windows.Visibility lockBtnVisible;
        public System.Windows.Visibility LockBtnVisible
        {
            get { return lockBtnVisible; }
            set
            {
                lockBtnVisible = value;
                RaisePropertyChanged("LockBtnVisible");
            }
        }

        private System.Windows.Visibility unLockBtnVisible = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility UnLockBtnVisible
        {
            get { return unLockBtnVisible; }
            set
            {
                unLockBtnVisible = value;
                RaisePropertyChanged("UnLockBtnVisible");
            }
        }

        /// <summary>
        /// The setter raises no change notification, so this works as an internal gate: while it is
        /// false, GridMouseEnter and GridMouseLeave do nothing. Lock and Close clear it. UnLock,
        /// Mini and a full-screen event with the lock button showing set it.
        /// </summary>
        private bool isOpenCnFuc = true;
        public bool IsOpenCnFuc
        {
            get { return isOpenCnFuc; }
            set { isOpenCnFuc = value; }
        }

        /// <summary>
        /// 鼠标离开命令
        /// </summary>
        public System.Windows.Input.ICommand GridMouseLeaveCommand { get; set; }

        /// <summary>
        /// 鼠标进入命令
        /// </summary>
        public System.Windows.Input.ICommand GridMouseEnterCommand { get; set; }

        /// <summary>
        /// 窗口加载成功命令
        /// </summary>
        public System.Windows.Input.ICommand LoadedCommand { get; set; }

        /// <summary>
        /// 小化窗口命令
        /// </summary>
        public System.Windows.Input.ICommand MiniCommand { get; set; }

        /// <summary>
        /// 关闭命令
        /// </summary>
        public System.Windows.Input.ICommand CloseCommand { get; set; }

        /// <summary>
        /// 向左旋转命令
        /// </summary>
        public System.Windows.Input.ICommand LeftRotateCommand { get; set; }

        /// <summary>
        /// 向右旋转命令
        /// </summary>
        public System.Windows.Input.ICommand RightRotateCommand { get; set; }

        /// <summary>
        /// 放大缩小命令
        /// </summary>
        public System.Windows.Input.ICommand ZoomCommand { get; set; }

        /// <summary>
        /// 原始状态命令
        /// </summary>
        public System.Windows.Input.ICommand OriginalCommand { get; set; }

        /// <summary>
        /// 适应屏幕命令
        /// </summary>
        public System.Windows.Input.ICommand FitScreenCommand { get; set; }

        /// <summary>
        /// 冻结图像
        /// </summary>
        public System.Windows.Input.ICommand FreezeVideoCommand { get; set; }

        /// <summary>
        /// 不冻结图像
        /// </summary>
        public System.Windows.Input.ICommand UnFreezeVideoCommand { get; set; }

        /// <summary>
        /// 聚焦命令
        /// </summary>
        public System.Windows.Input.ICommand FocusCommand { get; set; }

        /// <summary>
        /// 锁定命令
        /// </summary>
        public System.Windows.Input.ICommand LockCommand { get; set; }

        /// <summary>
        /// 解锁
        /// </summary>
        public System.Windows.Input.ICommand UnLockCommand { get; set; }
    

        /// <summary>
        /// Creates the 5-second hide timer and takes the shared video manager and translator view
        /// models from the locator. The timer is created here but started only by
        /// TranslatorFullEvent and GridMouseLeave.
        /// </summary>
        protected override void InitializedAttribute()
        {
            this.HideTimer = new DispatcherTimer();
            this.HideTimer.Interval = TimeSpan.FromMilliseconds(5000d);
            this.HideTimer.Tick += new EventHandler(CnTimer_Tick);

            this.VideoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
            this.MainBase = ViewModelLocator.GetInstance().TranslatorViewModel;
        }

        /// <summary>
        /// Runs the change through the application dispatcher. The timer is not stopped here, so it
        /// keeps ticking every 5 seconds and sets IsOpenCnPop to false on each tick until Close,
        /// Mini or GridMouseEnter stops it.
        /// </summary>
        private void CnTimer_Tick(object sender, EventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.IsOpenCnPop = false;
            }), new object[] { });
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // Only ZoomCommand takes a typed ZoomType parameter, and only FocusCommand has a
            // can-execute function. The mouse commands get the raw EventCommandParameter so
            // GridMouseLeave can read the pointer position.
            this.GridMouseEnterCommand = new DelegateCommand<EventCommandParameter>(GridMouseEnter);
            this.GridMouseLeaveCommand = new DelegateCommand<EventCommandParameter>(GridMouseLeave);
            this.MiniCommand = new DelegateCommand<Object>(Mini);
            this.CloseCommand = new DelegateCommand<Object>(Close);
            this.LeftRotateCommand = new DelegateCommand<Object>(LeftRotate);
            this.RightRotateCommand = new DelegateCommand<Object>(RightRotate);
            this.ZoomCommand = new DelegateCommand<ZoomType>(Zoom);
            this.OriginalCommand = new DelegateCommand<Object>(Original);
            this.FitScreenCommand = new DelegateCommand<Object>(FitScreen);
            this.FreezeVideoCommand = new DelegateCommand<Object>(FreezeVideo);
            this.UnFreezeVideoCommand = new DelegateCommand<Object>(UnFreezeVideo);
            this.FocusCommand = new DelegateCommand<Object>(Focus, CanFous);
            this.LockCommand = new DelegateCommand<Object>(Lock);
            this.UnLockCommand = new DelegateCommand<Object>(UnLock);
            // Subscribes to display-mode switches. If Close's own Normal publish is delivered
            // here, the handler ignores it, because it acts only on FullScreen.
            EventAggregator<TranslatorFullEventArg>.Instance.Event += new Action<object, TranslatorFullEventArg>(TranslatorFullEvent);
        }

        /// <summary>
        /// *****************注册语言触发事件区常量***********
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            
        }

        /// <summary>
        /// 聚焦能不能用
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool CanFous(object e)
        {
            // Returns false while the video manager or its main scene is missing, which keeps
            // Focus from running with a null scene as long as the command honours this check.
            if (this.VideoManagerViewModel == null || this.VideoManagerViewModel.MainDeviceScene == null)
            {
                return false;
            }
            else
            {
                return this.VideoManagerViewModel.MainDeviceScene.IsFocusAvailability;
            }
        }

        /// <summary>
        /// 全屏事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TranslatorFullEvent(object sender, TranslatorFullEventArg e)
        {
            // Only the switch into full screen is handled. Normal and any other display type pass
            // through with no effect.
            if (e.DisplayType == SoltarixDisplayType.FullScreen)
            {
                // The hide countdown is armed only when the lock button is showing. Otherwise the
                // panel stays as it is and IsOpenCnFuc keeps its value.
                if (this.LockBtnVisible == Visibility.Visible)
                {
                    this.IsOpenCnFuc = true;
                    //----添加隐藏界面定时器
                    this.HideTimer.Start();
                }
                //******************切全屏自动翻译
                Task.Factory.StartNew(() =>
                {
                    // Runs on a thread-pool thread. After a half-second delay it turns on
                    // IsFigTrans for the shared video parameters, on every full-screen switch and
                    // regardless of lock state.
                    Thread.Sleep(500);
                    ViewModelLocator.GetInstance().VideoViewModel.VideoParameter.IsFigTrans = true;
                });
                //*********************
            }
        }

        /// <summary>
        /// 解锁执行变换
        /// </summary>
        /// <param name="obj"></param>
        private void UnLock(Object obj)
        {
            // Restores the button pair and reopens the gate, so mouse movement can again show the
            // panel and restart the hide timer.
            this.LockBtnVisible = Visibility.Visible;
            this.UnLockBtnVisible = Visibility.Collapsed;
            this.IsOpenCnFuc = true;
        }

        /// <summary>
        /// 锁定执行变换
        /// </summary>
        /// <param name="obj"></param>
        private void Lock(Object obj)
        {
            // Closes the gate so mouse enter and leave stop showing the panel or restarting the
            // timer. HideTimer is not stopped here, so a countdown already running still hides the
            // panel when it ticks.
            this.LockBtnVisible = Visibility.Collapsed;
            this.UnLockBtnVisible = Visibility.Visible;
            this.IsOpenCnFuc = false;
        }

        /// <summary>
        /// 执行聚焦
        /// </summary>
        /// <param name="obj"></param>
        private void Focus(Object obj)
        {
            // Uses the main scene of the shared video manager, which CanFous has checked for null
            // when the command honours it.
            DeviceOpManager.Focus(this.VideoManagerViewModel.MainDeviceScene, "");
        }

        /// <summary>
        /// 不冻结图像
        /// </summary>
        /// <param name="obj"></param>
        private void UnFreezeVideo(Object obj)
        {

            // Passes true to PauseDevice, then swaps the buttons so the freeze button shows again.
            // FreezeVideo passes false and swaps the pair the other way.
            DeviceOpManager.PauseDevice(this.VideoManagerViewModel.MainDeviceScene, true);
            this.FreezeBtnVisible = Visibility.Visible;
            this.UnFreezeBtnVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// 冻结图像
        /// </summary>
        /// <param name="obj"></param>
        private void FreezeVideo(Object obj)
        {
            DeviceOpManager.PauseDevice(this.VideoManagerViewModel.MainDeviceScene, false);
            this.FreezeBtnVisible = Visibility.Collapsed;
            this.UnFreezeBtnVisible = Visibility.Visible;
        }

        /// <summary>
        /// 设置为适应屏幕命令
        /// </summary>
        /// <param name="obj"></param>
        private void FitScreen(Object obj)
        {
            // FitScreenVisibility shows the fit-screen button only in Original mode, so the fit and
            // original buttons alternate.
            EventAggregator<VideoViewModeChangedEventArgs>.Instance.Publish(null, new VideoViewModeChangedEventArgs() { ViewMode = ViewMode.Optimal, });
            this.FitScreenVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 设置为原始状态命令
        /// </summary>
        /// <param name="obj"></param>
        private void Original(Object obj)
        {
            EventAggregator<VideoViewModeChangedEventArgs>.Instance.Publish(null, new VideoViewModeChangedEventArgs() { ViewMode = ViewMode.Original, });
            this.FitScreenVisibility = Visibility.Visible;
            
        }

        /// <summary>
        /// 放大或者缩小
        /// </summary>
        /// <param name="type"></param>
        private void Zoom(ZoomType type)
        {
            // ZoomType.In publishes IsEnlarge = false and ZoomType.Out publishes IsEnlarge = true.
            // Any other value publishes nothing.
            switch (type)
            {
                //缩小
                case ZoomType.In: EventAggregator<VideoSizeChangedEventArgs>.Instance.Publish(null, new VideoSizeChangedEventArgs() { IsEnlarge = false }); break;
                //放大
                case ZoomType.Out: EventAggregator<VideoSizeChangedEventArgs>.Instance.Publish(null, new VideoSizeChangedEventArgs() { IsEnlarge = true }); break;
                default: break;
            }
        }

        #region 旋转方法
       
        /// <summary>
        /// 向左旋转
        /// </summary>
        /// <param name="parameter"></param>
        private void LeftRotate(Object parameter)
        {
            // The angle is kept on the shared toolbar parameters, so full-screen rotation
            // continues from whatever angle the toolbar holds. The C# remainder keeps the
            // dividend's sign, so left turns go 0, -90, -180, -270 and then -360 % 360 back to 0,
            // always staying strictly between -360 and 360.
            var tvm = ViewModelLocator.GetInstance().ToolBarViewModel;
            tvm.ToolBarParameter.Angle = (tvm.ToolBarParameter.Angle - 90d) % 360d;
            EventAggregator<VideoRotateChangedEventArgs>.Instance.Publish(null, new VideoRotateChangedEventArgs() { Rotate = tvm.ToolBarParameter.Angle });
        }

     /// <summary>
     /// 向右旋转
     /// </summary>
     /// <param name="e"></param>
        private void RightRotate(Object e)
        {
            var tvm = ViewModelLocator.GetInstance().ToolBarViewModel;
            // Right turns from 270 give 360 % 360 = 0. Mixed directions also work: 0 turned left
            // gives -90, and a right turn then gives 0. The new angle is stored first and then
            // published.
            tvm.ToolBarParameter.Angle = (tvm.ToolBarParameter.Angle + 90d) % 360d;
            EventAggregator<VideoRotateChangedEventArgs>.Instance.Publish(null, new VideoRotateChangedEventArgs() { Rotate = tvm.ToolBarParameter.Angle });
        }
        #endregion

        #region 关闭方法

        /// <summary>
        /// 关闭
        /// <param name="obj"></param>
        /// </summary>
        private void Close(Object obj)
        {
            // Clears the gate and stops the timer before publishing, so neither a pending tick nor
            // a mouse event acts on the panel after the switch back. This event carries this
            // instance as sender, while the video events here pass null.
            this.IsOpenCnFuc = false;
            this.HideTimer.Stop();
            EventAggregator<TranslatorFullEventArg>.Instance.Publish(this, new TranslatorFullEventArg() { DisplayType = SoltarixDisplayType.Normal });
        }

        /// <summary>
        /// 小化窗口
        /// </summary>
        /// <param name="obj"></param>
        private void Mini(Object obj)
        {
            // Stops the countdown, hides the panel and resets the lock pair and the gate to the
            // unlocked state, so the next full-screen switch arms the hide timer again.
            this.HideTimer.Stop();
            this.IsOpenCnPop = false;
            this.LockBtnVisible = Visibility.Visible;
            this.UnLockBtnVisible = Visibility.Collapsed;
            this.IsOpenCnFuc = true;
        }

        /// <summary>
        /// 鼠标进入命令
        /// </summary>
        /// <param name="parameter"></param>
        private void GridMouseEnter(EventCommandParameter parameter)
        {
            if (IsOpenCnFuc)//修复锁定状态下停留不响应
            {
                // Entering the grid cancels any pending hide before opening the panel.
                this.HideTimer.Stop();
                this.IsOpenCnPop = true;
            }
        }

        /// <summary>
        /// 鼠标离开命令
        /// </summary>
        /// <param name="parameter"></param>
        private void GridMouseLeave(EventCommandParameter parameter)
        {
            if (IsOpenCnFuc)//修复锁定状态下停留不响应
            {
                // Expects the event to carry MouseEventArgs, and the pointer's Y is measured
                // relative to the main window.
                Window cMain = System.Windows.Application.Current.MainWindow;
                // The countdown restarts only when the panel is open and the pointer leaves above
                // the bottom 130 units. For example, with ActualHeight 1080 the limit is 950, so
                // leaving at Y = 900 starts a new 5-second countdown, while leaving at Y = 1000
                // keeps the panel open.
                if ((parameter.EventArgs as System.Windows.Input.MouseEventArgs).GetPosition(cMain).Y
                    <= cMain.ActualHeight - 130d && this.IsOpenCnPop)//确保鼠标没有移动到底部
                {
                    // Stopping before starting makes the countdown begin again from the full
                    // interval instead of continuing an earlier one.
                    this.HideTimer.Stop();
                    this.HideTimer.Start();
                }
            }
        }
        #endregion
    }
}
