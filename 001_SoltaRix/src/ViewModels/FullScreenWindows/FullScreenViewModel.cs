/*
 * Backs the full-screen window that shows the main device's preview. It holds the transform state
 * the view binds to: rotation, a scale clamped between MinScale and 3, the view mode and the
 * original size. It also holds the localized button labels and a capture flag. Every command body
 * lives in the static FullViewModelService. InitializedAttribute takes the VideoManagerViewModel
 * from ViewModelLocator and the size of the current preview resolution. InitializedCommand wires
 * the commands and subscribes to aggregated events for opening full screen, focus state and device
 * changes. RegisterLanguageHandle fills the labels from the current language package.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using SoltaRix.Enums.FullScreenWindows;
using SoltaRix.EventHandlers.FullScreenWindows;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Models.FullScreenWindows;
using SoltaRix.Models.VideoManager;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.Services.FullScreenWindows;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Controls.Transforms.Models;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.FullScreenWindows
{
    #region 全屏预览窗口关闭
    internal class PreviewControllerViewModel
    {
        public PreviewControllerViewModel()
        {
        }
    }
    #endregion

    /// <summary>
    /// Title, set in RegisterLanguageHandle, is not declared in this class, so the assignment there
    /// writes the inherited member.
    /// </summary>
    public class FullScreenViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// 主视图模型
        /// </summary>
        private BaseNavigationViewModel mainBase;
        /// <summary>
        /// 全屏信息模型 
        /// </summary>
        private FullScreenParameter fullScreenParameter;
        /// <summary>
        /// 旋转角度
        /// </summary>
        private double rotate;
        /// <summary>
        /// 图片缩放比例
        /// </summary>
        private double scale;
        /// <summary>
        /// 最小图片缩放比例
        /// </summary>
        private double minScale;
        /// <summary>
        /// 图片查看模式
        /// </summary>
        private ViewMode viewMode;
        /// <summary>
        /// 图片原始高度
        /// </summary>
        private double originalHeight;
        /// <summary>
        /// 图片原始宽度
        /// </summary>
        private double originalWidth;
        /// <summary>
        /// 左旋文字
        /// </summary>
        private string leftRotateText;
        /// <summary>
        /// 右旋文字
        /// </summary>
        private string rightRotateText;
        /// <summary>
        /// 缩小文字
        /// </summary>
        private string zoomOutText;
        /// <summary>
        /// 放大文字
        /// </summary>
        private string zoomInText;
        /// <summary>
        /// 适应窗口文字
        /// </summary>
        private string optimalText;
        /// <summary>
        /// 实际大小文字
        /// </summary>
        private string originalText;
        /// <summary>
        /// 拍照时对焦按钮文字
        /// </summary>
        private string focusText;
        /// <summary>
        /// 关闭按钮
        /// </summary>
        private string closeText;
        /// <summary>
        /// 主面板文字
        /// </summary>
        private string fullScreenCommandText;
        /// <summary>
        /// 开始实时预览文字
        /// </summary>
        private string startButtonText;
        /// <summary>
        ///  停止按钮文字
        /// </summary>
        private string stopButtonText;
        /// <summary>
        /// 子码流按钮文字
        /// </summary>
        private string deputyStartText;
        #endregion

        #region Properties
        /// <summary>
        /// 主视图模型
        /// </summary>
        public BaseNavigationViewModel MainBase
        {
            get { return this.mainBase; }
            set
            {
                this.mainBase = value;
                this.RaisePropertyChanged("MainBase");
            }
        }

        /// <summary>
        /// 全屏信息模型 
        /// </summary>
        public FullScreenParameter FullScreenParameter
        {
            get
            {
                return this.fullScreenParameter;
            }
            set
            {
                // A value equal to the current one under == is ignored and raises no notification.
                // Every other setter in this class notifies unconditionally.
                if (this.fullScreenParameter == value)
                {
                    return;
                }
                this.fullScreenParameter = value;
                this.RaisePropertyChanged("FullScreenParameter");
            }
        }
        /// <summary>
        /// 聚焦按钮的显示状态
        /// </summary>
        private Visibility focusVisibility = Visibility.Collapsed;
        /// <summary>
        /// 聚焦按钮的显示状态
        /// </summary>
        public Visibility FocusVisibility
        {
            get
            {
                return this.focusVisibility;
            }
            // Switched by the focus-state handler in InitializedCommand: Visible on FocusBegin,
            // and Collapsed on any other state.
            set
            {
                this.focusVisibility = value;
                this.RaisePropertyChanged("FocusVisibility");
            }
        }

        /// <summary>
        /// 视频管理的视图模型
        /// </summary>
        public VideoManagerViewModel VideoManagerViewModel { get; set; }

        /// <summary>
        /// 旋转角度
        /// </summary>
        public double Rotate
        {
            get
            {
                return this.rotate;
            }
            // Stored as given, with no wrap to a 0–360 range and no effect on the other transform
            // properties.
            set
            {
                this.rotate = value;
                this.RaisePropertyChanged("Rotate");
            }
        }

        /// <summary>
        /// 图片缩放比例
        /// </summary>
        public double Scale
        {
            get
            {
                return this.scale;
            }
            set
            {
                // Clamps before storing: above 3 becomes 3, then below MinScale becomes MinScale.
                // The cap is checked first, so a MinScale above 3 would win. With MinScale 0.25, a
                // request of 0.1 stores 0.25 and a request of 3.4 stores 3.
                if (value > 3)
                {
                    value = 3;
                }
                if (value < this.MinScale)
                {
                    value = this.MinScale;
                }
                this.scale = value;
                this.RaisePropertyChanged("Scale");
            }
        }

        /// <summary>
        /// 最小图片缩放比例
        /// </summary>
        public double MinScale
        {
            get
            {
                return this.minScale;
            }
            // Changing MinScale does not re-clamp the stored scale. A Scale already below the new
            // minimum stays there until Scale is next assigned.
            set
            {
                this.minScale = value;
                this.RaisePropertyChanged("MinScale");
            }
        }

        /// <summary>
        /// 图片查看模式
        /// </summary>
        public ViewMode ViewMode
        {
            get
            {
                return this.viewMode;
            }
            // Only stored and announced; no other property changes with the mode.
            set
            {
                this.viewMode = value;
                this.RaisePropertyChanged("ViewMode");
            }
        }

        /// <summary>
        /// 图片原始高度
        /// </summary>
        public double OriginalHeight
        {
            // OriginalHeight and OriginalWidth start at 0. InitializedAttribute sets them from the
            // current preview resolution, but only when that resolution is not null.
            get
            {
                return this.originalHeight;
            }
            set
            {
                this.originalHeight = value;
                this.RaisePropertyChanged("OriginalHeight");
            }
        }

        /// <summary>
        /// 图片原始宽度
        /// </summary>
        public double OriginalWidth
        {
            get
            {
                return this.originalWidth;
            }
            set
            {
                this.originalWidth = value;
                this.RaisePropertyChanged("OriginalWidth");
            }
        }

        /// <summary>
        /// 左旋文字
        /// </summary>
        public string LeftRotateText
        {
            get
            {
                return this.leftRotateText;
            }
            set
            {
                this.leftRotateText = value;
                this.RaisePropertyChanged("LeftRotateText");
            }
        }

        /// <summary>
        /// 右旋文字
        /// </summary>
        public string RightRotateText
        {
            get
            {
                return this.rightRotateText;
            }
            set
            {
                this.rightRotateText = value;
                this.RaisePropertyChanged("RightRotateText");
            }
        }
        
        /// <summary>
        /// 缩小文字
        /// </summary>
        public string ZoomOutText
        {
            get
            {
                return this.zoomOutText;
            }
            set
            {
                this.zoomOutText = value;
                this.RaisePropertyChanged("ZoomOutText");
            }
        }

        /// <summary>
        /// 放大文字
        /// </summary>
        public string ZoomInText
        {
            get
            {
                return this.zoomInText;
            }
            set
            {
                this.zoomInText = value;
                this.RaisePropertyChanged("ZoomInText");
            }
        }

        /// <summary>
        /// 适应窗口文字
        /// </summary>
        public string OptimalText
        {
            get
            {
                return this.optimalText;
            }
            set
            {
                this.optimalText = value;
                this.RaisePropertyChanged("OptimalText");
            }
        }

        /// <summary>
        /// 实际大小文字
        /// </summary>
        public string OriginalText
        {
            get
            {
                return this.originalText;
            }
            set
            {
                this.originalText = value;
                this.RaisePropertyChanged("OriginalText");
            }
        }

        /// <summary>
        /// 拍照时对焦按钮文字
        /// </summary>
        public string FocusText
        {
            get
            {
                return this.focusText;
            }
            set
            {
                this.focusText = value;
                this.RaisePropertyChanged("FocusText");
            }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        public string CloseText
        {
            get
            {
                return this.closeText;
            }
            set
            {
                this.closeText = value;
                this.RaisePropertyChanged("CloseText");
            }
        }
        /// <summary>
        /// 主面板文字
        /// </summary>
        public string FullScreenCommandText
        {
            get
            {
                return this.fullScreenCommandText;
            }
            set
            {
                this.fullScreenCommandText = value;
                this.RaisePropertyChanged("FullScreenCommandText");
            }
        }

        /// <summary>
        /// 开始实时预览文字
        /// </summary>
        public string StartButtonText
        {
            get
            {
                return this.startButtonText;
            }
            set
            {
                this.startButtonText = value;
                this.RaisePropertyChanged("StartButtonText");
            }
        }

        /// <summary>
        /// 停止按钮文字
        /// </summary>
        public string StopButtonText
        {
            get
            {
                return this.stopButtonText;
            }
            set
            {
                this.stopButtonText = value;
                this.RaisePropertyChanged("StopButtonText");
            }
        }

        /// <summary>
        /// 子码流按钮文字
        /// </summary>
        public string DeputyStartText
        {
            get
            {
                return this.deputyStartText;
            }
            set
            {
                this.deputyStartText = value;
                this.RaisePropertyChanged("DeputyStartText");
            }
        }

        /// <summary>
        /// Starts true, so capture is allowed until a focus event arrives. After that it mirrors
        /// MainViewModelService.IsCanCapture.
        /// </summary>
        bool captureIsEnabled = true;

        public bool CaptureIsEnabled
        {
            get { return captureIsEnabled; }
            set { captureIsEnabled = value; this.RaisePropertyChanged("CaptureIsEnabled"); }
        }
        #endregion

        #region Commands
        /// <summary>
        /// 绑定窗口加载的事件
        /// </summary>
        public ICommand WinLoadedCommand { get; set; }

        public ICommand WinCloseCommand { get; set; }

        /// <summary>
        /// 左旋命令
        /// </summary>
        public ICommand LeftRotateCommand { get; set; }

        /// <summary>
        /// 右旋命令
        /// </summary>
        public ICommand RightRotateCommand { get; set; }

        /// <summary>
        /// 缩放命令
        /// </summary>
        public ICommand ZoomCommand { get; set; }

        /// <summary>
        /// 1:1显示图片的命令
        /// </summary>
        public ICommand OriginalCommand { get; set; }

        /// <summary>
        /// 适应窗口大小显示图片的命令
        /// </summary>
        public ICommand FitScreenCommand { get; set; }

        /// <summary>
        /// 开始命令
        /// </summary>
        public ICommand StartCommand { get; set; }

        /// <summary>
        /// 停止命令
        /// </summary>
        public ICommand StopCommand { get; set; }
        /// <summary>
        /// 拍照命令
        /// </summary>
        public ICommand CaptureCommand { get; set; }
        /// <summary>
        /// 焦距命令
        /// </summary>
        public ICommand FocusCommand { get; set; }
        
        #endregion

        #region Initialized Attribute

        protected override void InitializedAttribute()
        {
            // The video manager view model must be fetched before the resolution is read below,
            // since that read goes through it.
            var viewModelLocator = ViewModelLocator.GetInstance();
            this.VideoManagerViewModel = viewModelLocator.VideoManagerViewModel;

            // Scale goes through its clamp. If MinScale is still 0 here, 0.1 is stored as is; a
            // larger MinScale would lift it. Rotation starts at 0 and the mode at Optimal.
            this.Scale = 0.1;
            this.Rotate = 0;
            this.ViewMode = ViewMode.Optimal;

            // MainDeviceScene is dereferenced without a check. A null preview resolution leaves
            // the original size at its current values, 0 if nothing has set them.
            ResolutionModel resolutionModel =  this.VideoManagerViewModel.MainDeviceScene.CurrentPreviewResolution;
            if (resolutionModel != null)
            {
                this.OriginalHeight = resolutionModel.Height;
                this.OriginalWidth = resolutionModel.Width;
            }
            // A fresh FullScreenParameter replaces any earlier one each time this runs.
            this.FullScreenParameter = new FullScreenParameter();
        }

        #endregion

        #region Initialized Commands

        /// <summary>
        /// Every command delegates to a static FullViewModelService method. Window load and close,
        /// and both rotations, receive an EventCommandParameter. Zoom is typed by ZoomType. The
        /// remaining commands take a plain object and leave its meaning to the service.
        /// </summary>
        protected override void InitializedCommand()
        {
            //绑定窗口加载和关闭事件
            WinCloseCommand       = new DelegateCommand<EventCommandParameter>(FullViewModelService.WinClose);
            WinLoadedCommand      = new DelegateCommand<EventCommandParameter>(FullViewModelService.WinLoaded);

            //绑定左旋命令和方法
            LeftRotateCommand     = new DelegateCommand<EventCommandParameter>(FullViewModelService.LeftRotate);

            //绑定右旋命令和方法
            RightRotateCommand    = new DelegateCommand<EventCommandParameter>(FullViewModelService.RightRotate);

            //绑定缩放命令和方法
            ZoomCommand           = new DelegateCommand<ZoomType>(FullViewModelService.Zoom);

            //绑定1:1显示图片命令和方法
            OriginalCommand       = new DelegateCommand<object>(FullViewModelService.Original);

            //绑定适应窗口大小显示图片的命令和方法
            FitScreenCommand      = new DelegateCommand<object>(FullViewModelService.Optimal);

            //绑定开始命令和方法
            StartCommand          = new DelegateCommand<object>(FullViewModelService.Start);

            //绑定停止命令和方法
            StopCommand           = new DelegateCommand<object>(FullViewModelService.Stop);

            // 拍照命令
            CaptureCommand = new DelegateCommand<object>(SoltaRix.ViewModels.Services.FullScreenWindows.FullViewModelService.Capture);

            // 焦距命令
            FocusCommand          = new DelegateCommand<object>(FullViewModelService.Focus);

            //处理传递过来的视图模型
            EventAggregator<OpenFullScreenEventArg>.Instance.Event += FullViewModelService.OpenFullScreen;

            //视频聚焦状态的通知
            EventAggregator<VideoFocusStateChangedEventArg>.Instance.Event += (s, e) =>
                                                                          {
                                                                              // FocusBegin shows the focus indicator and blocks
                                                                              // capture through the shared static
                                                                              // MainViewModelService.IsCanCapture flag.
                                                                              if (e.State == Enums.FocusEnum.FocusBegin)
                                                                              {
                                                                                  this.FocusVisibility       = Visibility.Visible;
                                                                                  MainViewModelService.IsCanCapture = false;
                                                                              }
                                                                              else
                                                                              {
                                                                                  this.FocusVisibility       = Visibility.Collapsed;
                                                                                  // Any state other than FocusBegin, not only the end
                                                                                  // of focusing, hides the indicator and allows
                                                                                  // capture again.
                                                                                  MainViewModelService.IsCanCapture = true;
                                                                              }

                                                                              // CaptureIsEnabled and the requery run on the UI
                                                                              // thread through Dispatcher.Invoke, which waits
                                                                              // until they finish. The two assignments above run
                                                                              // on whichever thread raised the event.
                                                                              Application.Current.Dispatcher.Invoke(new Action(() =>
                                                                              {
                                                                                  this.CaptureIsEnabled = MainViewModelService.IsCanCapture;
                                                                                  // Asks WPF to re-query CanExecute on commands that
                                                                                  // listen to CommandManager, so capture-related
                                                                                  // buttons refresh after the flag changes.
                                                                                  CommandManager.InvalidateRequerySuggested();
                                                                              }));
                                                                          };

            //视频设备发生改变的通知
            EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Event += FullViewModelService.VideoCuerrentDeviceChanged;
        }

        #endregion

        #region Initialized language handles

        protected override void RegisterLanguageHandle()
        {
            // Each lookup uses the dictionary indexer, so a key missing from the current language
            // package throws KeyNotFoundException. The labels after it are then not set.
            Dictionary<string, string> locals = LanguageHelper.CurrentModel.Package;
            this.LeftRotateText       = locals["LEFTROTATEKEY"];
            this.RightRotateText      = locals["RIGHTROTATEKEY"];
            this.ZoomInText           = locals["ZOOMINKEY"];
            this.ZoomOutText          = locals["ZOOMOUTKEY"];
            this.OptimalText          = locals["OPTIMALKEY"];
            this.OriginalText         = locals["ORIGINALKEY"];
            this.FocusText            = locals["FOCUSKEY"];
            this.Title                = locals["FULLSCREENKEY"];
            this.CloseText            = locals["CLOSEKEY"];
            // The main panel text is read from the navigation bar's photo key rather than a
            // full-screen key, so it shows the same text as that navigation entry.
            this.FullScreenCommandText = locals["Key_Navigation_Photo"];
            this.StartButtonText      = locals["VIDEOFUNCTIONSTARTKEY"];
            this.StopButtonText       = locals["VIDEOFUNCTIONSTOPKEY"];
            this.DeputyStartText      = locals["DEPUTYSTARTKEY"];
        }

        #endregion
    }
}
