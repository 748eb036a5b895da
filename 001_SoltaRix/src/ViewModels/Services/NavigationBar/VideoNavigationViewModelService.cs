/*
 * Static helpers that set up the video navigation view model and run one recording session at a
 * time. The Initailized* methods fill the option lists and restore earlier choices from
 * LastSettingHelper keys prefixed "Video_". WriteLastSetting saves those choices back under the
 * same keys. Start announces the target file to the folder view, switches the toolbar to
 * recording, starts a countdown worker and launches recording on a task whose continuation either
 * announces the start or rolls the UI back. StopVideo ends recording and restores the toolbar, and
 * it uses the shared static folderPreview key to close the folder item that Start opened.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System.Linq;
using SoltaRix.Models;
using SoltaRix.Services.Navigation;
using System.ComponentModel;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    /// <summary>
    /// 视频导航栏视图模型服务
    /// </summary>
    public class VideoNavigationViewModelService
    {
        #region 变量

        /// <summary>
        /// Key of the folder item created by the most recent Start. The failure path and StopVideo
        /// both close that item through this key, so a second Start before a stop replaces the key
        /// of the first item.
        /// </summary>
        private static String folderPreview;

        #endregion

        #region 方法

        /// <summary>
        /// 初始化视频导航栏视图模型
        /// </summary>
        /// <param name="videoVm">视频导航栏视图模型</param>
        public static void InitializedModel(VideoNavigationViewModel videoVm)
        {
            videoVm.Navigation = NavigationEnum.Video;
            videoVm.InitModel();
            videoVm.ShowSubCameraInRightBootm = true;
            videoVm.IsCanWriteLastSetting = false;
            // The whole NavigationParameter object is replaced here. InitailizedEffect,
            // InitailizedPrefix, InitailizedOutputFormat and InitailizedNameFormat write into this
            // object, so they must run after this method or their values are lost with the old
            // one.
            videoVm.NavigationParameter = new NavigationParameterModel()
            {
                ResolutionType = ResolutionTypeEnum.VideoCapture
                , Cropping = new CroppingOptionModel() { CroppingMode = CroppingEnum.None }
                , Timing = new TimingOptionModel() { TimingMode = TimingEnum.Auto }
            };

            //全屏
            Visibility FullWindow = Visibility.Collapsed;
            // The full-screen button shows only when the setting is exactly 1; 0, 2 or any other
            // value leaves it collapsed.
            if (App.SoftwareModel.IsOpenFullScreenForVideo == 1)
            {
                FullWindow = Visibility.Visible;
            }

            // The rotate and watermark buttons are hidden on every call, whatever the settings.
            videoVm.ToolBarParameter.LeftRotateVisibility = Visibility.Collapsed;
            videoVm.ToolBarParameter.RightRotateVisibility = Visibility.Collapsed;
            videoVm.ToolBarParameter.FullWindowVisibility = FullWindow;
            videoVm.ToolBarParameter.WatermarkVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 初始化图像特效
        /// </summary>
        /// <param name="videoVm">视频导航栏视图模型</param>
        public static void InitailizedEffect(VideoNavigationViewModel videoVm)
        {
            #region 图像特效初始化

            // A new collection is built on each call and holds only the full-color entry.
            videoVm.ImageSettingOptionModels = new System.Collections.ObjectModel.ObservableCollection<ImageSettingOptionModel>();

            videoVm.ImageSettingOptionModels.Add(new ImageSettingOptionModel()
            {
                ImageSettingMode = ImageSettingEnum.FullColor,
                DisplayKey = "BOOKCOLORKEY"
            });

            // ReadValue runs inside the lambda, so the saved "Video_Effect" value is read once per
            // list element. Whether or not the saved value matches, the result is the single
            // full-color entry, because it is both the only candidate and the fallback.
            ImageSettingOptionModel imageSettingOptionModel = videoVm.ImageSettingOptionModels.FirstOrDefault(
                x => x.ImageSettingMode == LastSettingHelper.ReadValue<ImageSettingEnum>("Video_Effect"));
            if (imageSettingOptionModel != null)
            {
                videoVm.NavigationParameter.ImageSetting = imageSettingOptionModel;
            }
            else
            {
                videoVm.NavigationParameter.ImageSetting = videoVm.ImageSettingOptionModels.FirstOrDefault();
            }

            #endregion
        }

        /// <summary>
        /// 初始化前缀
        /// </summary>
        /// <param name="videoVm">视频导航栏视图模型</param>
        public static void InitailizedPrefix(VideoNavigationViewModel videoVm)
        {
            #region 前缀设置

            // The saved prefix replaces whatever was there before.
            videoVm.NavigationParameter.Prefix = LastSettingHelper.ReadValue<string>("Video_Prefix");

            // Only a null or empty saved prefix falls back to "VIDEO_". A prefix made only of
            // spaces is kept as it is.
            if (String.IsNullOrEmpty(videoVm.NavigationParameter.Prefix))
            {
                videoVm.NavigationParameter.Prefix = "VIDEO_";
            }

            #endregion
        }

        /// <summary>
        /// 初始化输出格式
        /// </summary>
        /// <param name="videoVm">视频导航栏视图模型</param>
        public static void InitailizedOutputFormat(VideoNavigationViewModel videoVm)
        {
            #region 输出格式设置

            // The format list comes from the software model's collection for video, so which
            // formats appear depends on that configuration rather than on this class.
            videoVm.OutputFormatOptionModels =
                ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(
                    App.SoftwareModel.OutputFormatCollectionForVideo);
            // The saved "Video_Output" value picks the matching option. An unmatched value falls
            // back to the first option in the list.
            OutputFormatOptionModel outputFormatOptionModel = videoVm.OutputFormatOptionModels.FirstOrDefault(
                x => x.OutputFormatMode == LastSettingHelper.ReadValue<OutputFormatEnum>("Video_Output"));

            if (outputFormatOptionModel != null)
            {
                videoVm.NavigationParameter.OutputFormat = outputFormatOptionModel;
            }
            else
            {
                videoVm.NavigationParameter.OutputFormat = videoVm.OutputFormatOptionModels.FirstOrDefault();
            }

            #endregion
        }

        /// <summary>
        /// 初始化命名格式
        /// </summary>
        /// <param name="videoVm">视频导航栏视图模型</param>
        public static void InitailizedNameFormat(VideoNavigationViewModel videoVm)
        {
            #region 命名格式设置

            // Two naming options are offered, numbered first and date-time second.
            videoVm.NameFormatOptionModels = new System.Collections.ObjectModel.ObservableCollection<NameFormatOptionModel>();

            videoVm.NameFormatOptionModels.Add(new NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.Number,
                DisplayKey = "Key_NamedBy_Serial"
            });

            videoVm.NameFormatOptionModels.Add(new NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.DateTime,
                DisplayKey = "Key_NamedBy_DateTime"
            });

            // A saved DateTime selects the second entry. A saved Number, or any value matching
            // neither entry, ends up on the first (Number) entry through the match or the
            // fallback.
            NameFormatOptionModel nameFormatOptionModel = videoVm.NameFormatOptionModels.FirstOrDefault(
                x => x.NameFormatMode == LastSettingHelper.ReadValue<NameFormatEnum>("Video_Names"));

            if (nameFormatOptionModel != null)
            {
                videoVm.NavigationParameter.NameFormat = nameFormatOptionModel;
            }
            else
            {
                videoVm.NavigationParameter.NameFormat = videoVm.NameFormatOptionModels.FirstOrDefault();
            }

            #endregion
        }

        /// <summary>
        /// 写入上次设置
        /// </summary>
        public static void WriteLastSetting()
        {
            // The view model comes from the locator, not from a parameter. If it does not exist
            // yet, nothing is written.
            VideoNavigationViewModel videoVm = ViewModelLocator.GetInstance().VideoNavigationViewModel;
            if (videoVm == null)
            {
                return;
            }

            // These keys mirror the ones read by the Initailized* methods, so the next session
            // restores the same effect, format, prefix and naming. The current folder path is
            // saved under "Video_Path" as well.
            LastSettingHelper.WriteValue("Video_Effect", videoVm.NavigationParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("Video_Output", videoVm.NavigationParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("Video_Prefix", videoVm.NavigationParameter.Prefix);
            LastSettingHelper.WriteValue("Video_Names", videoVm.NavigationParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Video_Path", videoVm.FolderParameter.CurrentFolderPath);

            videoVm.WriteWatermarkAndSubCamera("Video_");
        }

        /// <summary>
        /// 开始视频
        /// </summary>
        /// <param name="obj">视频视图模型</param>
        public static void StartVideo(Object obj)
        {
            // The argument is ignored. Recording always uses the locator's view model with its own
            // navigation value and parameters.
            VideoNavigationViewModel videoVm = ViewModelLocator.GetInstance().VideoNavigationViewModel;
            Start(videoVm, videoVm.Navigation, videoVm.NavigationParameter);
        }

        /// <summary>
        /// 开始录制视频
        /// </summary>
        /// <param name="videoVm">视频导航栏视图模型</param>
        /// <param name="navigaionEunm">导航栏枚举量</param>
        /// <param name="navigationParameter">导航栏参数</param>
        public static void Start(VideoNavigationViewModel videoVm, NavigationEnum navigaionEunm, NavigationParameterModel navigationParameter)
        {
            // The sub-camera flag is read here on the calling thread, so the background task uses
            // the value from the moment recording started even if the toolbar toggle changes
            // later.
            Boolean IsOpenSubCamera = videoVm.ToolBarParameter.IsOpenSubCamera;

            // UpdateServiceModel may change the model through ref or reject it. A false result
            // abandons the start before any folder item, toolbar change or timer exists.
            ServiceModel filePath = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(navigaionEunm, navigationParameter, videoVm.ToolBarParameter, "");
            if (!videoVm.UpdateServiceModel(ref filePath))
            {
                return;
            }

            // The final path is computed once. It is stored on the model for the folder event and
            // also captured by the background task as dstPath.
            String dstPath = PathHelper.GetFinalFilePath(filePath, false, false);
            filePath.DstPath = dstPath;
            Int32 videoFormat = filePath.OutputInfo.VideoOutputFormatConvert();

            // The folder view gets a new item marked as processing under a fresh key. That key is
            // remembered so the failure or stop path can end processing of the same item.
            String key = PathHelper.GetItemKey();
            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(key) { ItemPath = filePath.DstPath, IsProcess = true });
            folderPreview = key;

            // The toolbar switches to the stop button. IsCanStop starts false, so stopping stays
            // blocked until the countdown reaches the minimum record time.
            videoVm.StopVideoVisibility = Visibility.Visible;
            videoVm.StartVideoVisibility = Visibility.Collapsed;
            videoVm.IsTiming = true;
            videoVm.IsImageProcess = true;
            videoVm.IsCanStop = false;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = videoVm.IsTiming, IsVideoing = true });
            // The countdown starts before the recording call, so the timer and blinking already
            // run while StartVideo is still pending on the task.
            CountdownTimeStart(videoVm);

            Task.Factory.StartNew(() =>
            {
                Boolean flag = false;
                try
                {
                    // A configured rate outside 1 to 20 is replaced with 7. For example, 0 or 30
                    // becomes 7, while 20 is kept.
                    Int32 recordRate = App.SoftwareModel.RecordRate;
                    if (recordRate <= 0 || recordRate > 20)
                    {
                        recordRate = 7;
                    }
                    // With the sub camera open, its position and size from VideoParameter are
                    // passed on; otherwise all four values are 0.
                    if (IsOpenSubCamera)
                    {
                        VideoParameterModel videoParameter = videoVm.VideoParameter;
                        flag = videoVm.VideoManager.StartVideo(dstPath, videoFormat, recordRate
                            , videoParameter.SubCameraTopX, videoParameter.SubCameraTopY
                            , videoParameter.SubCameraWidth, videoParameter.SubCameraHeight, 25);
                    }
                    else
                    {
                        flag = videoVm.VideoManager.StartVideo(dstPath, videoFormat, recordRate, 0d, 0d, 0d, 0d, 25);
                    }
                }
                catch (Exception ex)
                {
                    // On an exception the toolbar and timing state are reset on the UI thread. The
                    // countdown worker is cancelled in the continuation.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        videoVm.IsTiming = false;
                        videoVm.IsImageProcess = false;
                        EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = videoVm.IsTiming, IsVideoing = false });
                        videoVm.StopVideoVisibility = Visibility.Collapsed;
                        videoVm.StartVideoVisibility = Visibility.Visible;
                        videoVm.TimeSpan = new TimeSpan();
                    }));
                    flag = false;
                    LogHelper.LogError(ex);
                }
                // The result is true only when StartVideo returned true without throwing.
                return flag;
            }).ContinueWith((Task<Boolean> startSucess) =>
            {
                // The continuation runs once the task finishes. Because the task body catches its
                // own exceptions, reading Result here yields the flag. On success, the start is
                // announced on the UI thread with the current folder path.
                if (startSucess.Result)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        EventAggregator<VideoRecordStatusChangedEventArg>.Instance.Publish(null,
                            new VideoRecordStatusChangedEventArg()
                            {
                                VideoRecordingPath = videoVm.FolderParameter.CurrentFolderPath,
                                IsBegin = true
                            });
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Setting WorkerCalcel to true ends the countdown loop. This branch also
                        // closes the folder item, restores the start button, zeroes the elapsed
                        // time and hides the recording indicator. After an exception, it repeats
                        // part of what the catch block already reset.
                        videoVm.WorkerCalcel = true;
                        videoVm.IsTiming = false;
                        videoVm.IsImageProcess = false;
                        EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = videoVm.IsTiming, IsVideoing = false });
                        EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderPreview, true));
                        videoVm.StopVideoVisibility = Visibility.Collapsed;
                        videoVm.StartVideoVisibility = Visibility.Visible;
                        videoVm.TimeSpan = new TimeSpan();
                        videoVm.StartedUI = Visibility.Collapsed;
                    }));
                }
            });
        }

        /// <summary>
        /// 停止录制视频
        /// </summary>
        /// <param name="obj">视频视图模型</param>
        public static void StopVideo(Object obj)
        {
            try
            {
                // An argument that is not a VideoNavigationViewModel arrives as null. Any
                // exception from the stop is logged here and not rethrown.
                StopVideo(obj as VideoNavigationViewModel);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// 停止视频录制
        /// </summary>
        /// <param name="videoVm">视频导航栏视图模型</param>
        public static void StopVideo(VideoNavigationViewModel videoVm)
        {
            // The IsTiming and IsCanStop checks only apply while the main scene shows video and
            // the software is not closing. During shutdown, or when video is not shown, the stop
            // proceeds even before the minimum time or when nothing is timing.
            if (ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsVideoShow 
                && !CommoMainViewModelService.SoftClosing)
            {
                if (!videoVm.IsTiming)
                {
                    return;
                }
                if (!videoVm.IsCanStop)
                {
                    return;
                }
            }


            Task.Factory.StartNew(() =>
            {
                // The device stop blocks on a worker thread. Afterwards IsBeingSaved is set and
                // commands are requeried, so CanStopVideo disables the stop button while saving.
                DeviceOpManager.StopVideo(videoVm.VideoManager.MainDeviceScene);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    videoVm.IsBeingSaved = true;
                    CommandManager.InvalidateRequerySuggested();
                }));
            }).ContinueWith((Task x) =>
            {
                // With default options, this continuation runs even if the device stop throws, so
                // the UI is reset in both cases. BeginInvoke queues the reset without blocking the
                // worker thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    videoVm.IsTiming = false;
                    videoVm.IsImageProcess = false;
                    EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = videoVm.IsTiming });
                    EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderPreview, true));

                    //设置工具栏
                    videoVm.StopVideoVisibility = Visibility.Collapsed;
                    videoVm.StartVideoVisibility = Visibility.Visible;
                    // Setting WorkerCalcel to true makes the countdown loop exit on its next
                    // check, within about 100 ms.
                    videoVm.WorkerCalcel = true;
                    videoVm.TimeSpan = new TimeSpan();
                    videoVm.StartedUI = Visibility.Collapsed;
                    videoVm.IsBeingSaved = false;

                    //更新文件夹资源管理中文件的大小
                    EventAggregator<FolderLoadFileSizeEventArg>.Instance.Publish(null,
                                   new FolderLoadFileSizeEventArg() { ItemKey = folderPreview });

                    // An empty path with IsBegin false marks the end of recording for subscribers.
                    EventAggregator<VideoRecordStatusChangedEventArg>.Instance.Publish(null,
                        new VideoRecordStatusChangedEventArg() { VideoRecordingPath = String.Empty, IsBegin = false });
                }));

            });
        }

        /// <summary>
        /// 录制时间计时开始
        /// </summary>
        private static void CountdownTimeStart(VideoNavigationViewModel videoVm)
        {
            // The minimum record time in seconds. Stopping is refused until the elapsed seconds
            // reach this value, and the stop button text counts down toward it.
            Int32 maxSecond = IocContainer.Resolve<IVideoMinRecordTime>().GetMinRecordTime();

            // A new worker is created on each Start, and the handlers below are attached to that
            // instance only.
            videoVm.Worker = new BackgroundWorker();
            videoVm.Worker.WorkerReportsProgress = true;
            videoVm.Worker.WorkerSupportsCancellation = true;

            videoVm.Worker.DoWork += (s, e) =>
            {
                // The flag is cleared at the start of each run, so a true value left over from the
                // previous session does not end this loop at once.
                videoVm.WorkerCalcel = false;
                Int32 i = 0;
                // The progress value -1 marks this first report, which shows the full countdown on
                // the stop button.
                videoVm.Worker.ReportProgress(-1, videoVm.TimeSpan);
                while (!videoVm.WorkerCalcel)
                {
                    // Each pass sleeps 100 ms and i cycles through 0 to 9, so one second is added
                    // on every tenth pass. Seconds 1, 2, … are added at passes 10, 20, and so on.
                    i = (i + 1) % 10;
                    if (i == 0)
                    {
                        videoVm.TimeSpan = videoVm.TimeSpan.Add(TimeSpan.FromSeconds(1));
                        if (!videoVm.IsCanStop)
                        {
                            // Reports the remaining seconds while stopping is still blocked. With
                            // maxSecond 5, the reports are 4, 3, 2, 1 and then 0 at the fifth
                            // second; the handler shows 0 as the plain stop label.
                            videoVm.Worker.ReportProgress(i, maxSecond - videoVm.TimeSpan.Seconds);
                        }
                    }
                    // Seconds is the seconds component of the elapsed TimeSpan. Once it equals
                    // maxSecond, stopping is allowed and commands are requeried so the stop button
                    // enables.
                    if (videoVm.TimeSpan.Seconds == maxSecond)
                    {
                        videoVm.IsCanStop = true;
                        ApplicationHelper.Invoke(() => { CommandManager.InvalidateRequerySuggested(); });
                    }
                    // i is 0 or 5 twice per ten passes, so the recording indicator toggles between
                    // visible and hidden about every 500 ms.
                    if (i % 5 == 0)
                    {
                        videoVm.StartedUI = videoVm.StartedUI == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
                    }
                    System.Threading.Thread.Sleep(100);
                }
            };

            videoVm.Worker.ProgressChanged += (s, e) =>
            {
                // A negative progress value only comes from the first report, which shows the full
                // maxSecond in brackets.
                if (e.ProgressPercentage < 0)
                {
                    videoVm.StopVideoButtonText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"] + "(" + maxSecond + ")";
                    return;
                }
                // A remaining value of 0 means the minimum time has been reached. The brackets are
                // dropped and commands are requeried.
                if (e.UserState.ToString() == "0")
                {
                    ApplicationHelper.Invoke(() =>
                    {
                        videoVm.StopVideoButtonText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];
                        CommandManager.InvalidateRequerySuggested();
                    });
                    return;
                }

                // Any other value shows the remaining seconds in brackets after the localized stop
                // text.
                ApplicationHelper.Invoke(() =>
                {
                    videoVm.StopVideoButtonText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"] + "(" + e.UserState.ToString() + ")";
                    CommandManager.InvalidateRequerySuggested();
                });
            };
            videoVm.Worker.RunWorkerAsync();
        }

        /// <summary>
        /// 是否允许开始录制视频
        /// </summary>
        /// <param name="arg">参数</param>
        /// <returns>是否允许开始录制视频</returns>
        public static Boolean CanVideo(Object arg)
        {
            // A null argument, or any object that is not the video view model, disables recording.
            if (arg == null)
            {
                return false;
            }

            VideoNavigationViewModel vm = arg as VideoNavigationViewModel;
            if (vm == null)
            {
                return false;
            }

            // Recording is allowed only when the main camera is enabled, capture is globally
            // permitted, the main scene shows video and the view model's own capture-button check
            // passes.
            return vm.VideoManager.IsMainCameraEnable 
                && MainViewModelService.IsCanCapture
                && vm.VideoManager.MainDeviceScene.IsVideoShow
                && vm.CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// 是否允许停止录制
        /// </summary>
        /// <param name="arg">参数</param>
        /// <returns>是否允许停止录制</returns>
        public static Boolean CanStopVideo(Object arg)
        {
            if (arg == null)
            {
                return false;
            }

            VideoNavigationViewModel vm = arg as VideoNavigationViewModel;
            if (vm == null)
            {
                return false;
            }

            // Stopping is allowed only after the minimum record time has been reached and while no
            // save is in progress.
            return !vm.IsBeingSaved && vm.IsCanStop;
        }

        /// <summary>
        /// 文件夹太小事件
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="ergs">参数</param>
        public static void FolderTooSmall(Object sender, FolderTooSmallEventArg ergs)
        {

        }
        #endregion
    }
}
