using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using SoltaRix.Enums;
using SoltaRix.Enums.VideoManager;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.StatusBar;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.VideoManager;
using SoltaRix.Models.Visualizer;
using SoltaRix.Services;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.Services.SubWindows;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using PreViewControl;

namespace SoltaRix.ViewModels.Visualizer
{
    public partial class VisualizerViewModel : BaseViewModel, ISizeOptionModel
    {
        #region 构造

        /// <summary>
        /// Runs after the base constructor, so InitializedAttribute, InitializedCommand and the
        /// first RegisterLanguageHandle have already run when the collections are made here.
        /// </summary>
        public VisualizerViewModel()
        {
            VisualizerModels = new ObservableCollection<VisualizerModel>();
            MainDevices = new ObservableCollection<DeviceModel>();
            SplitLineModels = new ObservableCollection<string>();
            PIPCamera = new VisualPIPCameraModel();
            AerialModel = new AerialModel();
            // The preview starts in plain snapshot mode, so the first resolution change does not
            // take the recording (H.264) path.
            CurrentCaptureType = CaptureType.Normal;
            // An empty pane stands until a camera is shown, so the tabs have a current pane
            // whatever the devices; a camera found later replaces it (DeviceStateChangedEvent).
            AddMainFrame(null);
            CurVisualModel = VisualizerModels[0].SubItems[0];
        }

        #endregion

        #region 字段

        /// <summary>
        /// True until the first capture; PreCapture then shows the folder and the toolbar once.
        /// </summary>
        private bool isFirstClick = true;

        /// <summary>
        /// Steps of the lamp: 0 off, then the three levels the SDK accepts (1 to 3).
        /// </summary>
        private const int LampLevelCount = 4;

        /// <summary>
        /// VideoProcAmp parameter of camGet/SetVideoParameter for the brightness; the backlight
        /// commands use 8 in the same numbering.
        /// </summary>
        private const int BrightnessParameter = 0;

        /// <summary>
        /// Set by a mouse press on a frame, so the following mouse-up is not taken for the drop of
        /// a file dragged from the folder.
        /// </summary>
        private bool isFramePressed;

        private bool isMouseMoving;

        private int touchId = -1;

        /// <summary>
        /// The frame whose device was last asked to focus; it shows the focus animation.
        /// </summary>
        private VisualizerModel focusItem;

        /// <summary>
        /// Devices whose VideoFrame changes are followed for the WPF frames, the aerial view and
        /// the picture-in-picture view.
        /// </summary>
        private readonly List<MainDevice> watchedDevices = new List<MainDevice>();

        #endregion

        #region 尺寸

        public void InitCtrSize()
        {
            LeftToolBarWidth = CtrSizeSvc.LeftToolBarWidth;
            SHBtnWidth = CtrSizeSvc.SHBtnWidth;
            SHBtnHeight = CtrSizeSvc.SHBtnHeight;
            QuitBtnColWidth = CtrSizeSvc.QuitBtnColWidth;
        }

        #endregion

        #region 初始化

        private void InitAerial()
        {
            // A product built without the aerial view keeps it off whatever the user setting is.
            if (App.SoftwareModel.IsDisableAerial != 0)
            {
                AerialModel.IsDisableAerial = true;
            }
            AerialModel.AerialVisible = Visibility.Collapsed;
        }

        private void InitStopMotion()
        {
            if (StopMotionViewModel == null)
            {
                StopMotionViewModel = new StopMotionViewModel();
            }
            StopMotionViewModel.Visible = Visibility.Collapsed;
        }

        /// <summary>
        /// Renames the rotation choices of every frame in the current language.
        /// </summary>
        private void UpdateRotateText()
        {
            foreach (var item in GetAllFrames())
            {
                if (item.WRateModels == null)
                {
                    continue;
                }
                foreach (var rate in item.WRateModels)
                {
                    rate.DisplayName = LanguageHelper.CurrentPackage[rate.DisplayKey];
                }
            }
        }

        #endregion

        #region 窗口数据

        /// <summary>
        /// Every frame of the layout in pane order (groups in order, then their sub items), the
        /// order GetIndexById counts in.
        /// </summary>
        internal List<VisualizerModel> GetAllFrames()
        {
            var frames = new List<VisualizerModel>();
            if (VisualizerModels == null)
            {
                return frames;
            }
            foreach (var group in VisualizerModels)
            {
                if (group.SubItems != null)
                {
                    frames.AddRange(group.SubItems);
                }
            }
            return frames;
        }

        /// <summary>
        /// 通过id获取窗口
        /// </summary>
        private VisualizerModel GetItemById(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return GetAllFrames().FirstOrDefault(o => o.Uid == id);
        }

        /// <summary>
        /// The frame named by a command parameter, or the first frame when it names none.
        /// </summary>
        private VisualizerModel GetCommandItem(object parameter)
        {
            VisualizerModel item = parameter == null ? null : GetItemById(parameter.ToString());
            if (item == null)
            {
                item = VisualizerModels?.FirstOrDefault()?.SubItems?.FirstOrDefault();
            }
            return item;
        }

        /// <summary>
        /// The selected frame, null when none is selected.
        /// </summary>
        private VisualizerModel GetSelectedItem()
        {
            return GetAllFrames().FirstOrDefault(o => o.IsSelected);
        }

        /// <summary>
        /// The pane the tool bar and the status bar act on: the selected video frame, or the
        /// first video frame when none is selected.
        /// </summary>
        private VisualizerModel GetCurrentVideoFrame()
        {
            var frames = GetAllFrames();
            return frames.FirstOrDefault(o => o.IsVideoModel && o.IsSelected) ?? frames.FirstOrDefault(o => o.IsVideoModel);
        }

        private MainDevice GetDeviceByKey(int key)
        {
            return DeviceListOps.Instance.DeviceList?.FirstOrDefault(o => o.CurrentDevice != null && o.CurrentDevice.Key == key);
        }

        /// <summary>
        /// The frames of the current layout, kept so that the next layout shows them again; at
        /// most MaxScreenCount of them.
        /// </summary>
        private List<VisualizerModel> GetTmps()
        {
            return GetAllFrames().Take(MaxScreenCount).ToList();
        }

        /// <summary>
        /// Device key to pane index of every frame showing a device. A device shown twice keeps
        /// its first pane.
        /// </summary>
        private Dictionary<int, int> GetOpenKeys()
        {
            var keys = new Dictionary<int, int>();
            var frames = GetAllFrames();
            for (int i = 0; i < frames.Count; i++)
            {
                var frame = frames[i];
                if (frame.IsVideoModel && frame.Key >= 0 && !keys.ContainsKey(frame.Key))
                {
                    keys.Add(frame.Key, i);
                }
            }
            return keys;
        }

        /// <summary>
        /// A new frame: with the SDL renderer a video frame is an SDLRenderVisualModel and an empty
        /// one a plain model (SwitchToVideo turns it into the SDL one); the WPF renderer uses
        /// ImageRenderVisualModel for both.
        /// </summary>
        private VisualizerModel CreateFrameModel(bool isVideo)
        {
            string uid = Guid.NewGuid().ToString();
            VisualizerModel frame;
            if (IocContainer.Resolve<IRenderVisulizerOptionSvc>() is SDL2RenderVisualizerSvc)
            {
                frame = isVideo ? new SDLRenderVisualModel(uid) : new VisualizerModel(uid);
            }
            else
            {
                frame = new ImageRenderVisualModel(uid);
            }
            if (!isVideo)
            {
                frame.IsEmpty = true;
            }
            return frame;
        }

