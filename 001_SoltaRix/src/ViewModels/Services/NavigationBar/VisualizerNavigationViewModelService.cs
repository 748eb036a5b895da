using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Helpers.Record;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.SubWindows;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.ViewModels.Visualizer;
using LanleVel.Log;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    /// <summary>
    /// 展台导航栏视图模型服务: settings, snapshots, stop-motion frames, recording and the capture
    /// mode of the visualizer.
    /// </summary>
    public class VisualizerNavigationViewModelService
    {
        #region 变量

        /// <summary>
        /// Folder-list key of each snapshot being captured, by its temp source path.
        /// </summary>
        private static Dictionary<string, string> snapshotItemKeys = new Dictionary<string, string>();

        /// <summary>
        /// Folder-list key of the running recording.
        /// </summary>
        private static string recordItemKey;

        /// <summary>
        /// Whether the running recording takes the screen (whiteboard, compare) or the camera.
        /// </summary>
        private static bool isScreenRecording;

        private static bool isStopping;

        #endregion

        #region 初始化与配置

        /// <summary>
        /// 初始化展台导航栏视图模型
        /// </summary>
        public static void InitializedModel(VisualizerNavigationViewModel visualizerVm)
        {
            visualizerVm.Navigation = NavigationEnum.Visualizer;
            // The visualizer parameter is the navigation parameter, so the service model factory
            // reads the photo settings from it.
            visualizerVm.VisualizerParameter = new VisualizerParameterModel() { ResolutionType = ResolutionTypeEnum.Normal };
            visualizerVm.NavigationParameter = visualizerVm.VisualizerParameter;
            // InitModel reads the folder under "Visualizer_Path" and sets VideoManager.
            visualizerVm.InitModel();
            visualizerVm.IsLicense = visualizerVm.VideoManager.IsLicense;
        }

        /// <summary>
        /// 初始化命名规则、输出格式、压缩和前缀, from the keys the visualizer settings read and
        /// WriteLastSetting writes.
        /// </summary>
        public static void InitailizedParameter(VisualizerNavigationViewModel visualizerVm)
        {
            VisualizerParameterModel parameter = visualizerVm.VisualizerParameter;

            visualizerVm.NameFormatOptionModels = new ObservableCollection<NameFormatOptionModel>();
            visualizerVm.NameFormatOptionModels.Add(new NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.Number,
                DisplayKey = "Key_NamedBy_Serial"
            });
            visualizerVm.NameFormatOptionModels.Add(new NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.DateTime,
                DisplayKey = "Key_NamedBy_DateTime"
            });
            parameter.NameFormat = NavigationHelper.GetNameFormatOptionByKey(visualizerVm.NameFormatOptionModels, "Visualizer_Names");
            parameter.RecordNameFormat = NavigationHelper.GetNameFormatOptionByKey(visualizerVm.NameFormatOptionModels, "Visualizer_RecordNames");
            parameter.NameFormatForSM = NavigationHelper.GetNameFormatOptionByKey(visualizerVm.NameFormatOptionModels, "Visualizer_StopMotion_NameFormat");

            visualizerVm.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(
                App.SoftwareModel.OutputFormatCollectionForVisualizer);
            parameter.OutputFormat = NavigationHelper.GetOutputOptionByKey(visualizerVm.OutputFormatOptionModels, "Visualizer_OutPut");

            // Recording and stop-motion export share the video format list.
            ObservableCollection<OutputFormatOptionModel> videoFormats = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(
                App.SoftwareModel.OutputFormatCollectionForVisualizerVideo);
            parameter.OutputFormatForVideo = NavigationHelper.GetOutputOptionByKey(videoFormats, "Visualizer_OutputVideo");
            parameter.StopMotionOutputFormat = NavigationHelper.GetOutputOptionByKey(videoFormats, "Visualizer_StopMotion_Output");

            parameter.CurRecordCompresstionModel = new CompressionOptionModel()
            {
                CompressionType = LastSettingHelper.ReadValue<CompressionEnum>("Visualizer_CompressionVideo")
            };
            parameter.CurSMCompression = new CompressionOptionModel()
            {
                CompressionType = LastSettingHelper.ReadValue<CompressionEnum>("Visualizer_StopMotion_Quality")
            };

            // An empty saved prefix falls back to the defaults the settings dialog resets to.
            parameter.Prefix = ReadPrefix("Visualizer_Prefix", "IMG_");
            parameter.PrefixForVideo = ReadPrefix("Visualizer_RecordPrefix", "VIDEO_");
            parameter.PrefixForSM = ReadPrefix("Visualizer_StopMotion_Prefix", "VIDEO_");
        }

        private static string ReadPrefix(string key, string defaultPrefix)
        {
            string prefix = LastSettingHelper.ReadValue<string>(key);
            return string.IsNullOrEmpty(prefix) ? defaultPrefix : prefix;
        }

        /// <summary>
        /// 写入上次设置
        /// </summary>
        public static void WriteLastSetting(VisualizerNavigationViewModel visualizerVm)
        {
            if (visualizerVm == null)
            {
                return;
            }

            VisualizerParameterModel parameter = visualizerVm.VisualizerParameter;
            LastSettingHelper.WriteValue("Visualizer_Names", parameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Visualizer_RecordNames", parameter.RecordNameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Visualizer_StopMotion_NameFormat", parameter.NameFormatForSM.NameFormatMode);
            LastSettingHelper.WriteValue("Visualizer_OutPut", parameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("Visualizer_OutputVideo", parameter.OutputFormatForVideo.OutputFormatMode);
            LastSettingHelper.WriteValue("Visualizer_StopMotion_Output", parameter.StopMotionOutputFormat.OutputFormatMode);
            // The settings dialog may hand over no compression when a saved value matched none.
            if (parameter.CurRecordCompresstionModel != null)
            {
                LastSettingHelper.WriteValue("Visualizer_CompressionVideo", parameter.CurRecordCompresstionModel.CompressionType);
            }
            if (parameter.CurSMCompression != null)
            {
                LastSettingHelper.WriteValue("Visualizer_StopMotion_Quality", parameter.CurSMCompression.CompressionType);
            }
            LastSettingHelper.WriteValue("Visualizer_Prefix", parameter.Prefix);
            LastSettingHelper.WriteValue("Visualizer_RecordPrefix", parameter.PrefixForVideo);
            LastSettingHelper.WriteValue("Visualizer_StopMotion_Prefix", parameter.PrefixForSM);
            LastSettingHelper.WriteValue("Visualizer_Path", visualizerVm.FolderParameter.CurrentFolderPath);
        }

        #endregion

        #region 拍摄模式

        /// <summary>
        /// Publishes the capture mode the user picked. Picking the mode already in use publishes
        /// nothing, since every switch reopens the camera.
        /// </summary>
        public static bool SwitchCaptureType(object sender, CaptureType currentType, CaptureType captureType)
        {
            if (currentType == captureType)
            {
                return false;
            }

            EventAggregator<CaptureTypeChangedEventArg>.Instance.Publish(sender, new CaptureTypeChangedEventArg()
            {
                CaptureType = captureType
            });
            return true;
        }

        #endregion

        #region 拍照

        /// <summary>
        /// The camera taken: the one selected in the visualizer, else the first one; null without
        /// a camera.
        /// </summary>
        private static MainDevice GetSelectedDevice()
        {
            DeviceListOps deviceListOps = DeviceListOps.Instance;
            if (deviceListOps.DeviceList == null || deviceListOps.DeviceList.Count <= 0)
            {
                return null;
            }
            return deviceListOps.CurSelectedDevice ?? deviceListOps.DeviceList.FirstOrDefault();
        }

        /// <summary>
        /// Capture needs the licence, the capture gate open, no capture or recording running, and
        /// a camera unless the whiteboard canvas is taken.
        /// </summary>
        public static bool CanCapture(VisualizerNavigationViewModel visualizerVm)
        {
            return visualizerVm.IsLicense
                && MainViewModelService.IsCanCapture
                && !visualizerVm.Capturing
                && !visualizerVm.IsRecording
                && (visualizerVm.IsWhiteBorder || GetSelectedDevice() != null);
        }

        /// <summary>
        /// 拍照: the licence and the other conditions of CanCapture are checked here too, since
        /// area capture calls this without a command.
        /// </summary>
        public static void Capture(VisualizerNavigationViewModel visualizerVm, CaptureType captureType, Int32Rect rect)
        {
            if (!CanCapture(visualizerVm))
            {
                return;
            }

            VisualizerViewModel visualizerViewModel = ViewModelLocator.GetInstance().VisualizerViewModel;
            // Selects the camera of the current pane, which ManualCapture and CaptureM take.
            visualizerViewModel.PreCapture();

            switch (captureType)
            {
                case CaptureType.UICapture:
                case CaptureType.AeraCapture:
                    CaptureCanvas(visualizerVm, visualizerViewModel, captureType, rect);
                    break;
                case CaptureType.StopMotion:
                    CaptureStopMotionFrame(visualizerVm);
                    break;
                default:
                    if (GetSelectedDevice() == null)
                    {
                        return;
                    }
                    ServiceModel service = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(
                        visualizerVm.Navigation, visualizerVm.VisualizerParameter, visualizerVm.ToolBarParameter);
                    service.captureType = captureType;
                    service.AreaCaptureRect = rect;
                    visualizerVm.ExcuteAction(visualizerVm.Navigation, visualizerVm.VisualizerParameter, visualizerVm.ToolBarParameter, service);
                    break;
            }
        }

        /// <summary>
        /// The file a capture is saved as: in the service's folder, named by its prefix and name
        /// format, with its output format's extension (PathHelper's rules). Returns the capture's
        /// folder-list entry, shown as processing until the file is written.
        /// </summary>
        public static FolderAddItemEventArg CreateOutputFile(ServiceModel service, bool isImage)
        {
            service.DstPath = PathHelper.GetFinalFilePath(service);
            service.IsImage = isImage;
            return new FolderAddItemEventArg(PathHelper.GetItemKey())
            {
                ItemPath = service.DstPath,
                IsImage = isImage,
                IsProcess = true
            };
        }

        /// <summary>
        /// 拍照前: names the snapshot's file and adds it to the folder list as processing.
        /// </summary>
        public static bool BeforeCapture(ServiceModel service, VisualizerNavigationViewModel visualizerVm)
        {
            try
            {
                if (!visualizerVm.UpdateServiceModel(ref service))
                {
                    return false;
                }

                FolderAddItemEventArg folderItem = CreateOutputFile(service, true);
                lock (snapshotItemKeys)
                {
                    snapshotItemKeys[service.SrcPath] = folderItem.ItemKey;
                }
                EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, folderItem);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 拍照: the selected camera writes its frame to the temp source path, through the
        /// per-device capture, since the main scene stays closed in the visualizer.
        /// </summary>
        public static bool CaptureM(ServiceModel service, VisualizerNavigationViewModel visualizerVm)
        {
            MainDevice device = GetSelectedDevice();
            if (device == null)
            {
                return false;
            }
            return visualizerVm.VideoManager.GetCapturePicture(service.SrcPath, device.CurrentDevice);
        }

        /// <summary>
        /// 拍照后: writes the captured frame in the output format and ends the folder entry, or
        /// removes the entry when no frame was captured. ManualCapture calls this whatever CaptureM
        /// returned.
        /// </summary>
        public static void AfterCapture(ServiceModel service, VisualizerNavigationViewModel visualizerVm)
        {
            string itemKey;
            lock (snapshotItemKeys)
            {
                if (!snapshotItemKeys.TryGetValue(service.SrcPath, out itemKey))
                {
                    return;
                }
                snapshotItemKeys.Remove(service.SrcPath);
            }

            bool isWritten = false;
            try
            {
                if (File.Exists(service.SrcPath))
                {
                    WriteOutputImage(service.SrcPath, service);
                    isWritten = File.Exists(service.DstPath);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }

            ApplicationHelper.BeginInvoke(() =>
            {
                if (isWritten)
                {
                    EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(itemKey, true));
                }
                else
                {
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(itemKey));
                }
            });
        }

        /// <summary>
        /// Writes the picture file srcPath to the service's DstPath in its output format.
        /// </summary>
        private static void WriteOutputImage(string srcPath, ServiceModel service)
        {
            IntPtr image = ImageProcessHelper.LoadImage(srcPath);
            if (image == IntPtr.Zero)
            {
                return;
            }
            try
            {
                IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(image, service.DstPath,
                    service.OutputInfo.OutputFormat, service.xDPI, service.yDPI);
            }
            finally
            {
                ImageProcessHelper.ReleaseImage(image);
            }
        }

        /// <summary>
        /// Takes the whiteboard canvas, whole or only inside rect, and saves it like a snapshot.
        /// </summary>
        private static void CaptureCanvas(VisualizerNavigationViewModel visualizerVm, VisualizerViewModel visualizerViewModel, CaptureType captureType, Int32Rect rect)
        {
            try
            {
                ServiceModel service = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(
                    visualizerVm.Navigation, visualizerVm.VisualizerParameter, visualizerVm.ToolBarParameter);
                service.captureType = captureType;
                service.AreaCaptureRect = rect;
                if (!visualizerVm.UpdateServiceModel(ref service))
                {
                    return;
                }

                if (!Directory.Exists(Path.GetDirectoryName(service.SrcPath)))
                {
                    PathHelper.CreateTemplePath(visualizerVm.Navigation);
                }
                visualizerViewModel.CaptureCanvas(rect, captureType == CaptureType.AeraCapture, service.SrcPath);
                // No file means no canvas was showing or the area lay outside it.
                if (!File.Exists(service.SrcPath))
                {
                    return;
                }

                FolderAddItemEventArg folderItem = CreateOutputFile(service, true);
                WriteOutputImage(service.SrcPath, service);
                if (!File.Exists(service.DstPath))
                {
                    return;
                }
                folderItem.InitalizationWhenExistFile(service.DstPath, true);
                EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, folderItem);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// 定格动画拍照: the frame goes to the stop-motion folder, and the stop-motion list adds it
        /// as a new shot.
        /// </summary>
        private static void CaptureStopMotionFrame(VisualizerNavigationViewModel visualizerVm)
        {
            MainDevice device = GetSelectedDevice();
            if (device == null)
            {
                return;
            }

            string directory = StopMotionViewModel.FileDirectory;
            string framePath = Path.Combine(directory, Guid.NewGuid().ToString().ToUpper() + ".jpg");
            visualizerVm.Capturing = true;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    return visualizerVm.VideoManager.GetCapturePicture(framePath, device.CurrentDevice);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                    return false;
                }
            }).ContinueWith((Task<bool> captured) =>
            {
                ApplicationHelper.BeginInvoke(() =>
                {
                    visualizerVm.Capturing = false;
                    if (captured.Result && File.Exists(framePath))
                    {
                        EventAggregator<SMShotCountChangedEventArg>.Instance.Publish(visualizerVm, new SMShotCountChangedEventArg()
                        {
                            Type = 0,
                            ImgPath = framePath
                        });
                    }
                    CommandManager.InvalidateRequerySuggested();
                });
            });
        }

        #endregion

        #region 录像

        /// <summary>
        /// Recording needs the licence, the capture gate open, nothing else running, and a camera
        /// unless the screen is recorded.
        /// </summary>
        public static bool CanStartVideo(VisualizerNavigationViewModel visualizerVm)
        {
            return visualizerVm.IsLicense
                && MainViewModelService.IsCanCapture
                && !visualizerVm.IsRecording
                && !visualizerVm.Capturing
                && (IsScreenRecord(visualizerVm) || GetSelectedDevice() != null);
        }

        /// <summary>
        /// Whiteboard and compare views are recorded from the screen, where their content is drawn;
        /// the plain view records the camera.
        /// </summary>
        private static bool IsScreenRecord(VisualizerNavigationViewModel visualizerVm)
        {
            return visualizerVm.IsWhiteBorder || visualizerVm.IsCompareModel;
        }

        /// <summary>
        /// The encoder value of a compression choice, as for the stop-motion export: Standard 23,
        /// High 38, Low 5.
        /// </summary>
        private static int GetRecordQuality(CompressionOptionModel compression)
        {
            if (compression == null)
            {
                return 23;
            }
            switch (compression.CompressionType)
            {
                case CompressionEnum.High:
                    return 38;
                case CompressionEnum.Low:
                    return 5;
                default:
                    return 23;
            }
        }

        /// <summary>
        /// The microphone chosen in the settings, or -1 (no sound) when the microphone is off.
        /// </summary>
        private static int GetAudioIndex(VisualizerNavigationViewModel visualizerVm)
        {
            if (!visualizerVm.IsOpenMicroForVideoDesk || visualizerVm.VideoManager.CurrentAudioDevice == null)
            {
                return -1;
            }
            return VRecordHelper.g_vectorAudioMDeviceList.IndexOf(visualizerVm.VideoManager.CurrentAudioDevice.DisplayName);
        }

        /// <summary>
        /// 开始录像: names the video by the record settings, shows it in the folder list as
        /// processing and starts the recorder off the UI thread. Stopping waits for the minimum
        /// record time.
        /// </summary>
        public static void StartVideo(VisualizerNavigationViewModel visualizerVm)
        {
            if (!CanStartVideo(visualizerVm))
            {
                return;
            }

            VisualizerViewModel visualizerViewModel = ViewModelLocator.GetInstance().VisualizerViewModel;
            visualizerViewModel.PreCapture();

            ServiceModel service = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(
                visualizerVm.Navigation, visualizerVm.VisualizerParameter, visualizerVm.ToolBarParameter);
            VisualizerParameterModel parameter = visualizerVm.VisualizerParameter;
            service.captureType = CaptureType.Record;
            service.OutputInfo.NameFormat = parameter.RecordNameFormat.NameFormatMode;
            service.OutputInfo.OutputFormat = parameter.OutputFormatForVideo.OutputFormatMode;
            service.OutputInfo.Prefix = parameter.PrefixForVideo;
            service.SubCameraTopX = visualizerViewModel.GetSubCameraTopx();
            service.SubCameraTopY = visualizerViewModel.GetSubCameraTopY();
            if (!visualizerVm.UpdateServiceModel(ref service))
            {
                return;
            }

            FolderAddItemEventArg folderItem = CreateOutputFile(service, false);
            string dstPath = service.DstPath;
            bool isScreen = IsScreenRecord(visualizerVm);
            int audioIndex = GetAudioIndex(visualizerVm);
            int quality = GetRecordQuality(parameter.CurRecordCompresstionModel);

            int left = 0, top = 0, right = 0, bottom = 0;
            List<BaseDevice> devices = new List<BaseDevice>();
            int width = 0, height = 0;
            bool isRecordSubCamera = false;
            if (isScreen)
            {
                Window window = Application.Current.MainWindow;
                Point leftTop = window.PointToScreen(new Point(0, 0));
                Point rightBottom = window.PointToScreen(new Point(window.ActualWidth, window.ActualHeight));
                left = (int)leftTop.X;
                top = (int)leftTop.Y;
                right = (int)rightBottom.X;
                bottom = (int)rightBottom.Y;
            }
            else
            {
                MainDevice device = GetSelectedDevice();
                devices.Add(device);
                if (device.CurrentResolution != null)
                {
                    width = device.CurrentResolution.Width;
                    height = device.CurrentResolution.Height;
                }
                // The picture-in-picture camera is recorded into the corner when it shows.
                var pipCamera = visualizerViewModel.PIPCamera;
                if (VRecordHelper.IsRecordSubCamera && pipCamera != null && pipCamera.IsSubCameraVisible && pipCamera.CurSubDevice != null)
                {
                    MainDevice subDevice = DeviceListOps.Instance.DeviceList.FirstOrDefault(o => o != device && o.CurrentDevice.Key == pipCamera.CurSubDevice.Key);
                    if (subDevice != null)
                    {
                        devices.Add(subDevice);
                        isRecordSubCamera = true;
                    }
                }
            }

            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, folderItem);
            recordItemKey = folderItem.ItemKey;
            isScreenRecording = isScreen;

            visualizerVm.IsRecording = true;
            visualizerVm.IsCanStop = false;
            visualizerVm.RecordTimer.Interval = TimeSpan.FromSeconds(IocContainer.Resolve<IVideoMinRecordTime>().GetMinRecordTime());
            visualizerVm.RecordTimer.Start();
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = true, IsVideoing = true });
            // The camera and its resolution stay as they are while recording.
            EventAggregator<DevsAndResolutionsEnableEventArg>.Instance.Publish(visualizerVm, new DevsAndResolutionsEnableEventArg()
            {
                IsDisableDevChange = true,
                IsDisableResolutionChange = true
            });

            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (isScreen)
                    {
                        return VRecordHelper.Instance.StartRecordScreen(dstPath, audioIndex, left, top, right, bottom);
                    }
                    return VRecordHelper.Instance.StartMultiRecord(devices, dstPath, audioIndex, width, height, isRecordSubCamera, quality);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                    return false;
                }
            }).ContinueWith((Task<bool> started) =>
            {
                ApplicationHelper.BeginInvoke(() =>
                {
                    if (started.Result)
                    {
                        EventAggregator<VideoRecordStatusChangedEventArg>.Instance.Publish(null, new VideoRecordStatusChangedEventArg()
                        {
                            VideoRecordingPath = visualizerVm.FolderParameter.CurrentFolderPath,
                            IsBegin = true
                        });
                        return;
                    }

                    // A recorder that did not start leaves no file: the entry goes and the bar is
                    // idle again.
                    visualizerVm.RecordTimer.Stop();
                    visualizerVm.IsRecording = false;
                    visualizerVm.IsCanStop = true;
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(folderItem.ItemKey));
                    EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = false });
                    EventAggregator<DevsAndResolutionsEnableEventArg>.Instance.Publish(visualizerVm, new DevsAndResolutionsEnableEventArg()
                    {
                        IsDisableDevChange = false,
                        IsDisableResolutionChange = false
                    });
                    CommandManager.InvalidateRequerySuggested();
                });
            });
        }

        /// <summary>
        /// 停止录像 by the user: only once the minimum record time has passed.
        /// </summary>
        public static void StopVideo(VisualizerNavigationViewModel visualizerVm)
        {
            if (!visualizerVm.IsRecording || !visualizerVm.IsCanStop)
            {
                return;
            }
            StopRecording(visualizerVm);
        }

        /// <summary>
        /// Stops the running recording at once, from any thread, ends its folder entry and frees
        /// the camera and resolution choice again. The returned task ends when the recorder has
        /// closed the file; it is null when nothing was recording.
        /// </summary>
        public static Task StopRecording(VisualizerNavigationViewModel visualizerVm)
        {
            if (!visualizerVm.IsRecording || isStopping)
            {
                return null;
            }
            isStopping = true;
            bool isScreen = isScreenRecording;
            string itemKey = recordItemKey;
            ApplicationHelper.BeginInvoke(() => visualizerVm.RecordTimer.Stop());

            // The recorders block until the file is closed, so they stop off the UI thread.
            Task stopTask = Task.Factory.StartNew(() =>
            {
                if (isScreen)
                {
                    VRecordHelper.Instance.StopRecordScreen();
                }
                else
                {
                    VRecordHelper.Instance.StopMultiRecord();
                }
            });
            stopTask.ContinueWith((Task stopped) =>
            {
                if (stopped.Exception != null)
                {
                    LogHelper.LogError(stopped.Exception);
                }
                ApplicationHelper.BeginInvoke(() =>
                {
                    visualizerVm.IsRecording = false;
                    visualizerVm.IsCanStop = true;
                    isStopping = false;

                    EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(itemKey, true));
                    EventAggregator<FolderLoadFileSizeEventArg>.Instance.Publish(null, new FolderLoadFileSizeEventArg() { ItemKey = itemKey });
                    EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = false });
                    EventAggregator<DevsAndResolutionsEnableEventArg>.Instance.Publish(visualizerVm, new DevsAndResolutionsEnableEventArg()
                    {
                        IsDisableDevChange = false,
                        IsDisableResolutionChange = false
                    });
                    EventAggregator<VideoRecordStatusChangedEventArg>.Instance.Publish(null, new VideoRecordStatusChangedEventArg()
                    {
                        VideoRecordingPath = string.Empty,
                        IsBegin = false
                    });
                    CommandManager.InvalidateRequerySuggested();
                });
            });
            return stopTask;
        }

        /// <summary>
        /// 录像计时: the minimum record time has passed, so stopping is allowed.
        /// </summary>
        public static void RecordTimerTick(VisualizerNavigationViewModel visualizerVm)
        {
            visualizerVm.RecordTimer.Stop();
            visualizerVm.IsCanStop = true;
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion
    }
}
