/*
 * Drives the connection-type chooser for the visual camera. A USB choice closes the window and
 * publishes a FindWIFIDeviceEventArgs of type FindUSB, while the AP and STA choices set
 * App.WifiMode and start a network search. FindDevice swaps the chooser for the searching panel
 * and runs DescoverClient on a task. Replies arrive through the subscription made in
 * InitializedCommand; the handler turns them into NetDevInfo entries, closes this window and opens
 * the found-device list. If nothing signals within six seconds, a mode-specific failure message is
 * shown instead.
 */
using SoltaRix.Helpers;
using SoltaRix.ViewModels;
using SoltaRix.VisualizerTool.Enums;
using SoltaRix.VisualizerTool.Models;
using SoltaRix.VisualizerTool.Views;
using LanleVel.MVVM.Framework;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using LanleVel.Log;

namespace SoltaRix.VisualizerTool.ViewModels
{
    public class SelectTypeViewModel : BaseViewModel
    {
        public SelectTypeViewModel(Window win)
        {
            this.window = win;
        }

        private Window window
        {
            get;
            set;
        }

        public System.Windows.Input.ICommand WinCloseCommand
        {
            get;
            set;
        }

        public System.Windows.Input.ICommand USBCheckedCommand
        {
            get;
            set;
        }

        public System.Windows.Input.ICommand WIFICheckedCommand
        {
            get;
            set;
        }

        public System.Windows.Input.ICommand MouseDownCommand
        {
            get;
            set;
        }

        public System.Windows.Input.ICommand SwitchSTACommand
        {
            get;
            set;
        }

        public System.Windows.Input.ICommand CancelSwitchCommand
        {
            get;
            set;
        }

        public System.Windows.Input.ICommand STADCheckedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Starts collapsed, while SelectVisible and SuccessedTipVisible start at the enum default,
        /// Visible, so the chooser panel shows first.
        /// </summary>
        Visibility lookingVisible = Visibility.Collapsed;
        public Visibility LookingVisible
        {
            get
            {
                return lookingVisible;
            }
            set
            {
                lookingVisible = value;
                this.RaisePropertyChanged("LookingVisible");
            }
        }

        Visibility selectVisible;
        public Visibility SelectVisible
        {
            get
            {
                return selectVisible;
            }
            set
            {
                selectVisible = value;
                this.RaisePropertyChanged("SelectVisible");
            }
        }
        Visibility successedVisible = Visibility.Collapsed;
        public Visibility SuccessedVisible
        {
            get
            {
                return successedVisible;
            }
            set
            {
                successedVisible = value;
                this.RaisePropertyChanged("SuccessedVisible");
            }
        }

        Visibility successedTipVisible;
        public Visibility SuccessedTipVisible
        {
            get
            {
                return successedTipVisible;
            }
            set
            {
                successedTipVisible = value;
                this.RaisePropertyChanged("SuccessedTipVisible");
            }
        }

        Visibility switchVisible = Visibility.Collapsed;
        public Visibility SwitchVisible
        {
            get
            {
                return switchVisible;
            }
            set
            {
                switchVisible = value;
                this.RaisePropertyChanged("SwitchVisible");
            }
        }

        string lookingDeviceTip;
        public string LookingDeviceTip
        {
            get
            {
                return lookingDeviceTip;
            }
            set
            {
                lookingDeviceTip = value;
                RaisePropertyChanged("LookingDeviceTip");
            }
        }

        string staModeText;
        public string STAModeText
        {
            get
            {
                return staModeText;
            }
            set
            {
                staModeText = value;
                RaisePropertyChanged("STAModeText");
            }
        }

        string apModeText;
        public string APModeText
        {
            get
            {
                return apModeText;
            }
            set
            {
                apModeText = value;
                RaisePropertyChanged("APModeText");
            }
        }

        string usbModeText;
        public string USBModeText
        {
            get
            {
                return usbModeText;
            }
            set
            {
                usbModeText = value;
                RaisePropertyChanged("USBModeText");
            }
        }

        string selectConnectionText;
        public string SelectConnectionText
        {
            get
            {
                return selectConnectionText;
            }
            set
            {
                selectConnectionText = value;
                RaisePropertyChanged("SelectConnectionText");
            }
        }

        protected override void InitializedAttribute()
        {

        }

        protected override void InitializedCommand()
        {
            this.WinCloseCommand = new DelegateCommand<EventCommandParameter>(WinClose);
            this.USBCheckedCommand = new DelegateCommand<EventCommandParameter>(USBChecked);
            this.WIFICheckedCommand = new DelegateCommand<EventCommandParameter>(WIFIChecked);
            this.MouseDownCommand = new DelegateCommand<EventCommandParameter>(MouseDown);
            this.STADCheckedCommand = new DelegateCommand<EventCommandParameter>(STADChecked);
            // Removed again in DiscoveredCallbackFuc and WinClose; until then, any published
            // discovery result, from any caller, reaches this view model.
            EventAggregator<DesCoryClientEventArg>.Instance.Event += DiscoveredCallbackFuc;
        }

        protected override void RegisterLanguageHandle()
        {
            LookingDeviceTip = LanguageHelper.CurrentPackage["VisualCam_LookingDeviceTip"];
            USBModeText = LanguageHelper.CurrentPackage["VisualCam_USBModeText"];
            APModeText = LanguageHelper.CurrentPackage["VisualCam_APModeText"];
            STAModeText = LanguageHelper.CurrentPackage["VisualCam_STAModeText"];
            SelectConnectionText = LanguageHelper.CurrentPackage["VisualCam_SelectConnection"];
        }

