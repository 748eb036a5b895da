/*
 * Holds the bindable state of the full-screen preview window and handles its commands and several
 * application-wide events. Initialization takes the shared video manager from the view-model
 * locator. From it, the code sets the starting scale, rotation, view mode and original size using
 * the current preview resolution. Window-level commands go to static service methods, while
 * capture and stop-video run here. Event-aggregator subscriptions bring full-screen parameters,
 * drawing settings and draw-back steps into this instance. Capture runs on a background task and
 * sends its button-state changes back to the UI thread before announcing the new file to folder
 * listeners.
 */
using SoltaRix.Enums;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.FullScreenWindows;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models;
using SoltaRix.Models.FullScreenWindows;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.VideoManager;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services.FullWindows;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views;
using LanleVel.Controls.Transforms.Models;
using LanleVel.MVVM.Framework;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.ViewModels.FullWindows
{
    /// <summary>
    /// 全屏预览的ViewModel
    /// </summary>
    public class VPFullScreenViewModel : BaseViewModel
    {
        #region Properties

        private ToolBarParameterModel toolBarParameter = new ToolBarParameterModel();
        /// <summary>
        /// 左侧工具栏，鼠标右键菜单参数
        /// </summary>
        public ToolBarParameterModel ToolBarParameter
        {
            get { return toolBarParameter; }
            set
            {
                toolBarParameter = value;
                RaisePropertyChanged("ToolBarParameter");
            }
        }

        private Visibility inkCanvasVisibility = Visibility.Collapsed;
        public Visibility InkCanvasVisibility
        {
            get { return inkCanvasVisibility; }
            set
            {
                inkCanvasVisibility = value;
                RaisePropertyChanged("InkCanvasVisibility");
            }
        }

        private Visibility customInkcanvasVisibility;
        public Visibility CustomInkCanvasVisibility
        {
            get { return customInkcanvasVisibility; }
            set
            {
                customInkcanvasVisibility = value;
                RaisePropertyChanged("CustomInkCanvasVisibility");
            }
        }

        private DrawTypeEnum drawType;
        public DrawTypeEnum DrawType
        {
            get { return drawType; }
            set
            {
                drawType = value;
                RaisePropertyChanged("DrawType");
            }
        }

        private double drawWidth;
        public double DrawWidth
        {
            get { return drawWidth; }
            set
            {
                drawWidth = value;
                RaisePropertyChanged("DrawWidth");
            }
        }

        /// <summary>
        /// Number of drawn strokes. The draw-back event lowers it by one but never below zero, and
        /// nothing in this class raises it.
        /// </summary>
        private int drawCount;
        public int DrawCount
        {
            get { return drawCount; }
            set
            {
                drawCount = value;
                RaisePropertyChanged("DrawCount");
            }
        }

        private Visibility magnifierVisibility;
        public Visibility MagnifierVisibility
        {
            get { return magnifierVisibility; }
            set
            {
                magnifierVisibility = value;
                RaisePropertyChanged("MagnifierVisibility");
            }
        }

        private SolidColorBrush drawColor;
        /// <summary>
        /// 画笔颜色
        /// </summary>
        public SolidColorBrush DrawColor
        {
            get { return drawColor; }
            set
            {
                drawColor = value;
                RaisePropertyChanged("DrawColor");
            }
        }

        /// <summary>
        /// Set to false while a capture runs on the background task. It returns to true on success,
        /// on a false result and on an exception, so a bound capture button stays disabled only for
        /// the length of one capture.
        /// </summary>
        private bool captureIsEnabled = true;
        /// <summary>
        /// 捕获按键是否可用
        /// </summary>
        public bool CaptureIsEnabled
        {
            get { return captureIsEnabled; }
            set
            {
                captureIsEnabled = value;
                RaisePropertyChanged("CaptureIsEnabled");
            }
        }

        private Visibility focusVisibility;
        public Visibility FocusVisibility
        {
            get { return focusVisibility; }
            set
            {
                focusVisibility = value;
                RaisePropertyChanged("FocusVisibility");
            }
        }

        private string stopVideoButtonText = "停止";
        /// <summary>
        /// 停止视频按纽的Text属性
        /// </summary>
        public string StopVideoButtonText
        {
            get { return stopVideoButtonText; }
            set
            {
                stopVideoButtonText = value;
                RaisePropertyChanged("StopVideoButtonText");
            }
        }

        private Visibility stopVideoVisibility = Visibility.Collapsed;
        public Visibility StopVideoVisibility
        {
            get { return stopVideoVisibility; }
            set
            {
                stopVideoVisibility = value;
                RaisePropertyChanged("StopVideoVisibility");
            }
        }

        private string startVideoButtonText = "录像";
        /// <summary>
        /// 开启视频按钮的Text属性
        /// </summary>
        public string StartVideoButtonText
        {
            get { return startVideoButtonText; }
            set
            {
                startVideoButtonText = value;
                RaisePropertyChanged("StartVideoButtonText");
            }
        }

        private Visibility startVideoVisibility;
        public Visibility StartVideoVisibility
        {
            get { return startVideoVisibility; }
            set
            {
                startVideoVisibility = value;
                RaisePropertyChanged("StartVideoVisibility");
            }
        }

        private string photoButtonText = "拍照";
        /// <summary>
        /// 拍照按钮的Text属性
        /// </summary>
        public string PhotoButtonText
        {
            get { return photoButtonText; }
            set
            {
                photoButtonText = value;
                RaisePropertyChanged("PhotoButtonText");
            }
        }

        /// <summary>
        /// Replaced on each open-full-screen event with the video parameters of the currently
        /// selected navigation.
        /// </summary>
        private VideoParameterModel videoParameter;
        /// <summary>
        /// 视频参数
        /// </summary>
        public VideoParameterModel VideoParameter
        {
            get { return videoParameter; }
            set
            {
                videoParameter = value;
                RaisePropertyChanged("VideoParameter");
            }
        }

        /// <summary>
        /// 视频功能ViewModel
        /// </summary>
        public VideoManagerViewModel VideoManagerViewModel { get; set; }

        /// <summary>
        /// Set to 0 at initialization. Capture rotates the saved photo by the Rotate of the
        /// locator's FullScreenViewModel, not by this property.
        /// </summary>
        private double rotate;
        /// <summary>
        /// 预览图像的角度
        /// </summary>
        public double Rotate
        {
            get { return rotate; }
            set
            {
                rotate = value;
                RaisePropertyChanged("Rotate");
            }
        }

        /// <summary>
        /// Supplies the navigation path, prefix, name format and output format that Capture uses to
        /// build the photo file name.
        /// </summary>
        private FullScreenParameter fullScreenParameter = new FullScreenParameter();
        public FullScreenParameter FullScreenParameter
        {
            get { return fullScreenParameter; }
            set
            {
                // Assigning a value equal to the current one by == (reference equality unless the
                // type overloads it) raises no change notification.
                if (fullScreenParameter == value) return;
                fullScreenParameter = value;
                RaisePropertyChanged("FullScreenParameter");
            }
        }

        private VisualizerParameterModel visualizerParameter = new VisualizerParameterModel();

        public VisualizerParameterModel VisualizerParameter
        {
            get { return visualizerParameter; }
            set
            {
                visualizerParameter = value;
                RaisePropertyChanged("VisualizerParameter");
            }
        }

        private double scale;
        public double Scale
        {
            get { return scale; }
            set
            {
                // Clamps to the range MinScale to 3. For example, with MinScale 0.2, an input of 5
                // becomes 3 and an input of 0.1 becomes 0.2. The lower bound is applied last, so
                // if MinScale is above 3 the result is MinScale.
                if (value > 3)
                {
                    value = 3;
                }

                if (value < MinScale)
                {
                    value = MinScale;
                }

                scale = value;
                RaisePropertyChanged("Scale");
            }
        }

        /// <summary>
        /// Changing it does not re-clamp the current Scale; the new minimum applies only on the
        /// next Scale assignment.
        /// </summary>
        private double minScale;
        public double MinScale
        {
            get { return minScale; }
            set
            {
                minScale = value;
                RaisePropertyChanged("MinScale");
            }
        }

        private ViewMode viewMode;
        public ViewMode ViewMode
        {
            get { return viewMode; }
            set
            {
                viewMode = value;
                RaisePropertyChanged("ViewMode");
            }
        }

        /// <summary>
        /// Filled from the current preview resolution at initialization. It keeps its earlier
        /// value, 0 on a new instance, when no resolution is current.
        /// </summary>
        private double originalHeight;
        public double OriginalHeight
        {
            get { return originalHeight; }
            set
            {
                originalHeight = value;
                RaisePropertyChanged("OriginalHeight");
            }
        }

        private double originalWidth;
        public double OriginalWidth
        {
            get { return originalWidth; }
            set
            {
                originalWidth = value;
                RaisePropertyChanged("OriginalWidth");
            }
        }

        private Visibility arrowButtonVisibility = Visibility.Collapsed;
        public Visibility ArrowButtonVisibility
        {
            get { return arrowButtonVisibility; }
            set
            {
                arrowButtonVisibility = value;
                RaisePropertyChanged("ArrowButtonVisibility");
            }
        }

        /// <summary>
        /// HideToolButtonVisibility, ToolPopIsOpen and ControlViewVisibility are switched together
        /// by the service's arrow, hide-tool and minimize handlers.
        /// </summary>
        private Visibility hideToolButtonVisibility;
        public Visibility HideToolButtonVisibility
        {
            get { return hideToolButtonVisibility; }
            set
            {
                hideToolButtonVisibility = value;
                RaisePropertyChanged("HideToolButtonVisibility");
            }
        }

        private bool toolPopIsOpen;
        public bool ToolPopIsOpen
        {
            get { return toolPopIsOpen; }
            set
            {
                toolPopIsOpen = value;
                RaisePropertyChanged("ToolPopIsOpen");
            }
        }

        private Visibility controlViewVisibility;
        public Visibility ControlViewVisibility
        {
            get { return controlViewVisibility; }
            set
            {
                controlViewVisibility = value;
                RaisePropertyChanged("ControlViewVisibility");
            }
        }

        private string miniText = "最小化";
        public string MiniText
        {
            get { return miniText; }
            set
            {
                miniText = value;
                RaisePropertyChanged("MiniText");
            }
        }

        private TimeSpan timeSpan;

        public TimeSpan TimeSpan
        {
            get { return timeSpan; }
            set
            {
                timeSpan = value;
                RaisePropertyChanged("TimeSpan");
            }
        }

        #endregion

        #region Commands

        public ICommand StopVideoCommand { get; set; }
        public ICommand StartVideoCommand { get; set; }
        public ICommand CaptureCommand { get; set; }
        public ICommand HideToolBtnCommand { get; set; }
        public ICommand ArrowBtnCommand { get; set; }
        public ICommand WinLoaded { get; set; }
        public ICommand WinCloseCommand { get; set; }
        public ICommand WinMiniCommand { get; set; }

        #endregion Commands

        #region Override Methods

        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            // VideoManagerViewModel must be assigned before the resolution lookup below, which
            // dereferences its MainDeviceScene.
            ViewModelLocator locator = ViewModelLocator.GetInstance();
            VideoManagerViewModel = locator.VideoManagerViewModel;
            // With MinScale still at its default of 0, the clamp leaves 0.1 unchanged; a larger
            // MinScale set beforehand would raise it.
            Scale = 0.1;
            Rotate = 0;
            ViewMode = ViewMode.Free;
            ResolutionModel current = this.VideoManagerViewModel.MainDeviceScene.CurrentPreviewResolution;
            if (current != null)
            {
                OriginalHeight = current.Height;
                OriginalWidth = current.Width;
            }
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // Window-level commands use static service handlers, which take the window from the
            // command parameter and reach this view model through its DataContext.
            WinLoaded = new DelegateCommand<EventCommandParameter>(VPFullScreenViewModelService.Loaded);

            WinCloseCommand = new DelegateCommand<EventCommandParameter>(VPFullScreenViewModelService.WinClose);

            WinMiniCommand = new DelegateCommand<EventCommandParameter>(VPFullScreenViewModelService.WinMini);

            ArrowBtnCommand = new DelegateCommand<EventCommandParameter>(VPFullScreenViewModelService.ArrowBtnClick);

            HideToolBtnCommand = new DelegateCommand<EventCommandParameter>(VPFullScreenViewModelService.HideToolBtnClick);

            CaptureCommand = new DelegateCommand<EventCommandParameter>(this.Capture); //拍照
            StopVideoCommand = new DelegateCommand<EventCommandParameter>(this.StopVideo); //停止录像

            // The aggregator singletons keep these handlers, and this class does not unsubscribe
            // them.
            EventAggregator<OpenFullScreenEventArg>.Instance.Event += OpenFullScreen;

            // Null arguments are ignored, so the previous color, width and type stay in effect.
            EventAggregator<DarwTypeEventArg>.Instance.Event += (s, e) =>
            {
                if (e != null)
                {
                    this.DrawColor = e.DrawColor;
                    this.DrawWidth = e.DrawSize;
                    this.DrawType = e.DrawType;
                }
            };

            // Each draw-back event removes one stroke from the count and stops at zero, so extra
            // events on an empty count change nothing.
            EventAggregator<DrawBackEventArg>.Instance.Event += (s, e) =>
            {
                if (DrawCount > 0)
                {
                    DrawCount--;
                }
            };
        }

        /// <summary>
        /// Empty: no text in this class is refreshed on a language change.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
        }

        #endregion Override Methods

        #region Private Methods

        private void OpenFullScreen(object sender, OpenFullScreenEventArg arg)
        {
            // Writes through the locator rather than this, so it updates this object only when the
            // locator's VPFullScreenViewModel is this instance.
            ViewModelLocator.GetInstance().VPFullScreenViewModel.FullScreenParameter = arg.FullScreen;

            // SelectedNavigation must be non-null here.
            BaseNavigationViewModel navigation = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation;
            VideoParameter = navigation.VideoParameter;
            // Each open resets the view mode to Free, whatever mode the previous session left.
            ViewMode = ViewMode.Free;
        }

        /// <summary>
        /// 捕获方法
        /// </summary>
        /// <param name="param"></param>
        private void Capture(EventCommandParameter param)
        {
            // The file name is built on the calling thread before the task starts, so it reflects
            // FullScreenParameter at click time; the extension is always jpg.
            string photoFullPath = PathHelper.CreateFileFullPath(FullScreenParameter.NavigationPath,
                FullScreenParameter.Prefix, FullScreenParameter.NameFormat, FullScreenParameter.OutputFormat, "jpg");

            VideoManagerViewModel videoVm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            Task.Factory.StartNew(() =>
            {
                // Invoke runs synchronously, so the button is disabled before the capture call
                // begins.
                ApplicationHelper.Invoke(() => { CaptureIsEnabled = false; });
                try
                {
                    bool result = videoVm.Capture(photoFullPath);
                    if (result)
                    {
                        // Rotates the saved file in place, with the same path as source and
                        // destination, by the other view model's angle cast to float.
                        ImageProcessHelper.ToolBar_Rotate(photoFullPath, photoFullPath,
                            (float)ViewModelLocator.GetInstance()
                                .FullScreenViewModel.Rotate);

                        // BeginInvoke queues this work without waiting. It re-enables capture and
                        // publishes a folder-add event for the existing file, with a null sender,
                        // so folder views can list the new photo.
                        ApplicationHelper.BeginInvoke(() =>
                        {
                            CaptureIsEnabled = true;
                            FolderAddItemEventArg arg = new FolderAddItemEventArg(null);
                            arg.InitalizationWhenExistFile(photoFullPath, true);
                            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, arg);
                        });
                    }
                    else
                    {
                        ApplicationHelper.Invoke(() => { CaptureIsEnabled = true; });
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from the capture or the rotation are logged and the button is
                    // re-enabled. An exception inside the queued BeginInvoke callback occurs later
                    // on the UI thread and is not caught here.
                    LanleVel.Log.LogHelper.LogError(e);
                    ApplicationHelper.Invoke(() => { CaptureIsEnabled = true; });
                }
            });
        }

        /// <summary>
        /// Only swaps which video button is shown; no call is made to the video manager.
        /// </summary>
        private void StopVideo(EventCommandParameter param)
        {
            StartVideoVisibility = Visibility.Visible;
            StopVideoVisibility = Visibility.Collapsed;
        }
        #endregion Private Methods
    }
}
