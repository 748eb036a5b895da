/*
 * Backs the visualizer settings window by filling option lists for output formats, compression
 * levels, name formats, audio devices and languages, then preselecting saved choices. The saved
 * choices come from LastSettingHelper and from the VisualizerParameter held by the main navigation
 * view model. Each change command copies one bound selection back into that shared
 * VisualizerParameter, FolderParameter or VideoManagerViewModel, so other views see the change.
 * Loaded refreshes device details, folder path and visibility flags every time the window opens.
 * Language and audio discovery run on background tasks and post their results to the UI
 * dispatcher. Static language fields let later instances reuse the first language selection.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SoltaRix.Consts;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Record;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.SubWindows;
using SoltaRix.Models.Visualizer;
using SoltaRix.Models.VideoManager;
using SoltaRix.Moodels;
using SoltaRix.Services;
using SoltaRix.Services.HeaderBar;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.SubWindows;
using SoltaRix.Views.Visualizer;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System.Windows.Forms;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Enums.VP;

namespace SoltaRix.ViewModels.Visualizer
{
	/// <summary>
	///      设置页面业务逻辑
	/// </summary>
	public class VisualizerSetViewModel : BaseViewModel
	{
		#region 事件

		/// <summary>
		/// Bound from the view; each command is created in InitializedCommand and stays null until
		/// that runs.
		/// </summary>
		public ICommand FolderBroswerCommand { get; set; }
		public ICommand DefaultCommand { get; set; }
		public ICommand CloseCommand { get; set; }
		public ICommand LoadedCommand { get; set; }
		public ICommand SwitchLanguageCommand { get; set; }
		public ICommand MouseLeftButtonDownCommand { get; set; }
		public ICommand VideoOutPutFormatChangedCommand { get; set; }
		public ICommand SMOutPutFormatChangedCommand { get; set; }
		public ICommand RecordCompressionChangedCommand { get; set; }
		public ICommand AudioChangedCommand { get; set; }
		/// <summary>
		/// Checked and UnChecked both copy IsOpenMicroForRecord to the navigation view model; only
		/// Checked also warns when no audio device is known yet.
		/// </summary>
		public ICommand OpenMicroForRecordCheckedCommand { get; set; }
		public ICommand OpenMicroForRecordUnCheckedCommand { get; set; }
		public ICommand PrefixTextChangedCommand { get; set; }
		public ICommand VdieoNameFormatChangedCommand { get; set; }
		public ICommand OutPutFormatChangedCommand { get; set; }
		public ICommand PhtoPrefixTextChangedCommand { get; set; }
		public ICommand NameFormatChangedCommand { get; set; }
		public ICommand AdvanceSettingCommand { get; set; }
		public ICommand OpenAerialCommand { get; set; }
		public ICommand CloseAerialCommand { get; set; }
		public ICommand SMCompressionChangedCommand { get; set; }
		public ICommand SMNameFormatChangedCommand { get; set; }
		public ICommand SMPrefixTextChangedCommand { get; set; }
		public ICommand CaptureWithoutAnnotationCommand { get; set; }
		public ICommand CaptureWithAnnotaionCommand { get; set; }
		#endregion

		#region Property
		/// <summary>
		/// Set in LoadDeviceInfo: Visible only when at least one device exists and the app state is
		/// AP or STA, otherwise Collapsed.
		/// </summary>
		private Visibility advanceSettingVisible;

		public Visibility AdvanceSettingVisible
		{
			get { return advanceSettingVisible; }
			set { advanceSettingVisible = value; RaisePropertyChanged("AdvanceSettingVisible"); }
		}
		
		/// <summary>
		/// AdvanceSetting reads Devices[DeviceIndex], so this must be a valid index into Devices
		/// when that command runs.
		/// </summary>
		private int deviceIndex;
		public int DeviceIndex
		{
			get { return deviceIndex; }
			set { deviceIndex = value; RaisePropertyChanged("DeviceIndex"); }
		}

		/// <summary>
		/// Filled by InitAudios with one model per microphone name from
		/// VRecordHelper.g_vectorAudioMDeviceList.
		/// </summary>
		private ObservableCollection<AudioDeviceModel> audioDeviceCollection = new ObservableCollection<AudioDeviceModel>();
		/// <summary>
		///     所有音频设备集合
		/// </summary>
		public ObservableCollection<AudioDeviceModel> AudioDeviceCollection
		{
			get { return audioDeviceCollection; }
			set
			{
				audioDeviceCollection = value;
				RaisePropertyChanged("AudioDeviceCollection");
			}
		}

		/// <summary>
		/// InitAudios points this at the first listed device; AudioChanged forwards it to
		/// VideoManagerViewModel.
		/// </summary>
		private AudioDeviceModel currentAudioDevice = new AudioDeviceModel();
		/// <summary>
		///     当前选择的设备
		/// </summary>
		public AudioDeviceModel CurrentAudioDevice
		{
			get { return currentAudioDevice; }
			set
			{
				currentAudioDevice = value;
				RaisePropertyChanged("CurrentAudioDevice");
			}
		}

		/// <summary>
		/// Built from App.SoftwareModel.OutputFormatCollectionForVisualizerVideo; the video and
		/// stop-motion output selections both pick from this one list.
		/// </summary>
		private ObservableCollection<OutputFormatOptionModel> outputFormatOptionModelsForVideo = new ObservableCollection<OutputFormatOptionModel>();
		/// <summary>
		///     录像输出格式
		/// </summary>
		public ObservableCollection<OutputFormatOptionModel> OutputFormatOptionModelsForVideo
		{
			get { return outputFormatOptionModelsForVideo; }
			set
			{
				outputFormatOptionModelsForVideo = value;
				RaisePropertyChanged("OutputFormatOptionModelsForVideo");
			}
		}

		/// <summary>
		/// Preselected from the saved "Visualizer_OutputVideo" value; VideoOutPutFormatChanged
		/// copies it into VisualizerParameter.OutputFormatForVideo.
		/// </summary>
		private OutputFormatOptionModel curVideoOutPutFormat;

		public OutputFormatOptionModel CurVideoOutPutFormat
		{
			get { return curVideoOutPutFormat; }
			set
			{
				curVideoOutPutFormat = value;
				RaisePropertyChanged("CurVideoOutPutFormat");
			}
		}

		/// <summary>
		/// Rebuilt from scratch by LoadDeviceInfo on every load; each entry's Num equals its index
		/// in the device list.
		/// </summary>
		private ObservableCollection<SetDeviceModel> devices = new ObservableCollection<SetDeviceModel>();
		public ObservableCollection<SetDeviceModel> Devices
		{
			get { return devices; }
			set { devices = value; RaisePropertyChanged("Devices"); }
		}

		/// <summary>
		/// Details for the About section, taken from the device whose Key is 0, or the first device
		/// if none has Key 0.
		/// </summary>
		private SetDeviceModel curRunDevice;
		public SetDeviceModel CurRunDevice
		{
			get { return curRunDevice; }
			set { curRunDevice = value; RaisePropertyChanged("CurRunDevice"); }
		}

		/// <summary>
		/// Replaced wholesale on the UI thread by LoadLanguage, not added to item by item.
		/// </summary>
		private ObservableCollection<LanguageItemModel> languageCollection = new ObservableCollection<LanguageItemModel>();
		/// <summary>
		///     语言列表
		/// </summary>
		public ObservableCollection<LanguageItemModel> LanguageCollection
		{
			get { return languageCollection; }
			set { languageCollection = value; RaisePropertyChanged("LanguageCollection"); }
		}

		private ObservableCollection<RecordRateModel> recordRateModels = new ObservableCollection<RecordRateModel>();
		/// <summary>
		///     录像染色模式
		/// </summary>
		public ObservableCollection<RecordRateModel> RecordRateModels
		{
			get { return recordRateModels; }
			set { recordRateModels = value; RaisePropertyChanged("RecordRateModels"); }
		}

		/// <summary>
		/// Preselected from the saved "Visualizer_CompressionVideo" value; null if that value
		/// matches none of the three compression options.
		/// </summary>
		private CompressionOptionModel curRecordCompresstionModel;

		public CompressionOptionModel CurRecordCompresstionModel
		{
			get { return curRecordCompresstionModel; }
			set
			{
				curRecordCompresstionModel = value;
				RaisePropertyChanged("CurRecordCompresstionModel");
			}
		}
		
		/// <summary>
		/// Position of the selected item in LanguageCollection; SwitchLanguage uses it to look up
		/// the language key.
		/// </summary>
		private int languageIndex;
		/// <summary>
		///    选中的语言
		/// </summary>
		public int LanguageIndex
		{
			get { return languageIndex; }
			set { languageIndex = value; RaisePropertyChanged("LanguageIndex"); }
		}

		/// <summary>
		///  当前系统语言编辑模式
		/// </summary>
		private static bool isLoadedLanguge;

		/// <summary>
		/// Becomes true only after LoadLanguage has filled LanguageCollection and picked a
		/// selection, so the view can keep language choice disabled until then.
		/// </summary>
		private bool isLanguageEnabled;

		public bool IsLanguageEnabled
		{
			get { return isLanguageEnabled; }
			set
			{
				// Skips the change notification when the value is unchanged.
				if (isLanguageEnabled == value)
					return;
				isLanguageEnabled = value;
				RaisePropertyChanged("IsLanguageEnabled");
			}
		}

		/// <summary>
		///     选中语言的key
		/// </summary>
		private static string languageKey;

		/// <summary>
		/// Loaded copies this from FolderParameter.CurrentFolderPath; BroswerFolder replaces it
		/// with the folder the user picks.
		/// </summary>
		private string folderPath;
		/// <summary>
		///     文件路径
		/// </summary>
		public string FolderPath
		{
			get { return folderPath; }
			set { folderPath = value; RaisePropertyChanged("FolderPath"); }
		}

		/// <summary>
		/// Built in InitializedAttribute as a pack URI from App.SoftwareModel.AboutIcon.
		/// </summary>
		private BitmapImage logImage;
		/// <summary>
		///     当前设备的logo
		/// </summary>
		public BitmapImage LogoImage
		{
			get { return logImage; }
			set { logImage = value; RaisePropertyChanged("LogoImage"); }
		}

		private BitmapImage subLogoImage;
		/// <summary>
		///     当前设备的辅logo
		/// </summary>
		public BitmapImage SubLogoImage
		{
			get { return subLogoImage; }
			set { subLogoImage = value; RaisePropertyChanged("SubLogoImage"); }
		}

		/// <summary>
		/// True only when App.SoftwareModel.SubLogoIcon2 is non-empty; SubLogoImage is left unset
		/// otherwise.
		/// </summary>
		private bool subLogoVisible;

		public bool SubLogoVisible
		{
			get { return subLogoVisible; }
			set { subLogoVisible = value; RaisePropertyChanged("SubLogoVisible"); }
		}

		/// <summary>
		/// InitAudios sets this to true once the audio list is ready, even when that list is empty.
		/// </summary>
		private bool isOpenMicroForRecord;
		/// <summary>
		///     是否开启麦克风
		/// </summary>
		public bool IsOpenMicroForRecord
		{
			get { return isOpenMicroForRecord; }
			set { isOpenMicroForRecord = value; RaisePropertyChanged("IsOpenMicroForRecord"); }
		}

		/// <summary>
		/// Starts empty; InitVideoNameSetting overwrites it with the shared VisualizerParameter
		/// value.
		/// </summary>
		private string prefixForVideo = string.Empty;

		/// <summary>
		/// Null until InitVideoNameSetting copies the stop-motion prefix from VisualizerParameter.
		/// </summary>
		private string prefixForSM;

		/// <summary>
		///  录像前缀
		/// </summary>
		public string PrefixForSM
		{
			get { return prefixForSM; }
			set { prefixForSM = value; RaisePropertyChanged("PrefixForSM"); }
		}

		/// <summary>
		///  录像前缀
		/// </summary>
		public string PrefixForVideo
		{
			get { return prefixForVideo; }
			set { prefixForVideo = value; RaisePropertyChanged("PrefixForVideo"); }
		}

		/// <summary>
		/// Photo file name prefix, loaded from VisualizerParameter.Prefix and pushed back by
		/// PhtoPrefixTextChanged.
		/// </summary>
		private string prefix = string.Empty;

		/// <summary>
		///  拍照
		/// </summary>
		public string Prefix
		{
			get { return prefix; }
			set { prefix = value; RaisePropertyChanged("Prefix"); }
		}
        
		/// <summary>
		/// LoadUI makes this Visible only when the app state is AP.
		/// </summary>
		private Visibility microBoxVisible;

        public Visibility MicroBoxVisible
        {
            get { return microBoxVisible; }
            set { microBoxVisible = value; RaisePropertyChanged("MicroBoxVisible"); }
        }

		/// <summary>
		/// Chosen from NameFormatOptionModels, the same list used for photo and video naming.
		/// </summary>
		private NameFormatOptionModel nameFormatForSM = new NameFormatOptionModel();
		/// <summary>
		///   视频文件命名方式
		/// </summary>
		public NameFormatOptionModel NameFormatForSM
		{
			get { return nameFormatForSM; }
			set { nameFormatForSM = value; RaisePropertyChanged("NameFormatForSM"); }
		}

		private NameFormatOptionModel nameFormatForVideo = new NameFormatOptionModel();
		/// <summary>
		///   视频文件命名方式
		/// </summary>
		public NameFormatOptionModel NameFormatForVideo
		{
			get { return nameFormatForVideo; }
			set { nameFormatForVideo = value; RaisePropertyChanged("NameFormatForVideo"); }
		}

		/// <summary>
		/// Filled by InitPhtoNameSetting with Number first and DateTime second; Default relies on
		/// that order when it picks the first entry as the reset value.
		/// </summary>
		private ObservableCollection<NameFormatOptionModel> nameFormatOptionModels = new ObservableCollection<NameFormatOptionModel>();
		/// <summary>
		///    照片命名方式
		/// </summary>
		public ObservableCollection<NameFormatOptionModel> NameFormatOptionModels
		{
			get { return nameFormatOptionModels; }
			set { nameFormatOptionModels = value; RaisePropertyChanged("NameFormatOptionModels"); }
		}

		private NameFormatOptionModel nameFormat = new NameFormatOptionModel();
		/// <summary>
		///      某种图片的命名方式
		/// </summary>
		public NameFormatOptionModel NameFormat
		{
			get { return nameFormat; }
			set { nameFormat = value; RaisePropertyChanged("NameFormat"); }
		}

		/// <summary>
		/// Photo formats built from App.SoftwareModel.OutputFormatCollectionForVisualizer.
		/// </summary>
		private ObservableCollection<OutputFormatOptionModel> outputFormatOptionModel = new ObservableCollection<OutputFormatOptionModel>();
		/// <summary>
		///     拍照的输出格式
		/// </summary>
		public ObservableCollection<OutputFormatOptionModel> OutputFormatOptionModels
		{
			get { return outputFormatOptionModel; }
			set { outputFormatOptionModel = value; RaisePropertyChanged("OutputFormatOptionModels"); }
		}

		private OutputFormatOptionModel outputFormat = new OutputFormatOptionModel();
		/// <summary>
		///     选择输出的图片格式
		/// </summary>
		public OutputFormatOptionModel OutputFormat
		{
			get { return outputFormat; }
			set { outputFormat = value; RaisePropertyChanged("OutputFormat"); }
		}

		/// <summary>
		/// Null until InitCompression creates it; Default and RegisterLanguageHandle both read it.
		/// </summary>
		private ObservableCollection<CompressionOptionModel> compressionOptionModels;
		/// <summary>
		///     图片压缩程度对应的展示集合
		/// </summary>
		public ObservableCollection<CompressionOptionModel> CompressionOptionModels
		{
			get { return compressionOptionModels; }
			set
			{
				compressionOptionModels = value;
				RaisePropertyChanged("CompressionOptionModels");
			}
		}

		/// <summary>
		/// Preselected from the saved "Visualizer_StopMotion_Quality" value; SMCompressionChanged
		/// pushes it to VisualizerParameter.
		/// </summary>
		private CompressionOptionModel curSMCompression;
		public CompressionOptionModel CurSMCompression
		{
			get { return curSMCompression; }
			set
			{
				curSMCompression = value;
				RaisePropertyChanged("CurSMCompression");
			}
		}

		/// <summary>
		/// This label and the labels that follow are filled from LanguageHelper.CurrentPackage in
		/// RegisterLanguageHandle.
		/// </summary>
		private string generalText;
		/// <summary>
		///     general选项--设置界面
		/// </summary>
		public string GeneralText
		{
			get { return generalText; }
			set { generalText = value; RaisePropertyChanged("GeneralText"); }
		}

		private string snapshotText;
		/// <summary>
		///     拍照界面
		/// </summary>
		public string SnapshotText
		{
			get { return snapshotText; }
			set { snapshotText = value; RaisePropertyChanged("SnapshotText"); }
		}

		private string recordingText;
		/// <summary>
		///     录像
		/// </summary>
		public string RecordingText
		{
			get { return recordingText; }
			set { recordingText = value; RaisePropertyChanged("RecordingText"); }
		}

		private string aboutText;
		/// <summary>
		///     关于
		/// </summary>
		public string AboutText
		{
			get { return aboutText; }
			set { aboutText = value; RaisePropertyChanged("AboutText"); }

		}

		private string deviceNameText;
		/// <summary>
		///     设备名称
		/// </summary>
		public string DeviceNameText
		{
			get { return deviceNameText; }
			set { deviceNameText = value; RaisePropertyChanged("DeviceNameText"); }

		}

		private string deviceIdText;
		/// <summary>
		///    设备Id
		/// </summary>
		public string DeviceIdText
		{
			get { return deviceIdText; }
			set { deviceIdText = value; RaisePropertyChanged("DeviceIdText"); }

		}

		private string snText;
		/// <summary>
		///     设备SN号
		/// </summary>
		public string SNText
		{
			get { return snText; }
			set { snText = value; RaisePropertyChanged("SNText"); }
		}

		private string resolutionText;
		/// <summary>
		///     设备分辨率
		/// </summary>
		public string ResolutionText
		{
			get { return resolutionText; }
			set { resolutionText = value; RaisePropertyChanged("ResolutionText"); }

		}

		private string firmwareVersionText;
		/// <summary>
		///     当前设备的固件版本
		/// </summary>
		public string FirmwareVersionText
		{
			get { return firmwareVersionText; }
			set { firmwareVersionText = value; RaisePropertyChanged("FirmwareVersionText"); }
		}

		private string outputformatText;

		public string OutPutFormatText
		{
			get { return outputformatText; }
			set
			{
				outputformatText = value;
				RaisePropertyChanged("OutPutFormatText");
			}
		}

		private string videoQualityText;
		/// <summary>
		///     视频质量
		/// </summary>
		public string VideoQualityText
		{
			get { return videoQualityText; }
			set
			{
				videoQualityText = value;
				RaisePropertyChanged("VideoQualityText");
			}
		}

		private string enableMicrophoneText;
		/// <summary>
		///     启动麿克风
		/// </summary>
		public string EnableMicrophoneText
		{
			get { return enableMicrophoneText; }
			set { enableMicrophoneText = value; RaisePropertyChanged("EnableMicrophoneText"); }
		}

		private string fileNameSettingsText;

		public string FileNameSettingsText
		{
			get { return fileNameSettingsText; }
			set
			{
				fileNameSettingsText = value;
				RaisePropertyChanged("FileNameSettingsText");
			}
		}

		private string prefixText;

		public string PrefixText
		{
			get { return prefixText; }
			set
			{
				prefixText = value;
				RaisePropertyChanged("PrefixText");
			}
		}

		private string snapshotTimerText;
		/// <summary>
		///      时间
		/// </summary>
		public string SnapshotTimerText
		{
			get { return snapshotTimerText; }
			set { snapshotTimerText = value; RaisePropertyChanged("SnapshotTimerText"); }
		}

		private string repeatSnapshotAutomatically;
		/// <summary>
		///      重复
		/// </summary>
		public string RepeatSnapshotAutomatically
		{
			get { return repeatSnapshotAutomatically; }
			set { repeatSnapshotAutomatically = value; RaisePropertyChanged("RepeatSnapshotAutomatically"); }
		}

		private string defaultText;
		/// <summary>
		///     默认
		/// </summary>
		public string DefaultText
		{
			get { return defaultText; }
			set { defaultText = value; RaisePropertyChanged("DefaultText"); }
		}

		private string closeText;
		/// <summary>
		///     关闭
		/// </summary>
		public string CloseText
		{
			get { return closeText; }
			set { closeText = value; RaisePropertyChanged("CloseText"); }
		}

		private string fileSavingLocationText;
		/// <summary>
		///     文件保存路径
		/// </summary>
		public string FileSavingLocationText
		{
			get { return fileSavingLocationText; }
			set { fileSavingLocationText = value; RaisePropertyChanged("FileSavingLocationText"); }
		}

		private string broswerText;
		/// <summary>
		///     浏览
		/// </summary>
		public string BroswerText
		{
			get { return broswerText; }
			set { broswerText = value; RaisePropertyChanged("BroswerText"); }
		}

		private string languageText;
		/// <summary>
		///     语言
		/// </summary>
		public string LanguageText
		{
			get { return languageText; }
			set { languageText = value; RaisePropertyChanged("LanguageText"); }
		}

		private string nameByText;
		public string NameByText
		{
			get { return nameByText; }
			set { nameByText = value; RaisePropertyChanged("NameByText"); }
		}

		private string cameraSettingText;
		/// <summary>
		///     摄像头设置
		/// </summary>
		public string CameraSettingText
		{
			get { return cameraSettingText; }
			set { cameraSettingText = value; RaisePropertyChanged("CameraSettingText"); }
		}

		private string noText;
		/// <summary>
		///     序号
		/// </summary>
		public string NoText
		{
			get { return noText; }
			set { noText = value; RaisePropertyChanged("NoText"); }
		}

		private string connectTypeText;
		/// <summary>
		///     连接类型
		/// </summary>
		public string ConnectTypeText
		{
			get { return connectTypeText; }
			set { connectTypeText = value; RaisePropertyChanged("ConnectTypeText"); }
		}

		private string macAddressText;
		/// <summary>
		///     Mac地址
		/// </summary>
		public string MacAddressText
		{
			get { return macAddressText; }
			set { macAddressText = value; RaisePropertyChanged("MacAddressText"); }
		}

		private string statusText;
		/// <summary>
		///     状态
		/// </summary>
		public string StatusText
		{
			get { return statusText; }
			set { statusText = value; RaisePropertyChanged("StatusText"); }
		}

		/// <summary>
		/// Filled from App.SoftwareModel.VersionLabelText, not from the language package.
		/// </summary>
		private string softWareVersion;
		/// <summary>
		///     版本
		/// </summary>
		public string SoftWareVersion
		{
			get { return softWareVersion; }
			set { softWareVersion = value; RaisePropertyChanged("SoftWareVersion"); }
		}

		/// <summary>
		/// Filled from App.SoftwareModel.SoftwareRightText, or an empty string when that is null or
		/// empty.
		/// </summary>
		private string copyrightTxt;
		/// <summary>
		///     版权信息
		/// </summary>
		public string CopyrightTxt
		{
			get { return copyrightTxt; }
			set { copyrightTxt = value; RaisePropertyChanged("CopyrightTxt"); }
		}
        
		/// <summary>
		/// Uses the configured Soft_Name, falling back to the localized "Key_VisualCamText" when it
		/// is empty.
		/// </summary>
		private string softWareName;
		/// <summary>
		///     关于页面中的软件名称
		/// </summary>
		public string SoftWareName
		{
			get { return softWareName; }
			set { softWareName = value; RaisePropertyChanged("SoftWareName"); }
		}

		/// <summary>
		/// Visible only when App.SoftwareModel.IsShowSN is exactly 1.
		/// </summary>
		private Visibility snVisible;
		/// <summary>
		///     SN设置是否可用
		/// </summary>
		public Visibility SNVisible
		{
			get { return snVisible; }
			set { snVisible = value; RaisePropertyChanged("SNVisible"); }
		}

		/// <summary>
		/// Starts true; OpenAerial and CloseAerial leave it unchanged and act on
		/// AerialModel.IsDisableAerial instead.
		/// </summary>
		private bool isOpenAerial = true;

		public bool IsOpenArial
		{
			get { return isOpenAerial; }
			set
			{
				isOpenAerial = value;
				RaisePropertyChanged("IsOpenArial");
			}
		}

		/// <summary>
		/// First set from App.SoftwareModel.IsDisableAerial in InitializedAttribute, then
		/// recomputed by InitAerial on every load.
		/// </summary>
		private Visibility aerialSetVisible;

		public Visibility AerialSetVisible
		{
			get { return aerialSetVisible; }
			set { aerialSetVisible = value; RaisePropertyChanged("AerialSetVisible"); }
		}

		private string nameFormatText;
		/// <summary>
		///     命名方式模块展示文字
		/// </summary>
		public string NameFormatText
		{
			get { return nameFormatText; }
			set { nameFormatText = value; RaisePropertyChanged("NameFormatText"); }
		}

		private string aerialEnableText;

		/// <summary>
		///     鹰眼
		/// </summary>
		public string AerialEnableText
		{
			get { return aerialEnableText; }
			set { aerialEnableText = value; RaisePropertyChanged("AerialEnableText"); }
		}

		private OutputFormatOptionModel curSMOutPutFormat;
		public OutputFormatOptionModel CurSMOutPutFormat
		{
			get { return curSMOutPutFormat; }
			set
			{
				curSMOutPutFormat = value;
				RaisePropertyChanged("CurSMOutPutFormat");
			}
		}

		private string stopMotionText;

		public string StopMotionText
		{
			get { return stopMotionText; }
			set { stopMotionText = value; RaisePropertyChanged("StopMotionText"); }
		}

		/// <summary>
		/// Visible only when App.SoftwareModel.IsVisibleStopMotion is exactly 1.
		/// </summary>
		private Visibility stopMotionSetVisible;

		public Visibility StopMotionSetVisible
		{
			get { return stopMotionSetVisible; }
			set { stopMotionSetVisible = value; RaisePropertyChanged("StopMotionSetVisible"); }
		}

		/// <summary>
		/// Set by LoadUI: true when no device is found, or when the device offers a format named
		/// H.264.
		/// </summary>
		private bool videoQualityDisable;
		/// <summary>
		///     不支持视频质量控制
		/// </summary>
		public bool VideoQualityDisable
		{
			get { return videoQualityDisable; }
			set
			{
				videoQualityDisable = value;
				RaisePropertyChanged("VideoQualityDisable");
			}
		}

		/// <summary>
		/// Together with IsCaptureWithoutAnnotation this forms an either-or pair; the two capture
		/// commands always set one true and the other false.
		/// </summary>
		private bool isCaptureWithAnnotation;

		public bool IsCaptureWithAnnotation
		{
			get { return isCaptureWithAnnotation; }
			set
			{
				isCaptureWithAnnotation = value;
				RaisePropertyChanged("IsCaptureWithAnnotation");
			}
		}

		/// <summary>
		/// Starts true, so capture without annotation is the initial choice.
		/// </summary>
		private bool isCaptureWithoutAnnotation= true;

		public bool IsCaptureWithoutAnnotation
		{
			get { return isCaptureWithoutAnnotation; }
			set
			{
				isCaptureWithoutAnnotation = value; RaisePropertyChanged("IsCaptureWithoutAnnotation");
			}
		}

		private string captureWithoutAnnotationText;

		public string CaptureWithoutAnnotationText
		{
			get { return captureWithoutAnnotationText; }
			set
			{
				captureWithoutAnnotationText = value;
				RaisePropertyChanged("CaptureWithoutAnnotationText");
			}
		}

		private string captureWithAnnotationText;

		public string CaptureWithAnnotationText
		{
			get { return captureWithAnnotationText; }
			set
			{
				captureWithAnnotationText = value;
				RaisePropertyChanged("CaptureWithAnnotationText");
			}
		}

		/// <summary>
		/// Keeps the default Visible unless Soft_Name equals "PERSONA CAM".
		/// </summary>
		private Visibility deviceIdVisible;

		public Visibility DeviceIdVisible
		{
			get { return deviceIdVisible; }
			set { deviceIdVisible = value; RaisePropertyChanged("DeviceIdVisible"); }
		}

		private Visibility deviceNameVisible;

		public Visibility DeviceNameVisible
		{
			get { return deviceNameVisible; }
			set { deviceNameVisible = value; RaisePropertyChanged("DeviceNameVisible"); }
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Fills every option list and picks its saved selection, then sets logo and visibility
		/// flags from App.SoftwareModel. LoadLanguage only starts a background task, so
		/// LanguageCollection may still be empty when this method returns.
		/// </summary>
		protected override void InitializedAttribute()
		{
			//加载全局UI
			LoadLanguage();
			InitailizedOutputFormat();
			InitCompression();
			InitAudios();
			// Must run before InitVideoNameSetting, because that method looks up its selections in
			// the NameFormatOptionModels list filled here.
			InitPhtoNameSetting();
			InitVideoNameSetting();
			//全局展示
			LogoImage =
				new BitmapImage(
					new Uri(string.Format("pack://application:,,,{0}", App.SoftwareModel.AboutIcon), UriKind.RelativeOrAbsolute));
			// The secondary logo is shown only when a path is configured; otherwise its image
			// stays unset.
			if (!string.IsNullOrEmpty(App.SoftwareModel.SubLogoIcon2))
			{
				SubLogoVisible = true;
				SubLogoImage =
					new BitmapImage(
						new Uri(string.Format("pack://application:,,,{0}", App.SoftwareModel.SubLogoIcon2), UriKind.RelativeOrAbsolute));
			}
			else
			{
				SubLogoVisible = false;
			}
			SoftWareVersion = App.SoftwareModel.VersionLabelText;
			// Any value other than 1, including 0 or an unset default, hides the serial number.
			if (App.SoftwareModel.IsShowSN == 1)
			{
				SNVisible = Visibility.Visible;
			}
			else
			{
				SNVisible = Visibility.Collapsed;
			}
			// An IsDisableAerial value of 0 shows the aerial setting; InitAerial may still hide it
			// later, during Loaded.
			if (App.SoftwareModel.IsDisableAerial == 0)
			{
				AerialSetVisible = Visibility.Visible;
			}
			else
			{
				AerialSetVisible = Visibility.Collapsed;
			}
			if (App.SoftwareModel.IsVisibleStopMotion == 1)
			{
				StopMotionSetVisible = Visibility.Visible;
			}
			else
			{
				StopMotionSetVisible = Visibility.Collapsed;
			}
			// The match is exact and case-sensitive; this only ever hides the two fields and never
			// sets them back to Visible.
			if(App.SoftwareModel.Soft_Name == "PERSONA CAM")
			{
				DeviceNameVisible = Visibility.Collapsed;
				DeviceIdVisible = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Wraps each private handler in a DelegateCommand; the command's generic type must match
		/// the parameter type the view sends, EventCommandParameter or a plain object.
		/// </summary>
		protected override void InitializedCommand()
		{
			FolderBroswerCommand = new DelegateCommand<object>(BroswerFolder);
			SwitchLanguageCommand = new DelegateCommand<EventCommandParameter>(SwitchLanguage);
			CloseCommand = new DelegateCommand<object>(Close);
			MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(MouseLeftButtonDown);
			VideoOutPutFormatChangedCommand = new DelegateCommand<EventCommandParameter>(VideoOutPutFormatChanged);
			RecordCompressionChangedCommand = new DelegateCommand<EventCommandParameter>(RecordCompressionChanged);
			AudioChangedCommand = new DelegateCommand<EventCommandParameter>(AudioChanged);
			OpenMicroForRecordUnCheckedCommand = new DelegateCommand<EventCommandParameter>(OpenMicroForRecordUnChecked);
			OpenMicroForRecordCheckedCommand = new DelegateCommand<EventCommandParameter>(OpenMicroForRecordChecked);
			PrefixTextChangedCommand = new DelegateCommand<EventCommandParameter>(PrefixTextChanged);
			VdieoNameFormatChangedCommand = new DelegateCommand<EventCommandParameter>(VdieoNameFormatChanged);
			OutPutFormatChangedCommand = new DelegateCommand<EventCommandParameter>(OutPutFormatChanged);
			PhtoPrefixTextChangedCommand = new DelegateCommand<EventCommandParameter>(PhtoPrefixTextChanged);
			NameFormatChangedCommand = new DelegateCommand<EventCommandParameter>(NameFormatChanged);
			DefaultCommand = new DelegateCommand<object>(Default);
			AdvanceSettingCommand = new DelegateCommand<object>(AdvanceSetting);
			OpenAerialCommand = new DelegateCommand<EventCommandParameter>(OpenAerial);
			CloseAerialCommand = new DelegateCommand<EventCommandParameter>(CloseAerial);
			SMOutPutFormatChangedCommand = new DelegateCommand<EventCommandParameter>(SMOutPutFormatChanged);
			SMCompressionChangedCommand = new DelegateCommand<EventCommandParameter>(SMCompressionChanged);
			SMNameFormatChangedCommand = new DelegateCommand<EventCommandParameter>(SMNameFormatChanged);
			SMPrefixTextChangedCommand = new DelegateCommand<EventCommandParameter>(SMPrefixTextChanged);
			CaptureWithoutAnnotationCommand = new DelegateCommand<EventCommandParameter>(CaptureWithoutAnnotation);
			CaptureWithAnnotaionCommand = new DelegateCommand<EventCommandParameter>(CaptureWithAnnotaion);
		}

		/// <summary>
		/// Relocalizes the display names of the option lists and every label text. It returns
		/// before changing anything if CommonMainViewModel is not available.
		/// </summary>
		protected override void RegisterLanguageHandle()
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;

			VisualizerNavigationViewModel visualNavigationViewModel = visualizerViewModel.VisualMainViewModel.NavigationViewModel;

			// UpdateOptionDisplayName is handed each option collection, which carries a DisplayKey
			// per item for the localized name.
			visualNavigationViewModel.UpdateOptionDisplayName(OutputFormatOptionModelsForVideo);
			visualNavigationViewModel.UpdateOptionDisplayName(RecordRateModels);
			visualNavigationViewModel.UpdateOptionDisplayName(NameFormatOptionModels);
			visualNavigationViewModel.UpdateOptionDisplayName(OutputFormatOptionModels);
			visualNavigationViewModel.UpdateOptionDisplayName(CompressionOptionModels);
			AboutText = LanguageHelper.CurrentPackage["Key_HeaderBar_About"];
			RecordingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONRECORDTKEY"];
			GeneralText = LanguageHelper.CurrentPackage["Key_GeneralText"];
			SnapshotText = LanguageHelper.CurrentPackage["Key_SnapshotText"];
			FirmwareVersionText = LanguageHelper.CurrentPackage["Key_About_FirmwareVerTitle"];
			ResolutionText = LanguageHelper.CurrentPackage["Key_About_MaxResolutionTitle"];
			SNText = LanguageHelper.CurrentPackage["Key_About_SerialNumberTitle"];
			DeviceIdText = LanguageHelper.CurrentPackage["Key_About_CameraModelTitle"];
			DeviceNameText = LanguageHelper.CurrentPackage["Key_About_DeviceNameTitle"];
			OutPutFormatText= LanguageHelper.CurrentPackage["Key_OutputFormat"];
			VideoQualityText = LanguageHelper.CurrentPackage["Key_VideoQualityText"];
			EnableMicrophoneText= LanguageHelper.CurrentPackage["Key_EnableMicrophoneText"];
			FileNameSettingsText = LanguageHelper.CurrentPackage["Key_FileNameSettingsText"];
			PrefixText = LanguageHelper.CurrentPackage["Key_Prefix"];
			SnapshotTimerText = LanguageHelper.CurrentPackage["Key_SnapshotTimerText"];
			RepeatSnapshotAutomatically= LanguageHelper.CurrentPackage["Key_RepeatSnapshotAutomatically"];
			// This key comes from the GenericKey constant rather than a string literal.
			DefaultText = LanguageHelper.CurrentPackage[GenericKey.Key_HotkeySetting_Reset];
			CloseText = LanguageHelper.CurrentPackage["CLOSEKEY"];
			BroswerText = LanguageHelper.CurrentPackage["CHOICEFOLDERKEY"];
			FileSavingLocationText = LanguageHelper.CurrentPackage["Key_FileSavingLocationText"];
			LanguageText = LanguageHelper.CurrentPackage["Key_InterfaceLanguage"];
			NameByText= LanguageHelper.CurrentPackage["Key_NamedBy"];
			CameraSettingText = LanguageHelper.CurrentPackage["Key_CameraSettingText"];
			NoText = LanguageHelper.CurrentPackage["PICTURENUMBERKEY"];
			ConnectTypeText = LanguageHelper.CurrentPackage["Key_ConnectTypeText"];
			MacAddressText = LanguageHelper.CurrentPackage["Key_MacAddressText"];
			StatusText = LanguageHelper.CurrentPackage["Key_StatusText"];
            if (string.IsNullOrEmpty(App.SoftwareModel.SoftwareRightText))
			{
				CopyrightTxt = "";
			}
			else
			{
				CopyrightTxt = App.SoftwareModel.SoftwareRightText;
			}
			// An empty Soft_Name falls back to the localized product name.
			if (string.IsNullOrEmpty(App.SoftwareModel.Soft_Name))
			{
				SoftWareName = LanguageHelper.CurrentPackage["Key_VisualCamText"];
			}
			else
			{
				SoftWareName = App.SoftwareModel.Soft_Name;
			}
			AerialEnableText = LanguageHelper.CurrentPackage["Key_AerialEnableText"];
			StopMotionText = LanguageHelper.CurrentPackage["Key_StopMotionText"];
			CaptureWithAnnotationText = LanguageHelper.CurrentPackage["Key_CaptureWithAnnotationText"];
			CaptureWithoutAnnotationText = LanguageHelper.CurrentPackage["Key_CaptureWithoutAnnotationText"];
		}

		/// <summary>
		/// Selecting capture with annotation clears the other flag so exactly one stays true.
		/// </summary>
		private void CaptureWithAnnotaion(EventCommandParameter obj)
		{
			IsCaptureWithAnnotation = true;
			IsCaptureWithoutAnnotation = false;
		}

		/// <summary>
		/// The reverse of CaptureWithAnnotaion: clears the annotation flag and sets this one.
		/// </summary>
		private void CaptureWithoutAnnotation(EventCommandParameter obj)
		{
			IsCaptureWithAnnotation = false;
			IsCaptureWithoutAnnotation = true;
		}

		/// <summary>
		/// Like the other change handlers below, this copies one bound value into the shared
		/// VisualizerParameter and does nothing when CommonMainViewModel is null.
		/// </summary>
		private void SMPrefixTextChanged(EventCommandParameter obj)
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;

			visualizerViewModel.VisualMainViewModel.NavigationViewModel.VisualizerParameter.PrefixForSM = PrefixForSM;
		}

		private void SMCompressionChanged(EventCommandParameter obj)
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;

			visualizerViewModel.VisualMainViewModel.NavigationViewModel.VisualizerParameter.CurSMCompression = CurSMCompression;
		}

		/// <summary>
		/// Builds the three compression choices, Standard, Low and High, each with a DisplayKey for
		/// localization. The stop-motion and recording selections then point at the matching items.
		/// </summary>
		private void InitCompression()
		{
			CompressionOptionModels = new ObservableCollection<CompressionOptionModel>();
			CompressionOptionModels.Add(new CompressionOptionModel()
			{
				CompressionType = CompressionEnum.Standard,
				DisplayKey = "Key_Setting_StandardCompression"
			});
			CompressionOptionModels.Add(new CompressionOptionModel()
			{
				CompressionType = CompressionEnum.Low,
				DisplayKey = "Key_Setting_LowCompression"
			});
			CompressionOptionModels.Add(new CompressionOptionModel()
			{
				CompressionType = CompressionEnum.High,
				DisplayKey = "Key_Setting_HighCompression"
			});
			// FirstOrDefault yields null when the saved enum value matches none of the three
			// choices, leaving the selection empty.
			var smValue = LastSettingHelper.ReadValue<CompressionEnum>("Visualizer_StopMotion_Quality");
			var result = CompressionOptionModels.FirstOrDefault(o => o.CompressionType == smValue);
			CurSMCompression = result;
			var recordVlaue = LastSettingHelper.ReadValue<CompressionEnum>("Visualizer_CompressionVideo");
			CurRecordCompresstionModel = CompressionOptionModels.FirstOrDefault(o => o.CompressionType == recordVlaue);
		}

		private void SMOutPutFormatChanged(EventCommandParameter obj)
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;
			visualizerViewModel.VisualMainViewModel.NavigationViewModel.VisualizerParameter.StopMotionOutputFormat = CurSMOutPutFormat;
		}

		/// <summary>
		/// Hides the aerial option when no device is listed, when the app is in AP or STA state, or
		/// when the selected device has IsDeviceScale set. With no main view model or no selected
		/// device it leaves the current value unchanged. Exceptions are logged with their stack
		/// trace and not rethrown.
		/// </summary>
		private void InitAerial()
		{
			try
			{
				if (DeviceListOps.Instance.DeviceList == null || DeviceListOps.Instance.DeviceList.Count <= 0)
				{
					AerialSetVisible = Visibility.Collapsed;
					return;
				}
				var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
				if (visualizerViewModel == null)
					return;

				var selectedDev = visualizerViewModel.VisualMainViewModel.VisualizerViewModel.GetSelectedDev();
				if (selectedDev == null)
					return;
				// Both Wi-Fi states and scaled devices hide the setting; every other case shows
				// it.
				if (App.DevieStateEnum == DevieStateEnum.AP || App.DevieStateEnum == DevieStateEnum.STA || selectedDev.IsDeviceScale)
				{
					AerialSetVisible = Visibility.Collapsed;
				}
				else
				{
					AerialSetVisible = Visibility.Visible;
				}
			}
			catch (Exception ex)
			{
				LogHelper.LogError("InitAerial error:" + ex.StackTrace);
			}
		}

		/// <summary>
		/// Sets the static AerialModel.IsDisableAerial flag first, then publishes
		/// ArialStatusChangedEventArg with IsOpen false to its subscribers.
		/// </summary>
		private void CloseAerial(EventCommandParameter obj)
		{
			AerialModel.IsDisableAerial = true;
			EventAggregator<ArialStatusChangedEventArg>.Instance.Publish(this,
	   new ArialStatusChangedEventArg()
	   {
		   IsOpen = false
	   });
		}

		/// <summary>
		/// Mirror of CloseAerial: clears the static flag, then publishes IsOpen true.
		/// </summary>
		private void OpenAerial(EventCommandParameter obj)
		{
			AerialModel.IsDisableAerial = false;
			EventAggregator<ArialStatusChangedEventArg>.Instance.Publish(this,
	   new ArialStatusChangedEventArg()
	   {
		   IsOpen = true
	   });
		}

		private void AdvanceSetting(object obj)
		{
			if (Devices != null && Devices.Count > 0)
			{
				var device = Devices[DeviceIndex];
				var  setDeviceSSIDViewModel = new SetDeviceSSIDViewModel("http://" + device.Ip);
				SetDeviceSSIDView setDeviceSSIDView = new SetDeviceSSIDView() { DataContext = setDeviceSSIDViewModel };
                setDeviceSSIDView.ShowDialog(); 
			}
		}

		/// <summary>
		/// Resets the bound selections to JPG photos, MP4 video and stop motion, Standard
		/// compression, the first name format, and fixed prefixes. Only this view model's
		/// properties change; VisualizerParameter follows only if the view's change events then
		/// fire the matching commands. SwitchLanguage is not called, so the loaded language package
		/// stays the same.
		/// </summary>
		private void Default(object e)
		{
			if (LanguageCollection.Count > 0)
			{
				// If "en-us" is absent, FirstOrDefault gives null and IndexOf returns -1.
				LanguageIndex = LanguageCollection.IndexOf(LanguageCollection.FirstOrDefault(o => o.Key == "en-us"));
			}
			CurRecordCompresstionModel = CompressionOptionModels.FirstOrDefault(o => o.CompressionType == CompressionEnum.Standard);
			OutputFormat = OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode == OutputFormatEnum.JPG);
			CurVideoOutPutFormat = OutputFormatOptionModelsForVideo.FirstOrDefault(o => o.OutputFormatMode == OutputFormatEnum.MP4);
			CurSMCompression = CompressionOptionModels.FirstOrDefault(o => o.CompressionType == CompressionEnum.Standard);
			// Because InitPhtoNameSetting adds Number before DateTime, the first entry here is the
			// Number option.
			NameFormat = NameFormatOptionModels.FirstOrDefault();
			NameFormatForSM = NameFormatOptionModels.FirstOrDefault();
			NameFormatForVideo = NameFormatOptionModels.FirstOrDefault();
			CurSMOutPutFormat = OutputFormatOptionModelsForVideo.FirstOrDefault(o => o.OutputFormatMode == OutputFormatEnum.MP4);
			// Video and stop motion both reset to "VIDEO_", while photos reset to "IMG_".
			PrefixForVideo = "VIDEO_";
			PrefixForSM = "VIDEO_";
			Prefix = "IMG_";
		}

		private void NameFormatChanged(EventCommandParameter obj)
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;

			visualizerViewModel.VisualMainViewModel.NavigationViewModel.VisualizerParameter.NameFormat = NameFormat;
		}

		private void PhtoPrefixTextChanged(EventCommandParameter obj)
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;

			visualizerViewModel.VisualMainViewModel.NavigationViewModel.VisualizerParameter.Prefix = Prefix;
		}

		private void OutPutFormatChanged(EventCommandParameter obj)
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;

			visualizerViewModel.VisualMainViewModel.NavigationViewModel.VisualizerParameter.OutputFormat = OutputFormat;
		}

		private void VdieoNameFormatChanged(EventCommandParameter obj)
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;

			visualizerViewModel.VisualMainViewModel.NavigationViewModel.VisualizerParameter.RecordNameFormat = NameFormatForVideo;
		}

		private void SMNameFormatChanged(EventCommandParameter obj)
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;

			visualizerViewModel.VisualMainViewModel.NavigationViewModel.VisualizerParameter.NameFormatForSM = NameFormatForSM;
		}

		private void PrefixTextChanged(EventCommandParameter obj)
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;

			visualizerViewModel.VisualMainViewModel.NavigationViewModel.VisualizerParameter.PrefixForVideo = PrefixForVideo;
		}

		/// <summary>
		/// Copies the photo prefix from VisualizerParameter, adds the two naming options to the
		/// shared list, and selects the one saved under "Visualizer_Names". If CommonMainViewModel
		/// is null it returns early and the list stays empty.
		/// </summary>
		private void InitPhtoNameSetting()
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;

			var visualNavigationViewModel = visualizerViewModel.VisualMainViewModel.NavigationViewModel;

			Prefix = visualNavigationViewModel.VisualizerParameter.Prefix;
            NameFormatOptionModels.Add(new NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.Number,
                DisplayKey = "Key_NamedBy_Serial"
            });
            
            NameFormatOptionModels.Add(new NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.DateTime,
                DisplayKey = "Key_NamedBy_DateTime"
            });
			//命名方式
			NameFormat = NavigationHelper.GetNameFormatOptionByKey(NameFormatOptionModels,
					   "Visualizer_Names");
		}

		/// <summary>
		/// Reads both prefixes from VisualizerParameter, then selects saved name formats from the
		/// list InitPhtoNameSetting filled. If that list is empty, the lookups have nothing to
		/// match.
		/// </summary>
		private void InitVideoNameSetting()
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;
			var visualNavigationViewModel = visualizerViewModel.VisualMainViewModel.NavigationViewModel;

			//前缀
			PrefixForVideo = visualNavigationViewModel.VisualizerParameter.PrefixForVideo;
			PrefixForSM = visualNavigationViewModel.VisualizerParameter.PrefixForSM;
			//命名方式
			NameFormatForVideo = NavigationHelper.GetNameFormatOptionByKey(NameFormatOptionModels,
					   "Visualizer_RecordNames");
			NameFormatForSM = NavigationHelper.GetNameFormatOptionByKey(NameFormatOptionModels,
				"Visualizer_StopMotion_NameFormat");
        }

		/// <summary>
		/// Forwards the checkbox state to the navigation view model. If InitAudios has not finished
		/// filling the device list, it shows an auto-closing notice instead of blocking.
		/// </summary>
		private void OpenMicroForRecordChecked(EventCommandParameter obj)
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;
            visualizerViewModel.VisualMainViewModel.NavigationViewModel.IsOpenMicroForVideoDesk =
                IsOpenMicroForRecord;
			if (AudioDeviceCollection.Count <= 0)
			{
				ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "Initializing audio, please wait!");
			}
		}

		private void OpenMicroForRecordUnChecked(EventCommandParameter obj)
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;

            visualizerViewModel.VisualMainViewModel.NavigationViewModel.IsOpenMicroForVideoDesk =
              IsOpenMicroForRecord;
		}

		/// <summary>
		/// The selection is forwarded only when a VideoManagerViewModel exists; otherwise the
		/// change stays local to this window.
		/// </summary>
		private void AudioChanged(EventCommandParameter obj)
		{
			var videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
			if (videoManagerViewModel != null)
			{
				videoManagerViewModel.CurrentAudioDevice = CurrentAudioDevice;
			}
		}

		private void RecordCompressionChanged(EventCommandParameter obj)
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;
			var visualNavigationViewModel = visualizerViewModel.VisualMainViewModel.NavigationViewModel;
			visualNavigationViewModel.VisualizerParameter.CurRecordCompresstionModel = CurRecordCompresstionModel;

		}

		private void VideoOutPutFormatChanged(EventCommandParameter obj)
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;
			var visualNavigationViewModel = visualizerViewModel.VisualMainViewModel.NavigationViewModel;
			visualNavigationViewModel.VisualizerParameter.OutputFormatForVideo = CurVideoOutPutFormat;
		}

		/// <summary>
		/// The view passes its Window; DragMove lets the user move it by dragging. A parameter that
		/// is not a Window is ignored.
		/// </summary>
		private void MouseLeftButtonDown(EventCommandParameter parameter)
		{
			var thisWindow = parameter.Parameter as Window;
			thisWindow?.DragMove();
		}

		/// <summary>
		/// Expects the Window itself as the command parameter.
		/// </summary>
		private void Close(object e)
		{
			var window = e as Window;
			window.Close();
		}

		/// <summary>
		/// Loads the package for the key at LanguageIndex and marks that key as the only checked
		/// item. It stores the key in the static languageKey, so a later LoadLanguage in a new
		/// instance restores this choice.
		/// </summary>
		private void SwitchLanguage(EventCommandParameter parameter)
		{
			if (LanguageCollection == null)
				return;
			var key = LanguageCollection[LanguageIndex].Key;
			LanguageHelper.LoadLanguage(key);

			foreach (var ele in LanguageCollection.Where(e => !e.Key.Equals(key)))
			{
				ele.IsChecked = false;
			}
			// Sets the checked flag on the chosen entry after every other entry has been cleared.
			LanguageCollection.Where(e => e.Key.Equals(key)).FirstOrDefault().IsChecked = true;

			languageKey = key;
		}

		/// <summary>
		/// Reads the language cache on a background task, only on first use across all instances,
		/// and builds the list on the UI thread. The first load selects the saved
		/// "Key_SelectedLanguageKey"; later loads reuse the static languageKey. For example, a
		/// saved key not in the list falls back to "en-us", and LanguageIndex becomes that entry's
		/// position.
		/// </summary>
		private void LoadLanguage()
		{
			Task.Factory.StartNew(() =>
			{
				if (!isLoadedLanguge)
				{
					LanguageHelper.ReadCache();
				}

				// Invoke runs synchronously on the UI thread, so the collection and selection are
				// set before the background task ends.
				System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
				{
					ILanguageFilter filter = IocContainer.Resolve<ILanguageFilter>();
					LanguageCollection =
						new ObservableCollection<LanguageItemModel>(filter.GetLanguageCollection(true));
					string key = string.Empty;
					if (!isLoadedLanguge)
					{
						key = LastSettingHelper.ReadValue<string>("Key_SelectedLanguageKey");
						languageKey = key;
					}
					else
					{
						key = languageKey;
					}
					var selectedModel = LanguageCollection.Where(args => args.Key == key).FirstOrDefault();
					if (selectedModel != null)
					{
						selectedModel.IsChecked = true;
					}
					else
					{
						selectedModel = LanguageCollection.Where(args => args.Key == "en-us").FirstOrDefault();
					}

					selectedModel.IsChecked = true;
					LanguageIndex = LanguageCollection.IndexOf(selectedModel);
					IsLanguageEnabled = true;

					// Set last, so only a fully completed load makes later instances skip the
					// cache read and reuse languageKey.
					isLoadedLanguge = true;
				}));
			});
		}

		/// <summary>
		/// Rebuilds Devices from DeviceListOps. IsConnected and IsWifiDevice come from the global
		/// App.DevieStateEnum, not from each device. IP and MAC addresses are read from the camera
		/// SDK by device Key as ANSI string pointers, and a zero pointer leaves the field
		/// unchanged. It also fills CurRunDevice and sets AdvanceSettingVisible.
		/// </summary>
		private void LoadDeviceInfo()
		{
			Devices.Clear();
			var devicelist = DeviceListOps.Instance.DeviceList;
			if (devicelist != null && devicelist.Count > 0)
			{
				for (int i = 0; i < devicelist.Count; i++)
				{
					SetDeviceModel setDeviceModel = new SetDeviceModel()
					{
						Num = i,
						DeviceName = devicelist[i].CurrentDevice.DeviceName,
						DeviceId = devicelist[i].CurrentDevice.CameraModel,
						IsConnected = App.DevieStateEnum == DevieStateEnum.AP || App.DevieStateEnum == DevieStateEnum.STA,
						MacAddress = devicelist[i].CurrentDevice.MacAddess,
						IsWifiDevice = App.DevieStateEnum == DevieStateEnum.AP || App.DevieStateEnum == DevieStateEnum.STA,
						DeviceModelText = App.DevieStateEnum.ToString()
					};
					IntPtr ipPtr = CamSDKHelper.camGetDevIpAddress(devicelist[i].CurrentDevice.Key);
					if (ipPtr != IntPtr.Zero)
					{
						setDeviceModel.Ip = Marshal.PtrToStringAnsi(ipPtr);
						LogHelper.LogInfo("wifi device ip:" + setDeviceModel.Ip);
					}
					// A non-zero MAC pointer from the SDK replaces the MacAddess value copied from
					// the device model above.
					IntPtr macPtr = CamSDKHelper.camGetDevMacAddress(devicelist[i].CurrentDevice.Key);
					if (macPtr != IntPtr.Zero)
					{
						setDeviceModel.MacAddress = Marshal.PtrToStringAnsi(macPtr);
						LogHelper.LogInfo("wifi device mac:" + setDeviceModel.MacAddress);
					}
					Devices.Add(setDeviceModel);
				}
				// Prefers the device with Key 0 and otherwise falls back to the first device.
				var curDevice = devicelist.FirstOrDefault(o => o.CurrentDevice.Key == 0);
				if (curDevice == null)
				{
					curDevice = devicelist.FirstOrDefault();
				}
				if (curDevice == null)
					return;
				DeviceModel deviceInfoModel = curDevice.CurrentDevice;

				CurRunDevice = new SetDeviceModel();
				CurRunDevice.DeviceName = deviceInfoModel.DeviceName;
				CurRunDevice.SerialNumber = deviceInfoModel.SN;
				CurRunDevice.DeviceId = deviceInfoModel.CameraModel;
				// Shows the Description of the first entry in ResolutionCollection as the maximum
				// resolution.
				CurRunDevice.MaxResolution = curDevice.ResolutionCollection.FirstOrDefault().Description;
				CurRunDevice.FirmwareVer = deviceInfoModel.FirmwareVersion;
				if (App.DevieStateEnum == DevieStateEnum.AP || App.DevieStateEnum == DevieStateEnum.STA)
				{
					AdvanceSettingVisible = Visibility.Visible;
				}
				else
				{
					AdvanceSettingVisible = Visibility.Collapsed;
				}
			}
            else
            {
                AdvanceSettingVisible = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Shows the current save folder from the shared FolderParameter; leaves FolderPath
		/// unchanged when CommonMainViewModel is null.
		/// </summary>
		private void LoadFolderPath()
		{
			var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
			if (visualizerViewModel == null)
				return;
			FolderPath = visualizerViewModel.VisualMainViewModel.NavigationViewModel.FolderParameter.CurrentFolderPath;
		}

		/// <summary>
		/// Shows the microphone box only in AP state. It uses DeviceListOps.CurSelectedDevice, or
		/// else the device selected in the visualizer view, to decide VideoQualityDisable. The
		/// format name is upper-cased before comparing, so "h.264" also matches "H.264".
		/// </summary>
		public void LoadUI()
		{
			if (App.DevieStateEnum == DevieStateEnum.AP)
			{
				MicroBoxVisible = Visibility.Visible;
			}
			else
			{
				MicroBoxVisible = Visibility.Collapsed;
			}
            var curDevice = DeviceListOps.Instance.CurSelectedDevice;
            if (curDevice == null && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
            {
                var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
                // Returning here skips the VideoQualityDisable update, which keeps its previous
                // value.
                if (visualizerViewModel == null)
                    return;

                curDevice = visualizerViewModel.VisualMainViewModel.VisualizerViewModel.GetSelectedDev();
            }

            if (curDevice == null || curDevice.VideoFormatCollection.Any(o => o.FormatName.ToUpper() == "H.264"))
            {
                VideoQualityDisable = true;
            }
            else
            {
                VideoQualityDisable = false;
            }
        }

		/// <summary>
		/// Refreshes per-open state in order: devices, folder, aerial visibility, then microphone
		/// and quality flags. An exception stops the remaining steps and only its message is
		/// logged.
		/// </summary>
		public void Loaded(object parameter)
		{
			try
			{
				LoadDeviceInfo();
				LoadFolderPath();
				InitAerial();
				LoadUI();
			}
			catch (Exception ex)
			{
				LogHelper.LogError(ex.Message);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		///    浏览文件夹
		/// </summary>
		/// <param name="e"></param>
		private void BroswerFolder(object e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog
			{
				ShowNewFolderButton = true
			};

			var result = folderBrowserDialog.ShowDialog();
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				var value = folderBrowserDialog.SelectedPath;
				FolderPath = value;
				var visualizerViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
				if (visualizerViewModel == null)
					return;

				visualizerViewModel.VisualMainViewModel.NavigationViewModel.FolderParameter.CurrentFolderPath = value;
				EventAggregator<VSetFolderChangedEventArg>.Instance.Publish(this, new VSetFolderChangedEventArg()
				{
					FolderPath = value
				});
			}
		}

		/// <summary>
		/// Builds the photo and video format lists from App.SoftwareModel collections and selects
		/// saved values. The stop-motion format is looked up in the video list, so it can only be
		/// one of the video formats.
		/// </summary>
		private void InitailizedOutputFormat()
		{
			OutputFormatOptionModels =
				ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(
					App.SoftwareModel.OutputFormatCollectionForVisualizer);
			//默认
			OutputFormat = NavigationHelper.GetOutputOptionByKey(OutputFormatOptionModels, "Visualizer_OutPut");

			OutputFormatOptionModelsForVideo =
				ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(
					App.SoftwareModel.OutputFormatCollectionForVisualizerVideo);

			//默认
			CurVideoOutPutFormat = NavigationHelper.GetOutputOptionByKey(OutputFormatOptionModelsForVideo,
					   "Visualizer_OutputVideo");
			CurSMOutPutFormat = NavigationHelper.GetOutputOptionByKey(OutputFormatOptionModelsForVideo,
			   "Visualizer_StopMotion_Output");
		}
		/// <summary>
		/// If VRecordHelper has no devices yet, it initializes recording and enumerates microphones
		/// on a background task, then fills the list on the UI thread. Otherwise it rebuilds the
		/// list synchronously from the existing global list. Both paths select the first device and
		/// set IsOpenMicroForRecord to true.
		/// </summary>
		public void InitAudios()
		{
			if (VRecordHelper.g_vectorAudioMDeviceList.Count <= 0)
			{
				Task.Factory.StartNew(() =>
				{
					LogHelper.LogInfo("Init audio devices");
					VRecordHelper.Instance.Init();
					VRecordHelper.Instance.GetAllMicrophoneName();
				}).ContinueWith((r) =>
				{
					System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
					{
						// Devices are added only when a VideoManagerViewModel exists and
						// enumeration found at least one microphone.
						if (ViewModelLocator.GetInstance().VideoManagerViewModel != null && VRecordHelper.g_vectorAudioMDeviceList.Count > 0)
						{
							foreach (var disc in VRecordHelper.g_vectorAudioMDeviceList)
							{
								AudioDeviceCollection.Add(new AudioDeviceModel()
								{
									DisplayName = disc
								});
							}
							CurrentAudioDevice = AudioDeviceCollection.FirstOrDefault();
						}
						// This runs even when no devices were added.
						IsOpenMicroForRecord = true;
					}));

				});
			}
			else
			{
				// Cleared first so that repeated calls do not duplicate entries.
				AudioDeviceCollection.Clear();
				foreach (var item in VRecordHelper.g_vectorAudioMDeviceList)
				{
					AudioDeviceCollection.Add(new AudioDeviceModel()
					{
						DisplayName = item
					});
				}
				CurrentAudioDevice = AudioDeviceCollection.FirstOrDefault();
				IsOpenMicroForRecord = true;
			}
		}
		#endregion
	}
}