        /// <summary>
        /// A frame taken from the previous layout: ClearAllModes dropped its picture, so the device
        /// frame or the still image is given back.
        /// </summary>
        private VisualizerModel ReuseFrame(List<VisualizerModel> tmpList, int index)
        {
            if (tmpList == null || index >= tmpList.Count)
            {
                return CreateFrameModel(false);
            }
            var frame = tmpList[index];
            frame.Row = 0;
            frame.Col = 0;
            frame.IsImageDispose = false;
            if (frame.IsVideoModel)
            {
                var device = GetDeviceByKey(frame.Key);
                if (device != null)
                {
                    frame.RefreshView(device.VideoFrame);
                }
            }
            else if (!string.IsNullOrEmpty(frame.ImagePath))
            {
                frame.FrameSource = CheckToolsViewModelServices.PathToIcon(frame.ImagePath);
            }
            return frame;
        }

        /// <summary>
        /// One group holding one frame that shows device, or an empty frame without a device.
        /// </summary>
        private void AddMainFrame(MainDevice device)
        {
            if (device != null && device.CurrentDevice == null)
            {
                device = null;
            }
            var frame = CreateFrameModel(device != null);
            if (device != null)
            {
                FillDeviceInfo(frame, device);
                frame.RefreshView(device.VideoFrame);
            }
            var group = new VisualizerModel(Guid.NewGuid().ToString());
            group.SubItems.Add(frame);
            VisualizerModels.Add(group);
        }

        /// <summary>
        /// The single frame of the normal preview, showing the selected device, or the first device
        /// when the selected one is not listed (the placeholder kept while there is no camera).
        /// </summary>
        private void AddOneMainFrame()
        {
            var deviceListOps = DeviceListOps.Instance;
            var device = deviceListOps.CurSelectedDevice;
            if (device == null || device.CurrentDevice == null || GetDeviceByKey(device.CurrentDevice.Key) != device)
            {
                device = deviceListOps.DeviceList?.FirstOrDefault();
            }
            AddMainFrame(device);
        }

        /// <summary>
        /// Builds the frame of device index (a device key; the first device when no key matches)
        /// and follows the frames of the listed devices.
        /// </summary>
        private void CreateData(DeviceListOps manager, int index)
        {
            var device = manager.DeviceList?.FirstOrDefault(o => o.CurrentDevice != null && o.CurrentDevice.Key == index) ?? manager.DeviceList?.FirstOrDefault();
            AddMainFrame(device);
            WatchDeviceFrames(manager.DeviceList);
        }

        /// <summary>
        /// Puts the preview into the one-frame layout on device index.
        /// </summary>
        private void IntoPreviewNormal(DeviceListOps manager, int index)
        {
            this.Row = 1;
            this.Col = 1;
            this.PreviewType = VisualPreviewEnum.Normal;

            var device = manager.DeviceList?.FirstOrDefault(o => o.CurrentDevice != null && o.CurrentDevice.Key == index);
            if (device != null)
            {
                manager.CurSelectedDevice = device;
            }

            var frame = VisualizerModels?.FirstOrDefault()?.SubItems.FirstOrDefault();
            if (frame != null && frame.IsVideoModel)
            {
                frame.GetFrequency();
                frame.SetLampState();
                if (frame.CurResolution != null)
                {
                    frame.ReSetViewboxStretch(frame.CurResolution.Width, frame.CurResolution.Height);
                }
            }

            SetMenuBackImage();
            SetSelectedDevice(manager);

            // The preview opens at its optimal size, where the aerial view stays hidden.
            isOpmationSize = true;
            if (frame != null && frame.IsVideoModel)
            {
                SetAerialStatus(!AerialModel.IsDisableAerial, frame.Key);
            }
        }

        /// <summary>
        /// Row x Col groups of one frame each (Row and Col are set by the caller).
        /// </summary>
        private void UpdateToSameScreenType(List<VisualizerModel> tmpList)
        {
            int count = this.Row * this.Col;
            for (int i = 0; i < count; i++)
            {
                var group = new VisualizerModel(Guid.NewGuid().ToString())
                {
                    Row = i / this.Col,
                    Col = i % this.Col
                };
                group.SubItems.Add(ReuseFrame(tmpList, i));
                VisualizerModels.Add(group);
            }
        }

        /// <summary>
        /// One large frame and one group of smaller ones: the 1 x 2 grid of the unequal three split
        /// stacks two frames on the right, the 2 x 1 grid of the unequal four split puts three
        /// frames side by side below.
        /// </summary>
        private void UpdateToUnSameScreenType(List<VisualizerModel> tmpList)
        {
            bool isThreeSplit = this.Row == 1;

            var mainGroup = new VisualizerModel(Guid.NewGuid().ToString()) { Row = 0, Col = 0 };
            mainGroup.SubItems.Add(ReuseFrame(tmpList, 0));
            VisualizerModels.Add(mainGroup);

            var subGroup = new VisualizerModel(Guid.NewGuid().ToString())
            {
                Row = isThreeSplit ? 0 : 1,
                Col = isThreeSplit ? 1 : 0
            };
            int subCount = isThreeSplit ? 2 : 3;
            for (int j = 0; j < subCount; j++)
            {
                var frame = ReuseFrame(tmpList, j + 1);
                frame.Row = isThreeSplit ? j : 0;
                frame.Col = isThreeSplit ? 0 : j;
                subGroup.SubItems.Add(frame);
            }
            VisualizerModels.Add(subGroup);
        }

