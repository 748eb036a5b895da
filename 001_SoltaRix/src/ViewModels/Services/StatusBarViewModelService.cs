/*
 * Static helpers behind the status bar: they keep the zoom-scale list, apply combo-box choices of
 * device, video resolution, format and resolution, and react to published folder, capture and
 * navigation events. Command handlers take the view from an EventCommandParameter and read the
 * StatusBarViewModel from its DataContext, while event handlers fetch it from the ViewModelLocator
 * singleton. Index 0 of ScaleCollection is set aside as a live zoom readout, and choosing any
 * other entry publishes a scale-changed event. When sub-camera-only mode is on, navigation merges
 * sub devices into the main scene on entering Live and releases them on leaving it.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Enums.VideoManager;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.StatusBar;
using SoltaRix.Models;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System;
using SoltaRix.EventHandlers.NavigationBar;
using System.Windows.Controls;
using SoltaRix.EventHandlers.Folder;

namespace SoltaRix.ViewModels.Services
{
    /// <summary>
    /// Holds no state of its own; every member is static and works on a view model that is passed
    /// in or looked up through ViewModelLocator.
    /// </summary>
    class StatusBarViewModelService
    {
        public static void InitializedScale(StatusBarViewModel statusBarViewModel)
        {
            // Preset entries come first, and then a disabled entry is put in front of them at
            // index 0.
            statusBarViewModel.ScaleCollection = ScaleOptionModel.CreateCutOptionModels();
            // This entry shows the current Scale and cannot be picked as a preset;
            // ScaleRateChangedEvent later rewrites its text with the live zoom.
            var item = new ScaleOptionModel { ScaleMode = ScaleEnum.None, DisplayName = statusBarViewModel.Scale.ToString(), ItemIsEnable = false };
            statusBarViewModel.ScaleCollection.Insert(0, item);
            // Selects the readout entry, so the combo box starts on the current scale rather than
            // on a preset.
            statusBarViewModel.CurrentScale = statusBarViewModel.ScaleCollection.FirstOrDefault();
        }

        public static void ScaleRateChangedEvent(StatusBarViewModel statusBarViewModel, double scale)
        {
            // A value above 300 is formatted as 0, so the readout then shows "0%".
            if (scale > 300)
                scale = 0;

            // An empty collection means InitializedScale has not run, so there is no readout slot
            // to update.
            if (statusBarViewModel.ScaleCollection.Count < 1)
                return;

            // The value is a factor: 1.25 becomes (int)125.0 and shows "125%", and the cast
            // truncates, so 0.333 shows "33%".
            statusBarViewModel.ScaleCollection[0].DisplayName = string.Format("{0}%", (int)(scale * 100));
            // Pointing the selection at index 0 shows the readout; ScaleViewComboBoxSelected
            // returns early for that entry, so no scale event is published again.
            statusBarViewModel.ScaleIndex = 0;

        }

        internal static void VisualizerResolutionChanged(EventCommandParameter parameter)
        {
            StatusBarView statusBarView = parameter.Parameter as StatusBarView;
            // Here and in the handlers below, a DataContext that is not a StatusBarViewModel ends
            // the call.
            StatusBarViewModel statusBarVm = statusBarView.DataContext as StatusBarViewModel;
            if (statusBarVm == null)
                return;

            Task.Factory.StartNew(() =>
            {
                if (ViewModelLocator.GetInstance().VideoManagerViewModel != null)
                    if (statusBarVm.VisualizerResolutionIndex >= 0)
                    {
                    }
            });
        }

        internal static void VideoResolutionChanged(EventCommandParameter parameter)
        {
            StatusBarView statusBarView = parameter.Parameter as StatusBarView;
            StatusBarViewModel statusBarVm = statusBarView.DataContext as StatusBarViewModel;
            if (statusBarVm == null)
                return;

            // Runs on a background task, and only when the locator has a VideoManagerViewModel and
            // the selector has a selection; -1 means nothing is selected.
            Task.Factory.StartNew(() =>
             {
                 if (ViewModelLocator.GetInstance().VideoManagerViewModel != null)
                     if (statusBarVm.VideoResolutionIndex > -1)
                     {

                         // The selector index is used directly against
                         // CurrentMainDevice.VideoResolutionCollection, so both must list items in
                         // the same order.
                         statusBarVm.CurrentMainDevice.CurrentVideoResolution = statusBarVm.CurrentMainDevice.VideoResolutionCollection[statusBarVm.VideoResolutionIndex];

                     }
             });

        }

        internal static void FormatChanged(EventCommandParameter parameter)
        {
            StatusBarView statusBarView = parameter.Parameter as StatusBarView;
            StatusBarViewModel statusBarVm = statusBarView.DataContext as StatusBarViewModel;
            if (statusBarVm == null)
                return;

            Task.Factory.StartNew(() =>
            {
                if (ViewModelLocator.GetInstance().VideoManagerViewModel != null)
                    if (statusBarVm.FormatIndex > -1)
                    {
                        // Same pattern: FormatIndex is an index into
                        // CurrentMainDevice.VideoFormatCollection.
                        statusBarVm.CurrentMainDevice.CurrentFormat = statusBarVm.CurrentMainDevice.VideoFormatCollection[statusBarVm.FormatIndex];

                    }
            });
        }

        internal static void ResolutionChanged(EventCommandParameter parameter)
        {
            StatusBarView statusBarView = parameter.Parameter as StatusBarView;
            StatusBarViewModel statusBarVm = statusBarView.DataContext as StatusBarViewModel;
            if (statusBarVm == null)
                return;

            Task.Factory.StartNew(() =>
            {
                if (ViewModelLocator.GetInstance().VideoManagerViewModel != null)
                    if (statusBarVm.ResolutionIndex > -1)
                    {
                        // Same pattern: ResolutionIndex is an index into
                        // CurrentMainDevice.ResolutionCollection.
                        statusBarVm.CurrentMainDevice.CurrentResolution = statusBarVm.CurrentMainDevice.ResolutionCollection[statusBarVm.ResolutionIndex];

                    }
            });
        }
        internal static void SetSelectedDevice(StatusBarViewModel viewModel)
        {
            // Leaves the selection unchanged when there is no device list, or while the video
            // manager is updating or the device list is resetting, so selection events raised by
            // those operations do not switch devices.
            if (viewModel.MainDeviceCollection == null || viewModel.MainDeviceCollection.Count <= 0)
                return;
            if (DeviceOpManager.isUpdateVideoManager == true)
                return;
            if (DeviceListOps.Instance.IsResetDevice == true)
                return;

            if (viewModel != null)
            {
                


                Task.Factory.StartNew(() =>
                   {

                       if (ViewModelLocator.GetInstance().VideoManagerViewModel != null)
                           if (viewModel.DeviceIndex >= 0)
                           {
                               // Matches the selected entry by Key against each DeviceListOps
                               // entry's CurrentDevice.Key; FirstOrDefault yields null when no
                               // entry matches.
                               viewModel.CurrentMainDevice = DeviceListOps.Instance.DeviceList.Where(o => o.CurrentDevice.Key == viewModel.MainDeviceCollection[viewModel.DeviceIndex].Key).FirstOrDefault();
                               // The match is cast to MainDevice and handed to the visualizer,
                               // which selects that camera in its pane.
                               ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.VisualizerViewModel.SelectCameraInPane((MainDevice)viewModel.CurrentMainDevice);
                               // Clears IsUnSelectVideo once a device has been chosen.
                               viewModel.IsUnSelectVideo = false;
                           }

                   });
            }

        }
     
        internal static void DeviceSelectionChanged(EventCommandParameter parameter)
        {
            StatusBarView statusBarView = parameter.Parameter as StatusBarView;
            StatusBarViewModel statusBarViewModel = statusBarView.DataContext as StatusBarViewModel;
            var selectionChangedEvetArgs = parameter.EventArgs as SelectionChangedEventArgs;

            // A selection that only removes items skips the equality check and goes straight to
            // SetSelectedDevice.
            if (selectionChangedEvetArgs.AddedItems.Count > 0)
            {
                var nowDevice = statusBarViewModel.VideoManagerViewModel.MainDeviceScene.CurrentDevice;
                if (nowDevice != null)
                {
                    // The as cast gives null for items that are not DeviceModel; Equals then
                    // decides whether the pick is the scene's current device.
                    var selectedDevice = selectionChangedEvetArgs.AddedItems[0] as DeviceModel;
                    if (nowDevice.Equals(selectedDevice))
                    {
                        // Picking the device that is already current does nothing, which avoids
                        // reselecting the same camera.
                        return;
                    }
                }
            }

         
                SetSelectedDevice(statusBarViewModel);
        }

        internal static void VideoSetting(object parameter)
        {
            // Opens the video settings window through the VideoManagerViewModel held by the
            // locator.
            ViewModelLocator.GetInstance().VideoManagerViewModel.ShowVideoSettingWnd();
        }

        public static void ScaleViewComboBoxSelected(EventCommandParameter parameter)
        {
            UserControl statusBarView = parameter.Parameter as UserControl;
            StatusBarViewModel statusBarViewModel = statusBarView.DataContext as StatusBarViewModel;
            // The index 0 readout is not a preset, so choosing it publishes nothing.
            if (statusBarViewModel.CurrentScale == statusBarViewModel.ScaleCollection[0])
                return;
            string scale = statusBarViewModel.CurrentScale.DisplayName;
            // Removes the trailing "%": "150%" becomes "150", which parses to 150 and gives 1.5
            // after the division below. double.Parse follows the current culture.
            scale = scale.Substring(0, scale.Length - 1);
            var sc = double.Parse(scale);
            sc = sc / 100;
            var arg = new StatusBarScaleChangedEventArgs
            {
                Scale = sc
            };

            // Published with a null sender; subscribers read only the Scale factor.
            EventAggregator<StatusBarScaleChangedEventArgs>.Instance.Publish(null, arg);

        }
        public static void FolderSelectedChanged(object sender, FolderSelectedChangedEventArg eventArg)
        {
            var statusBarVm = ViewModelLocator.GetInstance().StatusBarViewModel;
            if (statusBarVm != null)
            {
                // File follows the event's CurrentFile and becomes null when the event carries
                // none; nothing happens when the locator has no status bar view model.
                if (eventArg.CurrentFile != null)
                {
                    statusBarVm.File = eventArg.CurrentFile;
                }
                else
                {
                    statusBarVm.File = null;
                }
            }
        }

        public static void AutoFigTranslatingStateEvent(object sender, AutoFigTranslatingStateEventArg e)
        {
            var vm = ViewModelLocator.GetInstance().StatusBarViewModel;
            // Translation and capture events both write ShadeLayer, so whichever event arrives
            // last decides the shade.
            vm.ShadeLayer = e.IsOpen;
        }

        public static void CaptureStatusChanged(object sender, CaptureStatusChangedEventArg eventArg)
        {
            var vm = ViewModelLocator.GetInstance().StatusBarViewModel;
            vm.ShadeLayer = eventArg.IsBegin;
        }

        internal static void NavigationSelectionChanged(object sender, NavigationSelectionChangedEventArgs e)
        {
            try
            {
                var statusBarVm = ViewModelLocator.GetInstance().StatusBarViewModel;

                // Three cases: None hides both resolution selectors, VisualizerType shows only the
                // visualizer one, and every other type shows only the video one.
                if (e.NavigationParameter.ResolutionType == ResolutionTypeEnum.None)
                {
                    statusBarVm.VideoResolutionVisible = Visibility.Hidden;
                    statusBarVm.VisualizerResolutionVisible = Visibility.Hidden;
                }
                else if (e.NavigationParameter.ResolutionType == ResolutionTypeEnum.VisualizerType)
                {
                    statusBarVm.VideoResolutionVisible = Visibility.Hidden;
                    statusBarVm.VisualizerResolutionVisible = Visibility.Visible;
                }
                else
                {
                    statusBarVm.VideoResolutionVisible = Visibility.Visible;
                    statusBarVm.VisualizerResolutionVisible = Visibility.Hidden;
                }

                // The set-to-video button is visible only on the Visualizer page.
                statusBarVm.SetToVideoBtnVisible = e.Navigation == NavigationEnum.Visualizer;
                // The device merging below runs only when IsUseOnlySubCamera is nonzero.
                if(App.SoftwareModel.IsUseOnlySubCamera == 0)
                {
                    return;
                }
                // True when the main scene already holds a device of type Main.
                bool bIsReInsertMainDevice = statusBarVm.VideoManagerViewModel.MainDeviceScene.DeviceCollection.Any(o => o.DeviceType == DeviceTypeEnum.Main);
                // On entering Live with no main device, each sub device whose PID and VID are not
                // yet in the scene is added, so repeated navigation does not add duplicates.
                if (e.Navigation == NavigationEnum.Live && bIsReInsertMainDevice == false)
                {
                    foreach (var item in statusBarVm.VideoManagerViewModel.SubDevice.DeviceCollection)
                    {
                        if (statusBarVm.VideoManagerViewModel.MainDeviceScene.DeviceCollection.Any(o => o.PID == item.PID && o.VID == item.VID) == false)
                        {
                            statusBarVm.VideoManagerViewModel.MainDeviceScene.DeviceCollection.Add(item);
                        }
                    }

                    // Points the status bar at the scene's own collection and selects its first
                    // device.
                    statusBarVm.MainDeviceCollection = statusBarVm.VideoManagerViewModel.MainDeviceScene.DeviceCollection;
                    statusBarVm.CurrentMainDevice = statusBarVm.VideoManagerViewModel.MainDeviceScene;
                    statusBarVm.DeviceIndex = 0;

                    statusBarVm.VideoManagerViewModel.IsMainCameraEnable = true;

                }
                else if (e.PreNavigation == NavigationEnum.Live && statusBarVm.VideoManagerViewModel.MainDeviceScene.CurrentDevice.DeviceType != DeviceTypeEnum.Main)
                {

                    // Runs on leaving Live when the current device is not Main and the scene holds
                    // no Main device at all.
                    if (statusBarVm.VideoManagerViewModel.MainDeviceScene.DeviceCollection.Any(o => o.DeviceType == DeviceTypeEnum.Main) == false)
                    {
                        // Skipped when the scene is empty, when the target page is Visualizer, or
                        // while a device switch is in progress.
                        if (statusBarVm.VideoManagerViewModel.MainDeviceScene.DeviceCollection.Count > 0 && e.Navigation != NavigationEnum.Visualizer && SwitchDeviceListModelSvc.Instance.IsSwitching == false)
                        {
                            // Subscribers learn of the OnlySubDevice state before resources are
                            // released.
                            EventAggregator<VideoBeforeOptionEventArgs>.Instance.Publish(null, new VideoBeforeOptionEventArgs { Status = VideoManagerStatus.OnlySubDevice });
                            Task.Factory.StartNew(() =>
                            {
                                // Releasing runs off the UI thread, and the continuation below
                                // starts only after it finishes.
                                statusBarVm.VideoManagerViewModel.MainDeviceScene.ReleaseWorkingResource();
                            }).ContinueWith(r =>
                            {
                                // The UI-bound collection and properties must change on the
                                // dispatcher thread. If the status bar still holds the scene's
                                // collection from the Live branch, clearing it empties the scene
                                // list as well.
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    statusBarVm.MainDeviceCollection.Clear();
                                    statusBarVm.CurrentMainDevice = new BaseDevice();
                                    statusBarVm.VideoSettingVisibility = Visibility.Collapsed;
                                }));
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged and the exception is swallowed, so visibility
                // changes made before the failure stay in place.
                LogHelper.LogError(string.Format("StatusBar NavigationSelectionChanged error:{0}", ex.StackTrace));
            }
        }
    }
}
