/*
 * Backs a camera control menu that copies the current device's flip, mirror and power-line
 * frequency settings into bindable properties and pushes user changes back to DevicesPresenter.
 * Init has to run before the menu is used. It seeds the two frequency options once, selects the
 * one matching the device, and shows the flip and mirror toggles only when CurrentOPDevice
 * supports them, reading their state from the device. The click and selection handlers read the
 * already bound properties, not their parameters, and forward them to the device. Reset turns flip
 * and mirror off on both the device and the view.
 */
using SoltaRix.Consts;
using SoltaRix.Enums.BelsaNex;
using SoltaRix.Models.BelsaNex;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRix.ViewModels.BelsaNex
{
    /// <summary>
    ///ViiCam摄像头控制ViewModel
    /// </summary>
    public class CameraControlViewModel : BaseViewModel
    {
        #region 数据成员

        /// <summary>
        /// Visibility of the mirror toggle, set by Init from the device's SupportMirror flag.
        /// </summary>
        private Visibility mirrorVisible;
        private Visibility flipVisible;
        private bool isFlipChecked;
        private bool isMirrorChecked;
        /// <summary>
        /// Filled once by Init with the 50 Hz and 60 Hz options; the view selects from this list.
        /// </summary>
        private ObservableCollection<FrequencyModel> frequencies = new ObservableCollection<FrequencyModel>();
        /// <summary>
        /// Selected option: Init sets it to the entry whose FrequencyType matches the device, and
        /// FrequencySelectionChanged reads it.
        /// </summary>
        private FrequencyModel frequency;
        private double sBoxHeight;
        private string cameraControlText;
        private string flipText;
        private string flickeringOutText;
        private string resetText;
        private string quitText;

        #endregion

        #region 属性

        public Visibility MirrorVisible
        {
            get
            {
                return mirrorVisible;
            }
            set
            {
                mirrorVisible = value;
                RaisePropertyChanged("MirrorVisible");
            }
        }

        public Visibility FlipVisible
        {
            get
            {
                return flipVisible;
            }
            set
            {
                flipVisible = value;
                RaisePropertyChanged("FlipVisible");
            }
        }

        /// <summary>
        /// State of the flip toggle; FlipClick sends whatever value this holds when the command
        /// runs.
        /// </summary>
        public bool IsFlipChecked
        {
            get
            {
                return isFlipChecked;
            }
            set
            {
                isFlipChecked = value;
                RaisePropertyChanged("IsFlipChecked");
            }
        }

        /// <summary>
        /// State of the mirror toggle; MirrorClick sends whatever value this holds when the command
        /// runs.
        /// </summary>
        public bool IsMirrorChecked
        {
            get
            {
                return isMirrorChecked;
            }
            set
            {
                isMirrorChecked = value;
                RaisePropertyChanged("IsMirrorChecked");
            }
        }
        /// <summary>
        /// 频率（50HZ,60HZ）
        /// </summary>
        public ObservableCollection<FrequencyModel> Frequencies
        {
            get
            {
                return frequencies;
            }
            set
            {
                frequencies = value;
                RaisePropertyChanged("Frequencies");
            }
        }
        public FrequencyModel Frequency
        {
            get
            {
                return frequency;
            }
            set
            {
                frequency = value;
                RaisePropertyChanged("Frequency");
            }
        }
        public double SBoxHeight
        {
            get
            {
                return sBoxHeight;
            }
            set
            {
                sBoxHeight = value;
                RaisePropertyChanged("SBoxHeight");
            }
        }
        /// <summary>
        /// RegisterLanguageHandle fills the captions from the language package; setters notify with
        /// literal property names, and those names must match for bindings to refresh.
        /// </summary>
        public string CameraControlText
        {
            get
            {
                return cameraControlText;
            }
            set
            {
                cameraControlText = value;
                RaisePropertyChanged("CameraControlText");
            }
        }

        public string FlipText
        {
            get
            {
                return flipText;
            }
            set
            {
                flipText = value;
                RaisePropertyChanged("FlipText");
            }
        }

        public string FlickeringOutText
        {
            get
            {
                return flickeringOutText;
            }
            set
            {
                flickeringOutText = value;
                RaisePropertyChanged("FlickeringOutText");
            }
        }

        public string ResetText
        {
            get
            {
                return resetText;
            }
            set
            {
                resetText = value;
                RaisePropertyChanged("ResetText");
            }
        }

        public string QuitText
        {
            get
            {
                return quitText;
            }
            set
            {
                quitText = value;
                RaisePropertyChanged("QuitText");
            }
        }
        #endregion

        #region 命令

        public ICommand QuitCommand
        {
            get;
            set;
        }

        public ICommand ReSetCommand
        {
            get;
            set;
        }

        public ICommand FlipClickCommand
        {
            get;
            set;
        }

        public ICommand MirrorClickCommand
        {
            get;
            set;
        }
        public ICommand FrequencySelectionChangedCommand
        {
            get;
            set;
        }
        #endregion

        #region 成员方法
        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            // The click and reset commands take the raw command parameter; the frequency command
            // takes an EventCommandParameter, though its handler does not use it.
            QuitCommand = new DelegateCommand<object>(Quit);
            ReSetCommand = new DelegateCommand<object>(ReSet);
            FlipClickCommand = new DelegateCommand<object>(FlipClick);
            MirrorClickCommand = new DelegateCommand<object>(MirrorClick);
            FrequencySelectionChangedCommand = new DelegateCommand<EventCommandParameter>(FrequencySelectionChanged);
        }
        protected override void RegisterLanguageHandle()
        {
            // Each caption is looked up by a GenericKey constant in the current language package.
            CameraControlText = LanguageHelper.CurrentPackage[GenericKey.Key_CameraControl];
            FlipText = LanguageHelper.CurrentPackage[GenericKey.Key_FlipText];
            FlickeringOutText = LanguageHelper.CurrentPackage[GenericKey.Key_FlickeringOutText];
            ResetText = LanguageHelper.CurrentPackage[GenericKey.Key_ResetText];
            QuitText = LanguageHelper.CurrentPackage[GenericKey.Key_QuitText];
        }

        public void Init()
        {
            // Seeding only when the list is empty lets Init run each time the menu opens without
            // duplicating the options.
            if (Frequencies.Count <= 0)
            {
                // Each option pairs a FrequencyType with a language key name and a fixed label;
                // this class itself matches options only by FrequencyType.
                Frequencies.Add(new FrequencyModel()
                {
                    Frequency = FrequencyType.FIVETYHZ,
                    DisplayKey = "Key_FIVETYHZ",
                    DisplayName = "50HZ"
                });
                Frequencies.Add(new FrequencyModel()
                {
                    Frequency = FrequencyType.SIXTYHZ,
                    DisplayKey = "Key_SIXTYHZ",
                    DisplayName = "60HZ"
                });
            }

            // Matches the device's current frequency against the list; if the device reports a
            // value with no entry, FirstOrDefault sets Frequency to null.
            var frequency = DevicesPresenter.Instance.GetFrequency();
            Frequency = Frequencies.FirstOrDefault(o => o.Frequency == frequency);

            // Flip state is read from the device only when flip is supported; otherwise the toggle
            // is collapsed and IsFlipChecked keeps its previous value.
            if (DevicesPresenter.Instance.CurrentOPDevice.SupportFlip)
            {
                IsFlipChecked = DevicesPresenter.Instance.GetFlip();
                FlipVisible = Visibility.Visible;
            }
            else
            { 
                FlipVisible = Visibility.Collapsed;
            }

            // Mirror follows the same rule: it is read and shown when SupportMirror is true,
            // otherwise collapsed, leaving IsMirrorChecked as it was.
            if (DevicesPresenter.Instance.CurrentOPDevice.SupportMirror)
            {
                IsMirrorChecked = DevicesPresenter.Instance.GetMirror();
                MirrorVisible = Visibility.Visible;
            }
            else
            {
                MirrorVisible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 频率选项变化处理事件
        /// </summary>
        /// <param name="parameter"></param>
        private void FrequencySelectionChanged(EventCommandParameter parameter)
        {
            // Uses the bound Frequency property rather than the event parameter, so the selection
            // binding has to update Frequency before this command fires.
            DevicesPresenter.Instance.SetFrequency(Frequency.Frequency);
        }

        /// <summary>
        /// 镜像选项点击处理事件
        /// </summary>
        /// <param name="e"></param>
        private void MirrorClick(object e)
        {
            // Sends the state the binding has already written, so the device follows the checkbox:
            // checked sends true, unchecked sends false.
            DevicesPresenter.Instance.Mirror(IsMirrorChecked);
        }

        /// <summary>
        /// 翻转选择点击处理事件
        /// </summary>
        /// <param name="e"></param>
        private void FlipClick(object e)
        {
            // Sends the flip state the binding has already written, so the device follows the
            // checkbox.
            DevicesPresenter.Instance.Flip(IsFlipChecked);
        }

        /// <summary>
        /// 重置处理事件
        /// </summary>
        /// <param name="e"></param>
        private void ReSet(object e)
        {
            // For flip and then mirror, the device is set first and the bound property second, so
            // the view matches the device afterwards; the frequency selection is left unchanged.
            DevicesPresenter.Instance.Flip(false);
            IsFlipChecked = false;
            DevicesPresenter.Instance.Mirror(false);
            IsMirrorChecked = false;
        }

        /// <summary>
        /// 退出相关设置处理事件
        /// </summary>
        /// <param name="e"></param>
        private void Quit(object e)
        {
            // The parameter must be an element templated by a MenuItem, and that MenuItem's parent
            // MenuItem then has its submenu closed; any other templated parent makes this return
            // without effect.
            MenuItem menu = ((e as System.Windows.FrameworkElement).TemplatedParent as MenuItem);
            if (menu == null)
                return;

            (menu.Parent as MenuItem).IsSubmenuOpen = false;
        }
        #endregion
    }
}