        private void STADChecked(EventCommandParameter parameter)
        {
            var win = parameter.Parameter;
            // The mode is set before the search starts and is left unchanged if the search fails.
            App.WifiMode = WifiMode.STA;
            this.FindDevice(() =>
            {
                this.FindDeciceFail(LanguageHelper.CurrentPackage["Key_FindDeviceFailTip"]);
            });
        }

        private void DiscoveredCallbackFuc(object sender, DesCoryClientEventArg e)
        {
            var findeDevs = new List<NetDevInfo>();

            // An empty or missing reply list still runs the rest, so App.WifiDevInfos becomes an
            // empty list and an empty device window can open.
            if (e.Message != null
                && e.Message.Count > 0)
            {
                foreach (var item in e.Message)
                {
                    NetDevInfo dev = new NetDevInfo();
                    // Each reply becomes one entry whatever SetParamByXML extracts; duplicates are
                    // removed only later, when the view model is filled.
                    dev.SetParamByXML(item);
                    findeDevs.Add(dev);
                }
            }
            App.WifiDevInfos = findeDevs;
            // DescoverClient publishes from its receive thread, so closing this window and
            // creating views are marshalled to the UI dispatcher.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Unsubscribing here means later publishes no longer reach this chooser, which is
                // closed on the next line.
                EventAggregator<DesCoryClientEventArg>.Instance.Event -= DiscoveredCallbackFuc;
                this.window.Close();

                bool isOpened = false;
                // Only one found-device window is kept. If the main view already owns one, the new
                // results are stored in App.WifiDevInfos but not shown.
                foreach (var item in ViewModelLocator.MainViewInstance.OwnedWindows)
                {
                    if (item is FindedDeviceView)
                    {
                        isOpened = true;
                    }
                }
                if (isOpened)
                {
                    return;
                }
                var view = new FindedDeviceView();
                var viewModel = new FindedDeviceViewModel();
                view.DataContext = viewModel;
                foreach (var devinfo in findeDevs)
                {
                    // Devices are de-duplicated by DevName, keeping the first reply received for
                    // each name.
                    var ishave = viewModel.DevInfos.Any(o =>
                {
                    return o.DevName.Equals(devinfo.DevName);
                });
                    if (!ishave)
                        viewModel.DevInfos.Add(devinfo);
                }
                if (viewModel.DevInfos.Count > 0)
                {
                    viewModel.DeviceIndex = 0;
                }
                // Worked example: three devices give 130 + 3 × 30 + 60 = 280 pixels, and none
                // gives 190.
                view.Height = 130 + viewModel.DevInfos.Count * 30 + 60; //胶布，计算win高度
                view.Owner = ViewModelLocator.MainViewInstance;
                view.Show();
            }));
        }

        private void MouseDown(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            if (win != null)
            {
                // DragMove requires the left mouse button to be held down, otherwise WPF throws
                // InvalidOperationException, so this command must be bound to a left-button press.
                win.DragMove();
            }
        }

        private void WinClose(EventCommandParameter parameter)
        {
            // Stopping first closes the socket so that a pending receive ends, and dropping the
            // handler keeps late results from opening the device list after the chooser is closed.
            DescoverClient.StopDescory();
            EventAggregator<DesCoryClientEventArg>.Instance.Event -= DiscoveredCallbackFuc;
            var win = parameter.Parameter as Window;
            if (win != null)
            {
                win.Close();
            }
        }

        private void USBChecked(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            if (win != null)
            {
                win.Close();
            }
            // Any running search is stopped after the window closes, then the USB path is
            // announced to subscribers of FindWIFIDeviceEventArgs.
            DescoverClient.StopDescory();
            LogHelper.LogInfo("is USB");
            EventAggregator<EventHandlers.VisualizerPanel.FindWIFIDeviceEventArgs>.Instance.Publish(this, new EventHandlers.VisualizerPanel.FindWIFIDeviceEventArgs() { Type = (int)FindWIFIType.FindUSB });
        }

        public void FindDevice(Action failaction)
        {
            // Swaps the chooser panel for the searching panel; nothing in this class switches them
            // back, whether the search succeeds or fails.
            SelectConnectionText = LanguageHelper.CurrentPackage["VisualCam_FindDeviceText"];
            SelectVisible = Visibility.Collapsed;
            LookingVisible = Visibility.Visible;
            Task.Factory.StartNew(() =>
            {
                // The reset must come before GetDeviceInfo, because a signal left over from an
                // earlier search would make WaitOne return true at once.
                DescoverClient.ResetEvent.Reset();
                DescoverClient.GetDeviceInfo();
                // True only if the receive thread set the event within 6000 ms; GetDeviceInfo
                // returns once the pings are sent, which takes at least 50 ms per MAC.
                return DescoverClient.ResetEvent.WaitOne(6000);
            }).ContinueWith((r) =>
            {
                // The socket is closed on both outcomes, which also ends a receive thread that is
                // still waiting for more replies.
                DescoverClient.StopDescory();
                if (!r.Result)
                {
                    // The failure action touches the UI, so it is invoked through the dispatcher
                    // and not on the continuation's own thread.
                    Application.Current.Dispatcher.Invoke(failaction);
                }
            });
        }

        public void FindDeciceFail(string message)
        {
            ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], message);
        }

        private void WIFIChecked(EventCommandParameter parameter)
        {
            var win = parameter.Parameter;
            // AP mode runs the same search with its own failure text; only App.WifiMode and the
            // message key differ from STADChecked.
            App.WifiMode = WifiMode.AP;
            this.FindDevice(() =>
            {
                this.FindDeciceFail(LanguageHelper.CurrentPackage["Key_APFindDeviceFailTip"]);
            });
        }
    }
}
