/*
 * Backs an audio settings menu: it fills a list of recording devices from DevicesPresenter, keeps
 * one selected, and lets the user reset the choice or open a modal recording test.
 * InitAudioDevices has to run before the selection means anything, because until then
 * CurrentAudioDevice is a blank model that is not in AudioDeviceCollection. The recorder
 * identifies the selected device by its position in that collection, and InitAudioDevices stores
 * the same position as each model's Key. Captions come from the current language package, and the
 * quit command closes the enclosing menu.
 */
using SoltaRix.Consts;
using SoltaRix.Helpers;
using SoltaRix.Models.Services;
using SoltaRix.Models.VideoManager;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRix.ViewModels.BelsaNex
{
    /// <summary>
    ///ViiCam音频设置ViewModel
    /// </summary>
    public class AudioSetViewModel : BaseViewModel
    {
        #region 数据成员

        /// <summary>
        /// Device models in the order DevicesPresenter reports them; a model's position here is the
        /// device id handed to the audio test.
        /// </summary>
        private ObservableCollection<AudioDeviceModel> audioDeviceCollection = new ObservableCollection<AudioDeviceModel>();
        /// <summary>
        /// Starts as an empty placeholder that is not in the collection, so it has no valid index
        /// until InitAudioDevices or ReSet replaces it.
        /// </summary>
        private AudioDeviceModel currentAudioDevice = new AudioDeviceModel();
        private bool isRecordAudio;
        private double sBoxHeight;
        private string recordSettingText;
        private string recordWithAudioText;
        private string audioSelectText;
        private string audioTestText;
        private string resetText;
        private string quitText;

        #endregion

        #region 属性

        /// <summary>
        /// The setter replaces the whole collection and notifies; InitAudioDevices instead edits
        /// the existing instance in place and relies on ObservableCollection change events.
        /// </summary>
        public ObservableCollection<AudioDeviceModel> AudioDeviceCollection
        {
            get
            {
                return audioDeviceCollection;
            }
            set
            {
                audioDeviceCollection = value;
                RaisePropertyChanged("AudioDeviceCollection");
            }
        }

        /// <summary>
        /// Bound selection; AudioTest reads it to find the device index, so any value assigned here
        /// should be an element of AudioDeviceCollection.
        /// </summary>
        public AudioDeviceModel CurrentAudioDevice
        {
            get
            {
                return currentAudioDevice;
            }
            set
            {
                currentAudioDevice = value;
                RaisePropertyChanged("CurrentAudioDevice");
            }
        }

        public bool IsRecordAudio
        {
            get { return isRecordAudio; }
            set
            {
                isRecordAudio = value;
                RaisePropertyChanged("IsRecordAudio");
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
        /// RegisterLanguageHandle fills the caption properties from the current language package.
        /// Each setter raises PropertyChanged with its name as a literal string, and that string
        /// must match the property name for bindings to refresh.
        /// </summary>
        public string RecordSettingText
        {
            get
            {
                return recordSettingText;
            }
            set
            {
                recordSettingText = value;
                RaisePropertyChanged("RecordSettingText");
            }
        }
        public string RecordWithAudioText
        {
            get
            {
                return recordWithAudioText;
            }
            set
            {
                recordWithAudioText = value;
                RaisePropertyChanged("RecordWithAudioText");
            }
        }

        public string AudioSelectText
        {
            get
            {
                return audioSelectText;
            }
            set
            {
                audioSelectText = value;
                RaisePropertyChanged("AudioSelectText");
            }
        }

        public string AudioTestText
        {
            get
            {
                return audioTestText;
            }
            set
            {
                audioTestText = value;
                RaisePropertyChanged("AudioTestText");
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

        public ICommand AudioDeviceChangedCommand
        {
            get;
            set;
        }

        public ICommand ReSetCommand
        {
            get;
            set;
        }

        public ICommand AudioTestCommand
        {
            get;
            set;
        }
        #endregion

        #region 成员方法 

        protected override void InitializedAttribute()
        {
        }

        /// <summary>
        /// Binds each command to its handler; AudioDeviceChangedCommand is the only one whose
        /// parameter is typed as EventCommandParameter.
        /// </summary>
        protected override void InitializedCommand()
        {
            QuitCommand = new DelegateCommand<object>(Quit);
            AudioDeviceChangedCommand = new DelegateCommand<EventCommandParameter>(AudioDeviceChanged);
            ReSetCommand = new DelegateCommand<object>(ReSet);
            AudioTestCommand = new DelegateCommand<object>(AudioTest);
        }

        protected override void RegisterLanguageHandle()
        {
            // Each caption is looked up by a GenericKey constant in LanguageHelper.CurrentPackage,
            // and setting it through the property notifies bound controls.
            RecordSettingText = LanguageHelper.CurrentPackage[GenericKey.Key_RecordSettingText];
            RecordWithAudioText = LanguageHelper.CurrentPackage[GenericKey.Key_RecordWithAudioText];
            AudioSelectText = LanguageHelper.CurrentPackage[GenericKey.Key_AudioSelectText];
            AudioTestText = LanguageHelper.CurrentPackage[GenericKey.Key_AudioTestText];
            ResetText = LanguageHelper.CurrentPackage[GenericKey.Key_ResetText];
            QuitText = LanguageHelper.CurrentPackage[GenericKey.Key_QuitText];
        }

        /// <summary>
        /// 音频测试事件
        /// </summary>
        /// <param name="e"></param>
        private void AudioTest(object e)
        {
            // Builds a throwaway ServiceModel only to ask PathHelper for a target file: WAV
            // format, name prefix "Audio_", folder taken from BelsaNexMainViewModel.FileDirectory.
            ServiceModel file = new ServiceModel();
            file.OutputInfo = new ServiceOutputImageModel();
            file.OutputInfo.OutputFormat = Enums.OutputFormatEnum.Wav;
            file.OutputInfo.Prefix = "Audio_";
            file.CurrentNavigationFolderPath = BelsaNexMainViewModel.FileDirectory;
            string filePath = PathHelper.GetFinalFilePath(file,false,false);
            // The device id is the position of the selected model: with devices [A, B] and B
            // selected it is 1, which also equals B's Key. If the placeholder is still selected,
            // IndexOf gives -1 and that value is passed on unchanged.
            int deviceId = AudioDeviceCollection.IndexOf(CurrentAudioDevice);
            Views.BelsaNex.AudioTestDialog dialog = new Views.BelsaNex.AudioTestDialog();
            dialog.DataContext = new AudioTestViewModel(filePath, deviceId);
            // ShowDialog is modal, so this handler does not return until the test dialog closes.
            dialog.ShowDialog();
        }

        /// <summary>
        /// 音频重置事件
        /// </summary>
        /// <param name="e"></param>
        private void ReSet(object e)
        {
            // Guarded because FirstOrDefault on an empty collection would set the selection to
            // null; with no devices the current selection is left alone.
            if (AudioDeviceCollection.Count > 0)
            {
                CurrentAudioDevice = AudioDeviceCollection.FirstOrDefault();
            }
        }

        /// <summary>
        /// 音频设备变化事件
        /// </summary>
        /// <param name="parameter"></param>
        private void AudioDeviceChanged(EventCommandParameter parameter)
        {
        }

        /// <summary>
        /// 退出相关设置
        /// </summary>
        /// <param name="e"></param>
        private void Quit(object e)
        {
            // Expects the command parameter to be an element created by a MenuItem's template;
            // closing the parent MenuItem's submenu hides the settings panel. When the templated
            // parent is not a MenuItem nothing happens.
            MenuItem menu = ((e as System.Windows.FrameworkElement).TemplatedParent as MenuItem);
            if (menu == null)
                return;

            (menu.Parent as MenuItem).IsSubmenuOpen = false;
        }

        /// <summary>
        /// 初始化显示的内容
        /// </summary>
        public void InitAudioDevices()
        {
            // Reads device names from the shared DevicesPresenter; a null or empty result leaves
            // the existing list and selection untouched.
            List<String> audios = DevicesPresenter.Instance.GetAudios();

            if (audios != null && audios.Count > 0)
            {
                // Clearing first keeps repeated calls from appending duplicate entries.
                AudioDeviceCollection.Clear();
                for (int i = 0; i < audios.Count; i++)
                {
                    // Key is set to the loop index, so Key always equals the model's position; for
                    // names ["X", "Y"] the models get Keys 0 and 1.
                    AudioDeviceCollection.Add(new AudioDeviceModel() { DisplayName = audios[i], Key = i });
                }
                // After a refresh the first device is selected, which discards any earlier choice.
                CurrentAudioDevice = AudioDeviceCollection.FirstOrDefault();
            }
        }

        #endregion
    }
}