        /// <summary>
        /// Frames in the lower half of the layout open their menu upwards, with the menu picture
        /// turned upside down.
        /// </summary>
        private void SetMenuBackImage()
        {
            if (VisualizerModels == null)
            {
                return;
            }
            foreach (var group in VisualizerModels)
            {
                if (group.SubItems == null)
                {
                    continue;
                }
                foreach (var frame in group.SubItems)
                {
                    bool isBottom = (this.Row > 1 && group.Row == this.Row - 1) || frame.Row > 0;
                    frame.Placement = isBottom ? PlacementMode.Top : PlacementMode.Bottom;
                    if (frame.PopImageBrush != null)
                    {
                        frame.PopImageBrush = new ImageBrush(frame.PopImageBrush.ImageSource)
                        {
                            Opacity = 0.7,
                            RelativeTransform = isBottom ? new ScaleTransform(1, -1, 0.5, 0.5) : Transform.Identity
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Selects the frame of the selected device, or the first frame showing a device when the
        /// selected one is not listed or not shown.
        /// </summary>
        private void SetSelectedDevice(DeviceListOps deviceListOps)
        {
            var frames = GetAllFrames();
            var device = deviceListOps.CurSelectedDevice;
            if (device == null || device.CurrentDevice == null || GetDeviceByKey(device.CurrentDevice.Key) != device || !frames.Any(o => o.IsVideoModel && o.Key == device.CurrentDevice.Key))
            {
                var first = frames.FirstOrDefault(o => o.IsVideoModel && o.Key >= 0);
                device = first == null ? null : GetDeviceByKey(first.Key);
            }
            if (device == null)
            {
                return;
            }
            SetSelectedFrame(device.CurrentDevice.Key, device);
        }

        /// <summary>
        /// Marks the frame showing device key as the selected one and gives it what the device
        /// offers. Outside split screen the device also becomes the selected device. It may be
        /// called from a worker thread (the status bar).
        /// </summary>
        public void SetSelectedFrame(int key, MainDevice device)
        {
            if (device == null || device.CurrentDevice == null)
            {
                return;
            }
            VisualizerModel selected = null;
            foreach (var frame in GetAllFrames())
            {
                frame.IsSelected = false;
                if (selected == null && frame.IsVideoModel && frame.Key == key)
                {
                    selected = frame;
                }
            }
            if (selected != null)
            {
                FillDeviceInfo(selected, device);
                selected.GetFrequency();
                selected.IsSelected = true;
            }
            if (!isSplitScreen)
            {
                DeviceListOps.Instance.CurSelectedDevice = device;
            }
        }

        /// <summary>
        /// Leaves the visualizer's own state when the education mode is left: its tools are
        /// switched off and the cameras go back from the visualizer's device list to the main
        /// scene.
        /// </summary>
        public void IntoNormal(VideoManagerViewModel videoManager, ToolBarParameterModel toolBarParameter)
        {
            if (toolBarParameter != null)
            {
                toolBarParameter.IsVisualSplitChecked = false;
                toolBarParameter.IsOpenPIP = false;
                toolBarParameter.IsCheckedMask = false;
                toolBarParameter.IsCurTain = false;
                toolBarParameter.IsOpenMagnifier = false;
                toolBarParameter.IsOpenGridLines = false;
            }
            FigureMaskVisible = Visibility.Collapsed;
            EllispeMaskVisible = Visibility.Collapsed;
            UpMaskVisible = Visibility.Collapsed;
            DownMaskVisible = Visibility.Collapsed;
            LeftMaskVisible = Visibility.Collapsed;
            RightMaskVisible = Visibility.Collapsed;
            CurTainVisible = Visibility.Collapsed;
            MagnifierVisibility = Visibility.Collapsed;
            SplitLineModels.Clear();
            if (PIPCamera != null)
            {
                PIPCamera.IsSubCameraVisible = false;
            }
            isSplitScreen = false;

            if (CurVisualModel != null)
            {
                SetAerialStatus(false, CurVisualModel.Key);
            }
            ClearAllModes();
            WatchDeviceFrames(null);
            IsVideoShowing = false;

            DeviceListOps.Instance.UnInit(videoManager);
        }

        #endregion

        #region 图片窗口

        /// <summary>
        /// Shows the still image path in a frame that shows no device.
        /// </summary>
        private void SetImageFrame(VisualizerModel frame, string path)
        {
            try
            {
                var image = CheckToolsViewModelServices.PathToIcon(path);
                frame.IsImageDispose = false;
                frame.ImagePath = path;
                frame.FrameSource = image;
            }
            catch (Exception ex)
            {
                LogHelper.LogError("SetImageFrame error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        public bool IsHasImagePath(string path)
        {
            return GetAllFrames().Any(o => !string.IsNullOrEmpty(o.ImagePath) && string.Equals(o.ImagePath, path, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Puts the dropped images into the empty frames in order; what is left goes to the
        /// selected frame when it shows no device.
        /// </summary>
        public void DropImage(Queue<string> paths)
        {
            if (paths == null)
            {
                return;
            }
            foreach (var frame in GetAllFrames().Where(o => !o.IsVideoModel && o.IsEmpty))
            {
                if (paths.Count == 0)
                {
                    return;
                }
                SetImageFrame(frame, paths.Dequeue());
            }
            var selected = GetSelectedItem();
            if (paths.Count > 0 && selected != null && !selected.IsVideoModel)
            {
                SetImageFrame(selected, paths.Dequeue());
            }
        }

        /// <summary>
        /// A mouse-up over a frame that was not pressed there ends a drag from the folder: the
        /// selected image of the folder is shown in the frame, if it shows no device.
        /// </summary>
        private void MouseUpForDarg(EventCommandParameter parameter)
        {
            if (isFramePressed)
            {
                isFramePressed = false;
                return;
            }
            var folder = ViewModelLocator.GetInstance().FolderViewModel;
            if (folder == null || !folder.IsOpenDrag || folder.CurrentFiles == null)
            {
                return;
            }
            var file = folder.CurrentFiles.FirstOrDefault(o => o.IsImage && File.Exists(o.Path));
            if (file == null)
            {
                return;
            }
            var frame = GetItemById(parameter.Parameter?.ToString());
            if (frame == null || frame.IsVideoModel || IsHasImagePath(file.Path))
            {
                return;
            }
            SetImageFrame(frame, file.Path);
        }

        /// <summary>
        /// Empties a frame: a new empty frame takes its place, as SwitchToVideo swaps the other
        /// way.
        /// </summary>
        private void DeleteOne(object e)
        {
            var item = e == null ? null : GetItemById(e.ToString());
            if (item == null || VisualizerModels == null)
            {
                return;
            }
            foreach (var group in VisualizerModels)
            {
                if (group.SubItems == null)
                {
                    continue;
                }
                int pos = group.SubItems.IndexOf(item);
                if (pos < 0)
                {
                    continue;
                }
                var empty = CreateFrameModel(false);
                empty.Row = item.Row;
                empty.Col = item.Col;
                group.SubItems.RemoveAt(pos);
                item.Dispose();
                group.SubItems.Insert(pos, empty);
                break;
            }
            SetMenuBackImage();
        }

        #endregion

        #region 鸟瞰图、子画面

        /// <summary>
        /// Opens the aerial view on device devKey (not for lens-zoom devices or while it is
        /// disabled). When the SDL renderer draws the panes, opening has the device draw frames
        /// for the aerial image as SetRGBDrawStatus allows (over USB) and closing stops that.
        /// </summary>
        private void SetAerialStatus(bool isOpen, int devKey)
        {
            if (AerialModel == null)
            {
                return;
            }
            var device = GetDeviceByKey(devKey);
            if (isOpen && !AerialModel.IsDisableAerial && device != null && !device.IsDeviceScale)
            {
                // In image mode the device already draws for its pane (UpdateViewToDev).
                if (IocContainer.Resolve<IRenderVisulizerOptionSvc>() is SDL2RenderVisualizerSvc)
                {
                    DeviceListOps.Instance.SetRGBDrawStatus(devKey, true);
                }
                AerialModel.DevKey = devKey;
                AerialModel.FrameSource = device.VideoFrame;
                SetAerialVisible(true);
                return;
            }
            if (device != null && IocContainer.Resolve<IRenderVisulizerOptionSvc>() is SDL2RenderVisualizerSvc)
            {
                DeviceListOps.Instance.SetRGBDrawStatus(devKey, false);
            }
            SetAerialVisible(false);
        }

        private void AerialLoad(EventCommandParameter parameter)
        {
            var element = parameter.Sender as FrameworkElement;
            if (element == null || element.ActualWidth <= 0 || element.ActualHeight <= 0)
            {
                return;
            }
            AerialModel.AerialBorderWidth = element.ActualWidth;
            AerialModel.AerialBorderHeight = element.ActualHeight;
        }

        /// <summary>
        /// Opens the picture-in-picture view on the first other device of the list, or closes it
        /// and the camera it opened.
        /// </summary>
        private void PIPChangedEvent(object sender, PIPChangedEventArg e)
        {
            if (isChangingSubDev || PIPCamera == null)
            {
                return;
            }
            isChangingSubDev = true;
            try
            {
                var deviceList = DeviceListOps.Instance.DeviceList;
                int mainKey = CurVisualModel == null ? -1 : CurVisualModel.Key;
                if (e.IsOpen)
                {
                    if (deviceList == null)
                    {
                        return;
                    }
                    var others = deviceList.Where(o => o.CurrentDevice != null && o.CurrentDevice.Key != mainKey).ToList();
                    PIPCamera.SubCameras = new ObservableCollection<DeviceModel>(others.Select(o => o.CurrentDevice));
                    var subDevice = others.FirstOrDefault();
                    if (subDevice == null)
                    {
                        return;
                    }
                    if (!subDevice.IsDeviceOpened && !subDevice.OpenCamera(0, 0, 0))
                    {
                        LogHelper.LogInfo("Visual open subcamera failed");
                        return;
                    }
                    DeviceListOps.Instance.SetRGBDrawStatus(subDevice.CurrentDevice.Key, true);
                    // The sub camera gets a quarter of the main picture's height, at 4:3, in the
                    // picture's bottom-right corner.
                    var mainDevice = GetDeviceByKey(mainKey) ?? subDevice;
                    var resolution = mainDevice.CurrentPreviewResolution ?? mainDevice.CurrentResolution;
                    if (resolution != null)
                    {
                        PIPCamera.SubCameraHeight = resolution.Height / 4;
                        PIPCamera.SubCameraWidth = PIPCamera.SubCameraHeight / 0.75;
                        PIPCamera.SubCameraTopX = resolution.Width - PIPCamera.SubCameraWidth;
                        PIPCamera.SubCameraTopY = resolution.Height - PIPCamera.SubCameraHeight;
                    }
                    PIPCamera.CurSubDevice = subDevice.CurrentDevice;
                    PIPCamera.SubCameraFrame = subDevice.VideoFrame;
                    PIPCamera.IsSubCameraVisible = true;
                }
                else
                {
                    PIPCamera.IsSubCameraVisible = false;
                    PIPCamera.SubCameraFrame = null;
                    var subDevice = PIPCamera.CurSubDevice == null ? null : GetDeviceByKey(PIPCamera.CurSubDevice.Key);
                    // The camera is closed only when no frame shows it.
                    if (subDevice != null && !GetAllFrames().Any(o => o.IsVideoModel && o.Key == subDevice.CurrentDevice.Key))
                    {
                        subDevice.CloseCamera();
                        DeviceListOps.Instance.SetRGBDrawStatus(subDevice.CurrentDevice.Key, false);
                    }
                }
            }
            finally
            {
                isChangingSubDev = false;
            }
        }

        /// <summary>
        /// Follows the VideoFrame of the devices given, instead of those followed so far.
        /// </summary>
        private void WatchDeviceFrames(IEnumerable<MainDevice> devices)
        {
            foreach (var device in watchedDevices)
            {
                device.PropertyChanged -= Device_PropertyChanged;
            }
            watchedDevices.Clear();
            if (devices == null)
            {
                return;
            }
            foreach (var device in devices)
            {
                device.PropertyChanged += Device_PropertyChanged;
                watchedDevices.Add(device);
            }
        }

        /// <summary>
        /// A device makes a new bitmap when its frame size changes.
        /// </summary>
        private void Device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var device = sender as MainDevice;
            if (e.PropertyName == "VideoFrame" && device != null && device.CurrentDevice != null)
            {
                UpdateFrame(device.CurrentDevice.Key, device.VideoFrame);
            }
        }

        /// <summary>
        /// Gives the frame of device devKey to the WPF frames (not while frozen), the aerial view
        /// and the picture-in-picture view that show it.
        /// </summary>
        private void UpdateFrame(int devKey, ImageSource frameSource)
        {
            foreach (var frame in GetAllFrames().Where(o => o.IsVideoModel && o.Key == devKey && !o.IsFreenZeenVideo))
            {
                frame.RefreshView(frameSource);
            }
            if (AerialModel != null && AerialModel.DevKey == devKey)
            {
                AerialModel.FrameSource = frameSource;
            }
            if (PIPCamera != null && PIPCamera.IsSubCameraVisible && PIPCamera.CurSubDevice != null && PIPCamera.CurSubDevice.Key == devKey)
            {
                PIPCamera.SubCameraFrame = frameSource;
            }
        }

        /// <summary>
        /// One frame of a stream (StreamId is the device key); the aerial view also learns the
        /// size of the frames of its device.
        /// </summary>
        private void RefreshView(object sender, RefreshViewEventArg e)
        {
            if (e == null)
            {
                return;
            }
            if (AerialModel != null && AerialModel.DevKey == e.StreamId)
            {
                if (AerialModel.MainOriginalWidth != e.ViewWidth || AerialModel.MainOriginalHeight != e.ViewHeight)
                {
                    AerialModel.MainOriginalWidth = e.ViewWidth;
                    AerialModel.MainOriginalHeight = e.ViewHeight;
                    AerialModel.IsOriginalSizeChanged = true;
                }
            }
            if (e.ImageFrame != null)
            {
                UpdateFrame(e.StreamId, e.ImageFrame);
            }
        }

        #endregion

        #region 缩放、移动

        /// <summary>
        /// Zooms the device frame of item. With isAnyCenter the scale factor scaleValue is applied
        /// around (centerX, centerY) in frame pixels; otherwise type picks the step (positive
        /// enlarges, negative shrinks, 0 applies scaleValue as a factor). The aerial view shows
        /// only while the frame is zoomed in.
        /// </summary>
        private void SoftZoom(bool isAnyCenter, VisualizerModel item, int type, double scaleValue, double centerX, double centerY)
        {
            if (item == null || !item.IsVideoModel || item.Key < 0 || item.IsSoftZoomDisabled)
            {
                return;
            }
            double currentScale = scaleValue;
            if (isAnyCenter)
            {
                item.SetScaleByAnyCenter(item.Key, centerX, centerY, scaleValue);
                currentScale = GetCurrentScale(item);
            }
            else
            {
                item.SoftZoom(type, item.Key, ref currentScale);
            }
            if (double.IsNaN(currentScale) || currentScale <= 0)
            {
                return;
            }
            item.Scale = currentScale;
            item.IsOneToOne = false;

            if (AerialModel != null && AerialModel.DevKey == item.Key)
            {
                AerialModel.Scale = currentScale;
                AerialModel.IsScaleChanged = true;
                isOpmationSize = currentScale <= item.MinScale;
                SetAerialVisible(!AerialModel.IsDisableAerial);
            }
        }

        /// <summary>
        /// Pans the device frame of item by (offsetX, offsetY), unless panning is off for the
        /// capture mode or the frame. The SDL renderer keeps the picture over the frame; the WPF
        /// model takes the offset for its view.
        /// </summary>
        private void SoftMove(double offsetX, double offsetY, VisualizerModel item)
        {
            if (isDisableSoftMove || item == null || !item.IsVideoModel || item.Key < 0 || item.IsMoveDisabled)
            {
                return;
            }
            item.OffsetView(item is SDLRenderVisualModel, ref offsetX, ref offsetY);
            if (AerialModel != null && AerialModel.DevKey == item.Key)
            {
                AerialModel.DeltaOffsetX = offsetX;
                AerialModel.DeltaOffsetY = offsetY;
                AerialModel.IsOffsetChanged = true;
            }
        }

        private double GetCurrentScale(VisualizerModel item)
        {
            if (item is SDLRenderVisualModel)
            {
                double scale = SDLRenderSvc.SDL2_GetCurrentScaleByKey(item.Key);
                if (!double.IsNaN(scale))
                {
                    return scale;
                }
            }
            return item.Scale;
        }

        /// <summary>
        /// Control to frame pixels, as DoubleFScale computes it; 1 without a frame size.
        /// </summary>
        private void GetContainerRatio(FrameworkElement uc, VisualizerModel item, out double ratioW, out double ratioH)
        {
            ratioW = 1;
            ratioH = 1;
            var rect = IocContainer.Resolve<IRenderVisulizerOptionSvc>().GetFirstContainerRect(item.Key);
            if (rect.Width > 0 && rect.Height > 0 && uc.ActualWidth > 0 && uc.ActualHeight > 0)
            {
                ratioW = rect.Width / uc.ActualWidth;
                ratioH = rect.Height / uc.ActualHeight;
            }
        }

        /// <summary>
        /// 放大 (the program's ZoomOut enlarges, as the toolbar's does)
        /// </summary>
        private void ZoomOut(object e)
        {
            var item = GetCommandItem(e);
            if (item == null || !item.IsVideoModel)
            {
                return;
            }
            if (item.IsDeviceScale)
            {
                CamSDKHelper.camZooIn(item.Key);
                return;
            }
            SoftZoom(false, item, 2, 1, 0, 0);
        }

        /// <summary>
        /// 缩小
        /// </summary>
        private void ZoomIn(object e)
        {
            var item = GetCommandItem(e);
            if (item == null || !item.IsVideoModel)
            {
                return;
            }
            if (item.IsDeviceScale)
            {
                CamSDKHelper.camZoomOut(item.Key);
                return;
            }
            SoftZoom(false, item, -2, 1, 0, 0);
        }

        /// <summary>
        /// The mouse wheel zooms around the pointer.
        /// </summary>
        private void Mouse_ScaleChanged(EventCommandParameter parameter)
        {
            var args = parameter.EventArgs as MouseWheelEventArgs;
            var uc = parameter.Sender as FrameworkElement;
            var item = GetItemById(parameter.Parameter?.ToString());
            if (args == null || uc == null || item == null || !item.IsVideoModel || args.Delta == 0)
            {
                return;
            }
            if (item.IsDeviceScale)
            {
                if (args.Delta > 0)
                {
                    CamSDKHelper.camZooIn(item.Key);
                }
                else
                {
                    CamSDKHelper.camZoomOut(item.Key);
                }
                return;
            }
            double ratioW, ratioH;
            GetContainerRatio(uc, item, out ratioW, out ratioH);
            Point point = args.GetPosition(uc);
            SoftZoom(true, item, 0, args.Delta > 0 ? 1.1 : 0.9, point.X * ratioW, point.Y * ratioH);
        }

        /// <summary>
        /// The scale slider: a lens-zoom device steps its lens by the change, other devices zoom
        /// by the ratio of the new value to the old one.
        /// </summary>
        private void ScaleValueChanged(EventCommandParameter parameter)
        {
            var args = parameter.EventArgs as RoutedPropertyChangedEventArgs<double>;
            var item = GetItemById(parameter.Parameter?.ToString());
            if (args == null || item == null || !item.IsVideoModel)
            {
                return;
            }
            if (item.IsDeviceScale)
            {
                int steps = (int)args.NewValue - (int)args.OldValue;
                for (int i = 0; i < Math.Abs(steps); i++)
                {
                    if (steps > 0)
                    {
                        CamSDKHelper.camZooIn(item.Key);
                    }
                    else
                    {
                        CamSDKHelper.camZoomOut(item.Key);
                    }
                }
                return;
            }
            if (args.OldValue <= 0 || args.NewValue <= 0 || args.NewValue == GetCurrentScale(item))
            {
                return;
            }
            SoftZoom(false, item, 0, args.NewValue / args.OldValue, 0, 0);
        }

        /// <summary>
        /// Opening the scale setting shows the frame's current zoom.
        /// </summary>
        private void OpenScaleSet(EventCommandParameter parameter)
        {
            var item = GetCommandItem(parameter.Parameter);
            if (item == null || !item.IsVideoModel || item.IsDeviceScale)
            {
                return;
            }
            item.Scale = GetCurrentScale(item);
        }

        /// <summary>
        /// 最佳显示: back to the fitted picture, at scale 1 and without panning.
        /// </summary>
        private void FitScreen(object e)
        {
            var item = GetCommandItem(e);
            if (item == null || !item.IsVideoModel)
            {
                return;
            }
            item.IsOneToOne = false;
            item.SetViewOrignal(item.Key, false);
            item.SetViewOpmation(item.Key);
            item.ResetLocaltionByKey(item.Key);
            item.Scale = 1;
            UpdateCurRotate(item);

            if (AerialModel != null && AerialModel.DevKey == item.Key)
            {
                isOpmationSize = true;
                AerialModel.Scale = 1;
                AerialModel.IsResetLoaltion = true;
                SetAerialVisible(!AerialModel.IsDisableAerial);
            }
        }

        /// <summary>
        /// 原始大小: the frame's IsOneToOne (bound to the 1:1 choice) is applied.
        /// </summary>
        private void OBDSelected(EventCommandParameter parameter)
        {
            var item = GetCommandItem(parameter.Parameter);
            if (item == null || !item.IsVideoModel)
            {
                return;
            }
            item.SetViewOrignal(item.Key, item.IsOneToOne);
        }

        private void Mouse_ButtonDown(EventCommandParameter parameter)
        {
            var args = parameter.EventArgs as MouseButtonEventArgs;
            var element = parameter.Sender as FrameworkElement;
            var item = GetItemById(parameter.Parameter?.ToString());
            if (args == null || element == null || item == null)
            {
                return;
            }
            isFramePressed = true;
            SetAllUnSelected();
            item.IsSelected = true;
            // A touch also raises mouse events; the touch handlers pan for it.
            if (args.StylusDevice != null || DrawType != DrawTypeEnum.Move)
            {
                return;
            }
            prePoint = args.GetPosition(element);
            isMouseMoving = true;
            element.CaptureMouse();
        }

        private void Mouse_Move(EventCommandParameter parameter)
        {
            var args = parameter.EventArgs as MouseEventArgs;
            var element = parameter.Sender as FrameworkElement;
            if (!isMouseMoving || args == null || element == null || args.StylusDevice != null)
            {
                return;
            }
            if (args.LeftButton != MouseButtonState.Pressed)
            {
                isMouseMoving = false;
                element.ReleaseMouseCapture();
                return;
            }
            Point point = args.GetPosition(element);
            SoftMove(point.X - prePoint.X, point.Y - prePoint.Y, GetItemById(parameter.Parameter?.ToString()));
            prePoint = point;
        }

        private void Mouse_Up(EventCommandParameter parameter)
        {
            var element = parameter.Sender as FrameworkElement;
            isMouseMoving = false;
            if (element != null && element.IsMouseCaptured)
            {
                element.ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// One finger pans; two or more are handled by the manipulation commands.
        /// </summary>
        private void M_PreviewTouchDown(EventCommandParameter parameter)
        {
            var args = parameter.EventArgs as TouchEventArgs;
            var element = parameter.Sender as FrameworkElement;
            if (args == null || element == null || touchId >= 0)
            {
                return;
            }
            touchId = args.TouchDevice.Id;
            prePoint = args.GetTouchPoint(element).Position;
        }

        private void M_PreviewTouchMove(EventCommandParameter parameter)
        {
            var args = parameter.EventArgs as TouchEventArgs;
            var element = parameter.Sender as FrameworkElement;
            if (args == null || element == null || args.TouchDevice.Id != touchId)
            {
                return;
            }
            Point point = args.GetTouchPoint(element).Position;
            if (manipulationEnum == ManipulationEnum.Single && DrawType == DrawTypeEnum.Move)
            {
                SoftMove(point.X - prePoint.X, point.Y - prePoint.Y, GetItemById(parameter.Parameter?.ToString()));
            }
            prePoint = point;
        }

        private void M_PreviewTouchUp(EventCommandParameter parameter)
        {
            var args = parameter.EventArgs as TouchEventArgs;
            if (args == null || args.TouchDevice.Id == touchId)
            {
                touchId = -1;
            }
        }

        #endregion

        #region 旋转、镜像

        private static int GetAngle(P4WRateEnum rate)
        {
            switch (rate)
            {
                case P4WRateEnum.Ninety:
                    return 90;
                case P4WRateEnum.HundredEighty:
                    return 180;
                case P4WRateEnum.TwoHundredSeventy:
                    return 270;
                default:
                    return 0;
            }
        }

        private static P4WRateEnum GetRate(int angle)
        {
            switch (angle)
            {
                case 90:
                    return P4WRateEnum.Ninety;
                case 180:
                    return P4WRateEnum.HundredEighty;
                case 270:
                    return P4WRateEnum.TwoHundredSeventy;
                default:
                    return P4WRateEnum.Zero;
            }
        }

        /// <summary>
        /// The rotation choice of the frame follows what its renderer shows.
        /// </summary>
        private void UpdateCurRotate(VisualizerModel item)
        {
            var rate = item.GetCurrentAngleByKey(item.Key);
            var model = item.WRateModels?.FirstOrDefault(o => o.RateEnum == rate);
            if (model != null && item.CurRotate != model)
            {
                item.CurRotate = model;
            }
        }

        /// <summary>
        /// Applies a rotation or a mirroring to the frame: Mirror turns it left-right, Flip upside
        /// down.
        /// </summary>
        private void ApplyRotate(VisualizerModel item, P4WRateEnum rate)
        {
            switch (rate)
            {
                case P4WRateEnum.Mirror:
                    item.Mirror(item.Key);
                    break;
                case P4WRateEnum.Flip:
                    item.Flip(item.Key);
                    break;
                default:
                    item.SetAngle(item.Key, GetAngle(rate));
                    break;
            }
            item.IsChangeX = rate == P4WRateEnum.Mirror;
            item.IsChangeY = rate == P4WRateEnum.Flip;
            UpdateCurRotate(item);
            if (AerialModel != null && AerialModel.DevKey == item.Key)
            {
                AerialModel.Angle = GetAngle(rate);
            }
        }

        private VisualizerModel GetRotateItem(object parameter)
        {
            var item = GetCommandItem(parameter);
            if (item == null || !item.IsVideoModel || item.IsDisableRotateSet)
            {
                return null;
            }
            return item;
        }

        private void RightRate(object e)
        {
            var item = GetRotateItem(e);
            if (item == null)
            {
                return;
            }
            int angle = GetAngle(item.GetCurrentAngleByKey(item.Key));
            ApplyRotate(item, GetRate((angle + 90) % 360));
        }

        private void LeftRate(object e)
        {
            var item = GetRotateItem(e);
            if (item == null)
            {
                return;
            }
            int angle = GetAngle(item.GetCurrentAngleByKey(item.Key));
            ApplyRotate(item, GetRate((angle + 270) % 360));
        }

        /// <summary>
        /// 水平镜像 on and off.
        /// </summary>
        private void XChange(object e)
        {
            var item = GetRotateItem(e);
            if (item == null)
            {
                return;
            }
            ApplyRotate(item, item.IsChangeX ? P4WRateEnum.Zero : P4WRateEnum.Mirror);
        }

        /// <summary>
        /// 垂直翻转 on and off.
        /// </summary>
        private void YChange(object e)
        {
            var item = GetRotateItem(e);
            if (item == null)
            {
                return;
            }
            ApplyRotate(item, item.IsChangeY ? P4WRateEnum.Zero : P4WRateEnum.Flip);
        }

        /// <summary>
        /// A choice of the rotation list; the frame's CurRotate when the event carries none.
        /// </summary>
        private void SelectRotate(EventCommandParameter parameter)
        {
            var item = GetRotateItem(parameter.Parameter);
            if (item == null)
            {
                return;
            }
            var args = parameter.EventArgs as SelectionChangedEventArgs;
            P4WRateModel rate = null;
            if (args != null && args.AddedItems != null && args.AddedItems.Count > 0)
            {
                rate = args.AddedItems[0] as P4WRateModel;
            }
            if (rate == null)
            {
                rate = item.CurRotate;
            }
            if (rate == null || item.GetCurrentAngleByKey(item.Key) == rate.RateEnum)
            {
                return;
            }
            ApplyRotate(item, rate.RateEnum);
        }

        private void OpenRotateSet(EventCommandParameter parameter)
        {
            var item = GetCommandItem(parameter.Parameter);
            if (item == null || !item.IsVideoModel)
            {
                return;
            }
            UpdateCurRotate(item);
        }

        #endregion

        #region 设备功能

        /// <summary>
        /// Applies the frame's IsFreenZeenVideo to its renderer window.
        /// </summary>
        private void SetFreezen(VisualizerModel item, MainDevice device)
        {
            if (item == null || device == null || device.CurrentDevice == null || !item.IsVideoModel)
            {
                return;
            }
            int winKey = SDL2Pane.GetSurfaceHandle(GetIndexById(item.Uid)).ToInt32();
            item.SetFreeZeen(device, winKey, item.IsFreenZeenVideo);
        }

        /// <summary>
        /// 定格画面: applies the frame's IsFreenZeenVideo (bound to the freeze choice).
        /// </summary>
        private void FreeZeenVideo(object e)
        {
            var item = GetCommandItem(e);
            if (item == null || !item.IsVideoModel || item.IsDisableFreeZeenBox)
            {
                return;
            }
            SetFreezen(item, GetDeviceByKey(item.Key));
        }

        /// <summary>
        /// The tool bar's freeze: the current pane freezes, or goes live again, as its own freeze
        /// choice does.
        /// </summary>
        public void FreezeCurrentPane(bool isFreeze)
        {
            var item = GetCurrentVideoFrame();
            if (item == null || item.IsDisableFreeZeenBox)
            {
                return;
            }
            item.IsFreenZeenVideo = isFreeze;
            FreeZeenVideo(item.Uid);
        }

        /// <summary>
        /// The status bar's zoom: the current pane takes the scale chosen, through the scale its
        /// zoom slider is bound to.
        /// </summary>
        private void StatusBarScaleChangedEvent(object sender, StatusBarScaleChangedEventArgs e)
        {
            var item = GetCurrentVideoFrame();
            if (item == null || e == null)
            {
                return;
            }
            item.Scale = Math.Max(item.MinScale, Math.Min(item.MaxScale, e.Scale));
        }

        /// <summary>
        /// 对焦
        /// </summary>
        private void Fous(object e)
        {
            var item = GetCommandItem(e);
            if (item == null || !item.IsVideoModel)
            {
                return;
            }
            var device = GetDeviceByKey(item.Key);
            if (device == null)
            {
                return;
            }
            focusItem = item;
            DeviceOpManager.Focus(device, "Visualizer");
        }

        /// <summary>
        /// While the device focuses, its frame shows the focus animation and capture waits.
        /// </summary>
        private void VideoFocusStateChangedEvent(object sender, VideoFocusStateChangedEventArg e)
        {
            if (e.State == FocusEnum.FocusBegin)
            {
                var item = focusItem ?? GetSelectedItem() ?? CurVisualModel;
                if (item != null)
                {
                    item.FocusVisibility = Visibility.Visible;
                }
                MainViewModelService.IsCanCapture = false;
            }
            else
            {
                foreach (var item in GetAllFrames())
                {
                    item.FocusVisibility = Visibility.Collapsed;
                }
                focusItem = null;
                MainViewModelService.IsCanCapture = true;
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CommandManager.InvalidateRequerySuggested();
            }));
        }

        /// <summary>
        /// 灯光: steps the lamp of the frame's device to its next level (off after the brightest).
        /// </summary>
        private void Lamp(object e)
        {
            var item = GetCommandItem(e);
            if (item == null || !item.IsVideoModel || item.Key < 0)
            {
                return;
            }
            var device = GetDeviceByKey(item.Key);
            if (device == null || !device.IsSupportLamp)
            {
                return;
            }
            item.SetLampState();
            int level = ((int)item.LampState + 1) % LampLevelCount;
            if (ViewModelLocator.GetInstance().IVideoManagerService.SetLamp(device.CurrentDevice, level))
            {
                item.SetLampState();
                item.LampLevelText = level.ToString();
            }
        }

        /// <summary>
        /// The frame named by the command, its device checked as the backlight commands do.
        /// </summary>
        private VisualizerModel GetBrightnessItem(string key)
        {
            VisualizerModel m = GetCommandItem(key);
            if (m == null || !m.IsVideoModel)
            {
                return null;
            }
            if (m.Key >= 0 && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count >= (m.Key + 1))
            {
                return m;
            }
            return null;
        }

        private void ResetBrightness(object e)
        {
            VisualizerModel m = GetBrightnessItem(e?.ToString());
            if (m == null || !m.IsOpenBrightness)
            {
                return;
            }
            // Only the value is reset; BrightnessChanged writes it to the camera.
            m.BrightnessValue = m.DefaultBrightness;
        }

        private void BrightnessChanged(EventCommandParameter parameter)
        {
            VisualizerModel m = GetBrightnessItem(parameter.Parameter?.ToString());
            if (m == null || !m.IsOpenBrightness)
            {
                return;
            }
            MainDevice device = DeviceListOps.Instance.DeviceList[m.Key];
            int toSetValue = (int)m.BrightnessValue;
            // As for the backlight, the SDK call does not hold up the slider.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CamSDKHelper.camSetVideoParameter(device.CurrentDevice.Key, 0, BrightnessParameter, toSetValue, 0);
            });
        }

        private void OpenBrughtnessSet(EventCommandParameter parameter)
        {
            VisualizerModel m = GetBrightnessItem(parameter.Parameter?.ToString());
            if (m == null)
            {
                return;
            }
            MainDevice device = DeviceListOps.Instance.DeviceList[m.Key];
            int minRange = 0, maxRange = 0, currentPos = 0, defaultValue = 0, supportFlag = 0;
            CamSDKHelper.camGetVideoParameter(device.CurrentDevice.Key, 0, BrightnessParameter, ref minRange, ref maxRange, ref currentPos, ref defaultValue, ref supportFlag);
            m.MinBrightness = minRange;
            m.MaxBrightness = maxRange;
            m.DefaultBrightness = defaultValue;
            m.BrightnessValue = currentPos;
        }

        /// <summary>
        /// Opening a frame's menu reads the device's frequency, lamp and rotation again.
        /// </summary>
        private void OpenSubMenuChecked(EventCommandParameter parameter)
        {
            var item = GetCommandItem(parameter.Parameter);
            if (item == null || !item.SubMenuChecked || !item.IsVideoModel)
            {
                return;
            }
            item.GetFrequency();
            item.SetLampState();
            UpdateCurRotate(item);
        }

        #endregion

        #region 事件

        /// <summary>
        /// While recording, the frames cannot change their device or resolution.
        /// </summary>
        private void VideoRecordStatusChangedEvent(object sender, VideoRecordStatusChangedEventArg e)
        {
            foreach (var item in GetAllFrames())
            {
                item.CameraSetEnabled = !e.IsBegin;
                item.ResolutionEnabled = !e.IsBegin;
            }
        }

        /// <summary>
        /// Entering the visualizer switches the cameras to its device list; leaving it gives them
        /// back to the main scene. SwitchDeviceListModelSvc does the switch and answers with
        /// YNModelChangedEvent. While the camera SDK is still starting, the switch is left to
        /// VisualMainViewModel's DeviceInitSucessEvent, which comes after InitService has
        /// answered, so the switch service's one-time licence check reads that answer.
        /// </summary>
        private void NavigationSelectionChanged(object sender, NavigationSelectionChangedEventArgs e)
        {
            if (e.Navigation == NavigationEnum.Visualizer)
            {
                if (e.PreNavigation == NavigationEnum.Visualizer)
                {
                    return;
                }
                DeviceOpManager.DeviceListModel = DeviceListModelEnum.ListModel;
                if (App.IsOnInitSDK)
                {
                    return;
                }
                SwitchDeviceListModelSvc.Instance.WakeUp(new SwitchDeviceListModel()
                {
                    ModelEnum = DeviceListModelEnum.ListModel,
                    ToolBarParameter = e.ToolBarParameter
                });
            }
            else if (e.PreNavigation == NavigationEnum.Visualizer && DeviceOpManager.DeviceListModel == DeviceListModelEnum.ListModel)
            {
                DeviceOpManager.DeviceListModel = DeviceListModelEnum.Normal;
                SwitchDeviceListModelSvc.Instance.WakeUp(new SwitchDeviceListModel()
                {
                    ModelEnum = DeviceListModelEnum.StateModel,
                    ToolBarParameter = e.ToolBarParameter
                });
            }
        }

        /// <summary>
        /// Comes from the switch thread: with the visualizer's list the preview is built as on a
        /// device state change; without it the frames are dropped.
        /// </summary>
        private void YNModelChangedEvent(object sender, YNModelChangedEventArg e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var manager = DeviceListOps.Instance;
                switch (e.ModelEnum)
                {
                    case DeviceListModelEnum.ListModel:
                        DeviceStateChangedEvent(this, new DeviceStateChangedEventArg()
                        {
                            IsVideoShow = manager.DeviceList != null && manager.DeviceList.Count > 0,
                            DevieState = App.DevieStateEnum
                        });
                        break;
                    case DeviceListModelEnum.StateModel:
                        ClearAllModes();
                        WatchDeviceFrames(null);
                        AerialModel.FrameSource = null;
                        SetAerialVisible(false);
                        PIPCamera.IsSubCameraVisible = false;
                        MainDevices.Clear();
                        IsVideoShowing = false;
                        break;
                }
            }));
        }

        /// <summary>
        /// The device list was cleared or rebuilt (plug, unplug, session unlock); the preview
        /// follows as on a device state change.
        /// </summary>
        private void ReSetDevicesEvent(object sender, ReSetDevicesEventArg e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DeviceStateChangedEvent(sender, new DeviceStateChangedEventArg()
                {
                    IsVideoShow = e.IsVideoShowing && e.Devices != null && e.Devices.Count > 0,
                    DevieState = App.DevieStateEnum
                });
            }));
        }

        /// <summary>
        /// The current frame takes the resolution list of the capture mode again.
        /// </summary>
        private void ListVideoResolutionChangedEvent(object sender, ListVideoResolutionChangedEventArg e)
        {
            SwitchResolutons(CurrentCaptureType != CaptureType.Normal && CurrentCaptureType != CaptureType.ManualDetect);
        }

        /// <summary>
        /// A split style chosen on the toolbar is applied while split screen is on.
        /// </summary>
        private void SplitStyleChangedEvent(object sender, SplitStyleChangedEventArg e)
        {
            if (!isSplitScreen || e.Style == this.PreviewType)
            {
                return;
            }
            SetScreenType(e.Style);
        }

        /// <summary>
        /// Split screen on takes the toolbar's split style (left/right when it names none); off
        /// goes back to the one-frame preview. The whiteboard empties the panes (ClearAllModes), so
        /// with no pane the layout is built again even when it is already the one wanted.
        /// </summary>
        private void SplitStatusChangedEvent(object sender, SplitStatusChangedEventArg e)
        {
            isSplitScreen = e.IsOpen;
            if (e.IsOpen)
            {
                var style = ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.LSVisualPreviewStyle;
                if (style == VisualPreviewEnum.Normal || style == VisualPreviewEnum.PreviewWindow)
                {
                    style = VisualPreviewEnum.LeftRightSplit;
                }
                if (style != this.PreviewType || VisualizerModels.Count == 0)
                {
                    SetScreenType(style);
                }
            }
            else if (this.PreviewType != VisualPreviewEnum.Normal || VisualizerModels.Count == 0)
            {
                SetScreenType(VisualPreviewEnum.Normal);
            }
        }

        /// <summary>
        /// One mask at a time: the rectangle spotlight or one of the four side masks.
        /// </summary>
        private void MaskStatusChangedEvent(object sender, MaskStatusChangedEventArg e)
        {
            FigureMaskVisible = Visibility.Collapsed;
            UpMaskVisible = Visibility.Collapsed;
            DownMaskVisible = Visibility.Collapsed;
            LeftMaskVisible = Visibility.Collapsed;
            RightMaskVisible = Visibility.Collapsed;
            if (!e.IsOpen)
            {
                EllispeMaskVisible = Visibility.Collapsed;
                return;
            }
            switch (e.MaskType)
            {
                case MaskEnum.RectMask:
                    FigureMaskVisible = Visibility.Visible;
                    break;
                case MaskEnum.UpMask:
                    UpMaskVisible = Visibility.Visible;
                    break;
                case MaskEnum.DownMask:
                    DownMaskVisible = Visibility.Visible;
                    break;
                case MaskEnum.LeftMask:
                    LeftMaskVisible = Visibility.Visible;
                    break;
                case MaskEnum.RightMask:
                    RightMaskVisible = Visibility.Visible;
                    break;
            }
        }

        private void FigureMaskClose(object e)
        {
            FigureMaskVisible = Visibility.Collapsed;
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCheckedMask = false;
        }

        private void EllispeMaskClose(object e)
        {
            EllispeMaskVisible = Visibility.Collapsed;
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCheckedMask = false;
        }

        /// <summary>
        /// The toolbar's drawing tool; senders fill only what their tool uses, so unset values
        /// keep the previous ones.
        /// </summary>
        private void DarwTypeEvent(object sender, DarwTypeEventArg e)
        {
            if (e == null)
            {
                return;
            }
            DrawType = e.DrawType;
            if (e.DrawColor != null)
            {
                DrawColor = e.DrawColor;
            }
            if (e.DrawSize > 0)
            {
                DrawWidth = e.DrawSize;
            }
            if (e.DisappearTime > 0)
            {
                DisappearTime = e.DisappearTime;
            }
            if (e.DrawType == DrawTypeEnum.InputText)
            {
                if (e.CurFontFamily != null)
                {
                    CurFontFamily = e.CurFontFamily;
                }
                IsFontBold = e.IsBold;
                IsFontItalics = e.IsItalics;
                IsFontUnderLine = e.IsUnderLine;
            }
            // The canvas takes the mouse only while one of its tools (pen, shape, text, eraser,
            // select) is on; in move mode, and for the frames' own FigTrans and magnifier tools,
            // it lets the mouse through to the frames.
            IsCanvasEdit = e.DrawType != DrawTypeEnum.Move && e.DrawType != DrawTypeEnum.FigTrans && e.DrawType != DrawTypeEnum.Magnifier;
            IsOpenMouseForFigTrans = e.DrawType == DrawTypeEnum.FigTrans;
        }

        /// <summary>
        /// Undo: one drawing fewer, never below 0; the canvas on screen then removes its last
        /// drawing (CustomInkCanvas.DrawCountChanged). The toolbar publishes it with no argument.
        /// </summary>
        private void DrawBackEvent(object sender, DrawBackEventArg e)
        {
            if (DrawCount > 0)
            {
                DrawCount--;
            }
        }

        private void RemoveOneWhitePageEvent(object sender, RemoveOneWhitePageEventArg e)
        {
            RemoveOneWhiteBorder(e.Index, e.ShowIndex);
        }

        private void MagnifierEvent(object sender, MagnifierEventArg e)
        {
            MagnifierVisibility = e.IsOpen ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The tool bar sends 0, 1 or 2 (Mini, Mid, Max); the lens magnifies 2, 3 or 4 times.
        /// </summary>
        private void MagnifierScaleChanged(object sender, VideoMagnifierScaleEventArg e)
        {
            MagnifierScale = e.MagnifierScale + 2;
        }

        private void EraserWidthChanged(object sender, EraserWidthChangedArg e)
        {
            EraserWidth = e.EraserWidth;
        }

        #endregion
    }
}
