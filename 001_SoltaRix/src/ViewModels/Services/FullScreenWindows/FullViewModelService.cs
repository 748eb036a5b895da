using System;
using System.Threading.Tasks;
using System.Windows;
using SoltaRix.Enums.FullScreenWindows;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.FullScreenWindows;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.VideoManager;
using SoltaRix.ViewModels.FullScreenWindows;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Controls.Transforms.Models;
using LanleVel.MVVM.Framework;
using LanleVel.Log;

namespace SoltaRix.ViewModels.Services.FullScreenWindows
{
    /// <summary>
    /// Command and event handlers of the full screen window; they act on the locator's
    /// FullScreenViewModel.
    /// </summary>
    public static class FullViewModelService
    {
        public static void WinClose(EventCommandParameter param)
        {
            // Like the visualizer full screen, only the active window is closed.
            FullWindows.VPFullScreenViewModelService.WinClose(param);
        }

        public static void WinLoaded(EventCommandParameter param)
        {
            Window full = param.Parameter as Window;
            if (full != null)
            {
                full.WindowState = WindowState.Maximized;
            }
            ViewModelLocator.GetInstance().FullScreenViewModel.ViewMode = ViewMode.Optimal;
        }

        /// <summary>
        /// Turns the picture 90 degrees to the left; the angle stays within -270..270, as the tool
        /// bar's rotation does.
        /// </summary>
        public static void LeftRotate(EventCommandParameter param)
        {
            var fullVm = ViewModelLocator.GetInstance().FullScreenViewModel;
            fullVm.Rotate = (fullVm.Rotate - 90.0) % 360.0;
        }

        public static void RightRotate(EventCommandParameter param)
        {
            var fullVm = ViewModelLocator.GetInstance().FullScreenViewModel;
            fullVm.Rotate = (fullVm.Rotate + 90.0) % 360.0;
        }

        /// <summary>
        /// Steps the scale by 0.1; the Scale setter keeps it between MinScale and 3.
        /// </summary>
        public static void Zoom(ZoomType zoomType)
        {
            var fullVm = ViewModelLocator.GetInstance().FullScreenViewModel;
            fullVm.ViewMode = ViewMode.Free;
            if (zoomType == ZoomType.In)
            {
                fullVm.Scale += 0.1;
            }
            else
            {
                fullVm.Scale -= 0.1;
            }
        }

        public static void Original(object obj)
        {
            ViewModelLocator.GetInstance().FullScreenViewModel.ViewMode = ViewMode.Original;
        }

        public static void Optimal(object obj)
        {
            ViewModelLocator.GetInstance().FullScreenViewModel.ViewMode = ViewMode.Optimal;
        }

        /// <summary>
        /// Starts the timed capture of the navigation the window was opened from.
        /// </summary>
        public static void Start(object obj)
        {
            var fullVm = ViewModelLocator.GetInstance().FullScreenViewModel;
            if (fullVm.MainBase != null)
            {
                fullVm.MainBase.Start(fullVm.MainBase);
            }
        }

        public static void Stop(object obj)
        {
            var fullVm = ViewModelLocator.GetInstance().FullScreenViewModel;
            if (fullVm.MainBase != null)
            {
                fullVm.MainBase.Stop(fullVm.MainBase);
            }
        }

        /// <summary>
        /// Saves one photo into the navigation's folder, named by its prefix and name format, turns
        /// it by the window's angle and adds it to the folder list. The button is off meanwhile.
        /// </summary>
        public static void Capture(object obj)
        {
            var fullVm = ViewModelLocator.GetInstance().FullScreenViewModel;
            var parameter = fullVm.FullScreenParameter;
            string photoFullPath = PathHelper.CreateFileFullPath(parameter.NavigationPath,
                parameter.Prefix, parameter.NameFormat, parameter.OutputFormat, "jpg");
            float angle = (float)fullVm.Rotate;
            VideoManagerViewModel videoVm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            Task.Factory.StartNew(() =>
            {
                ApplicationHelper.Invoke(() => { fullVm.CaptureIsEnabled = false; });
                try
                {
                    if (videoVm.Capture(photoFullPath))
                    {
                        ImageProcessHelper.ToolBar_Rotate(photoFullPath, photoFullPath, angle);
                        ApplicationHelper.BeginInvoke(() =>
                        {
                            fullVm.CaptureIsEnabled = true;
                            FolderAddItemEventArg arg = new FolderAddItemEventArg(null);
                            arg.InitalizationWhenExistFile(photoFullPath, true);
                            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, arg);
                        });
                    }
                    else
                    {
                        ApplicationHelper.Invoke(() => { fullVm.CaptureIsEnabled = true; });
                    }
                }
                catch (Exception e)
                {
                    LogHelper.LogError(e);
                    ApplicationHelper.Invoke(() => { fullVm.CaptureIsEnabled = true; });
                }
            });
        }

        public static void Focus(object obj)
        {
            DeviceOpManager.Focus(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, "");
        }

        /// <summary>
        /// Takes the parameters of the full screen being opened: the selected navigation, its
        /// angle, and a fitted view.
        /// </summary>
        public static void OpenFullScreen(object sender, OpenFullScreenEventArg arg)
        {
            var fullVm = ViewModelLocator.GetInstance().FullScreenViewModel;
            fullVm.FullScreenParameter = arg.FullScreen;
            fullVm.MainBase = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation;
            if (fullVm.MainBase != null)
            {
                fullVm.Rotate = fullVm.MainBase.ToolBarParameter.Angle;
            }
            fullVm.ViewMode = ViewMode.Optimal;
        }

        /// <summary>
        /// Another camera has other picture sizes, so the original size is read again and the view
        /// refitted.
        /// </summary>
        public static void VideoCuerrentDeviceChanged(object sender, VideoCuerrentDeviceChangedEventArg arg)
        {
            var fullVm = ViewModelLocator.GetInstance().FullScreenViewModel;
            ResolutionModel resolution = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentPreviewResolution;
            if (resolution != null)
            {
                fullVm.OriginalWidth = resolution.Width;
                fullVm.OriginalHeight = resolution.Height;
            }
            fullVm.ViewMode = ViewMode.Optimal;
        }
    }
}
