/*
 * Binds service interfaces to concrete classes in IocContainer when an instance is constructed,
 * then exposes services and view models as properties for the rest of the app. Several bindings
 * are picked at construction time from App.RenderMode, App.SoftwareModel settings, the number of
 * attached screens, or a static probe on a candidate class. Service properties resolve from the
 * container once and keep the result in a backing field. View model properties look up a string
 * key on every get. GetInstance returns the instance stored as the "Locator" application resource,
 * so registration has already run through that instance by the time callers resolve through it.
 */
using System.Windows;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.Print;
using SoltaRix.Services.SubCamera;
using SoltaRix.Services.SubWindows;
using SoltaRix.Services.VideoView;
using SoltaRix.Services.Visualizer;
using SoltaRix.Services.Windows.Print;
using SoltaRix.Services.Windows.SubWindows;
using SoltaRix.ViewModels.FullScreenWindows;
using SoltaRix.ViewModels.FullWindows;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.SubWindows;
using LanleVel.MVVM.Framework;
using SoltaRix.Services.Windows;
using SoltaRix.ViewModels.TempFile;
using SoltaRix.Services.HeaderBar;
using SoltaRix.OCR.ViewModels;
using SoltaRix.ViewModels.ToolBar;
using SoltaRix.ViewModels.Visualizer;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.ViewModels.HeaderBar;
using SoltaRix.OCR;
using SoltaRix.Services.ShareImage;
using System.Linq;
using System.Windows.Forms;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.Services.Windows.Navigation;
using SoltaRix.Services.Windows.ShareImage;
using SoltaRix.Services.Windows.TempFile;
using System;
using SoltaRix.Services.Windows.VideoView;
using SoltaRix.Services.Windows.SubWindows.TakingPictures;
using SoltaRix.ViewModels.Services.Visualizer;

namespace SoltaRix.ViewModels
{
	public class ViewModelLocator
	{
		/// <summary>
		/// Cache for GetInstance; it stays null until the first GetInstance call finds the
		/// "Locator" resource.
		/// </summary>
		static ViewModelLocator viewModelLocator;

		public static bool IsEpubEnabled = false;
		/// <summary>
		/// Every Register call here has to run before any property below resolves its interface.
		/// Several helpers read App.SoftwareModel or App.RenderMode, so those must already be set
		/// when this constructor runs.
		/// </summary>
		public ViewModelLocator()
		{
			IocContainer.Register<IVideoManagerService, SoltaRix.Services.Windows.VideoManagerService>();
			IocContainer.Register<ICaptureAudioDisplay, SoltaRix.Services.Windows.CaptureAudioDisplay>();
			IocContainer.Register<ITextService, TextService>();
			IocContainer.Register<IExcelService, BarcodeExcelService>();
			IocContainer.Register<IProcessWindowFactory, ProcessWindowFactory>();
			IocContainer.Register<ISubWindowShowDialog, SoltaRix.Services.Windows.SubWindowShowDialog>();
			IocContainer.Register<IFileExtension, FileExtension>();
			IocContainer.Register<IAutoCloseDialogFactory, AutoCloseDialogFactory>();
			IocContainer.Register<INavigationImageProcess, NavigationImageProcessService>();
			IocContainer.Register<IUpdateTempUIWhenProcessComplete, UpdateTempUIWhenProcessComplete>();
			IocContainer.Register<INavigationBeforeProcess, NavigationBeforeProcess>();
			IocContainer.Register<IServiceModelFactory, ServiceModelFactory>();
			IocContainer.Register<IVideoMinRecordTime, VideoMinRecordTime>();
			IocContainer.Register<ISubCameraCapture, SubCameraCapture>();
			IocContainer.Register<IBookExport, BookExportService>();
			IocContainer.Register<ITimingCapture, TimingCaptureService>();
			IocContainer.Register<IPrint, WindowsPrintForNimoPrinter>();
			IocContainer.Register<IWarningDialogFactory, SoltaRix.Services.Windows.SubWindows.WarningDialogWindow>();
			IocContainer.Register<IImageOutputFormat, ImageOutputFormatService>();
			IocContainer.Register<IOptionIsEnabled, OptionIsEnabledService>();
			IocContainer.Register<IOptionContent, OptionContentService>();
			// The screen count is read once, here. Connecting or removing a monitor later does not
			// change which IScreen implementation is registered.
			RegisterScreenByCount();
			RegisterLanguageFilterByVersion();

			// This call runs OCROrientationService_NS.Init as a side effect during construction,
			// whichever implementation ends up registered.
			RegisterOCROrientaion();
			IocContainer.Register<IExportNoneImage, ExportNoneImageNormal>();
			IocContainer.Register<IShareImage, ShareImageServices>();
			RegisterRecoverTempFile();
			RegisterOutputOption();
			RegisterJPGCompression();
			RegisterSubCamara();
			RegisterRotateAngle();
			RegisterIDCardRecognise();
			RegisterBarCodeRecognize();
            RegisterAutoUpdate();
			RegisterRenderSvc();
			RegisterTitleSvc();
        }

		/// <summary>
		/// Only the SDL2 render mode gets the SDL title bar service; any other SRenderMode value
		/// falls through to ImageRenderTitleSvc.
		/// </summary>
		private void RegisterTitleSvc()
		{
			if (App.RenderMode==Enums.SRenderMode.SDL2)
			{
				IocContainer.Register<ITitleBarSvc, SDLRenderTitleBarSvc>();
			}
			else
			{
				IocContainer.Register<ITitleBarSvc, ImageRenderTitleSvc>();
			}
		}

		/// <summary>
		/// Uses the same SDL2 test as RegisterTitleSvc. With both helpers in the constructor, the
		/// title bar and visualizer services are picked from the same App.RenderMode value.
		/// </summary>
		private void RegisterRenderSvc()
		{
			if (App.RenderMode == Enums.SRenderMode.SDL2)
			{
				IocContainer.Register<IRenderVisulizerOptionSvc,SDL2RenderVisualizerSvc>();
			}
			else
			{
				IocContainer.Register<IRenderVisulizerOptionSvc, ImageRenderVisualizerSvc>();
			}
		}

		/// <summary>
		/// SofewareUpdateMethod is an int compared with the UpdateType.IRIS value cast to int. Any
		/// other number, including values outside the enum, registers UpdateSoftware_None.
		/// </summary>
		private void RegisterAutoUpdate()
		{
			if (App.SoftwareModel.SofewareUpdateMethod == (int)UpdateType.IRIS)
			{
                IocContainer.Register<IUpdateSoftware, SoltaRix.Services.Windows.UpdateSoftware_IRIS>();
			}
			else
			{
                IocContainer.Register<IUpdateSoftware, SoltaRix.Services.Windows.UpdateSoftware_None>();
            }
        }
        /// <summary>
        /// Registered with no condition, unlike the neighbouring helpers.
        /// </summary>
        private void RegisterIDCardRecognise()
		{
			IocContainer.Register<IIDCardRecogniseService, SoltaRix.Services.Windows.Navigation.IDCardRecogniseService>();				
		}

		/// <summary>
		/// Only the exact value 1 selects RotateAngleService. A setting of 0, 2 or -1 all register
		/// NoRotateAngleService.
		/// </summary>
		private void RegisterRotateAngle()
		{
			if (App.SoftwareModel.IsRotateAngleForA4==1)
			{
				IocContainer.Register<IRotateAngle, RotateAngleService>();				
			}
			else
			{
				IocContainer.Register<IRotateAngle, NoRotateAngleService>();				
			}
		}

		/// <summary>
		/// The inner braces are a plain block with no condition, so ISubCamaraEnable is always
		/// bound to the same class.
		/// </summary>
		private void RegisterSubCamara()
		{
			{
				IocContainer.Register<ISubCamaraEnable, SoltaRix.Services.Windows.SubCamaraEnable>();

			}
		}

		/// <summary>
		/// The value 1 selects JPGCompressionService; any other value registers
		/// NoJPGCompressionService.
		/// </summary>
		private void RegisterJPGCompression()
		{
			if (App.SoftwareModel.IsOpenJPGCompression==1)
			{
				IocContainer.Register<IJPGCompression, SoltaRix.Services.Windows.SubWindows.JPGCompressionService>();
			}
			else
			{
				IocContainer.Register<IJPGCompression, SoltaRix.Services.Windows.SubWindows.NoJPGCompressionService>();
			}
		}

		/// <summary>
		/// A three-way choice on one int setting. For example, 1 registers
		/// OutputOptionWithPNGService, 2 registers OutputOptionDiffBookService, and 0, 3 or any
		/// other value registers OutputOptionService.
		/// </summary>
		private void RegisterOutputOption()
		{
			if (App.SoftwareModel.OutputOptionWithPNGAndBMP == 1)
			{
				IocContainer.Register<IOutputOption, OutputOptionWithPNGService>();
			}else if(App.SoftwareModel.OutputOptionWithPNGAndBMP == 2)
			{
				IocContainer.Register<IOutputOption, OutputOptionDiffBookService>();
			}
			else
			{
				IocContainer.Register<IOutputOption, OutputOptionService>();
			}
		}


		/// <summary>
		/// The value 1 registers RecoverTempFile; every other value registers NoRecoverTempFile.
		/// </summary>
		private void RegisterRecoverTempFile()
		{
			if (App.SoftwareModel.IsOpenRecoverTempFile==1)
			{
				IocContainer.Register<IRecoverTempFile, RecoverTempFile>();
			}
			else
			{
				IocContainer.Register<IRecoverTempFile, NoRecoverTempFile>();
			}
		}

		/// <summary>
		/// The boolean returned by OCROrientationService_NS.Init decides the binding. When it
		/// returns false, the IRIS orientation service is registered instead.
		/// </summary>
		private static void RegisterOCROrientaion()
		{
			if (SoltaRix.Services.Windows.OCROrientationService_NS.Init())
			{
				IocContainer.Register<IOCROrientationService, SoltaRix.Services.Windows.OCROrientationService_NS>();
			}
			else
			{
				IocContainer.Register<IOCROrientationService, SoltaRix.Services.Windows.OCROrientationService_IRIS>();
			}
		}

		/// <summary>
		/// The int setting is compared with two RegistryVersion values cast to int. IRISSelf gives
		/// IRISLanguage, Other gives AvailableLanguage, and any remaining value gives
		/// NormalLanguage.
		/// </summary>
		private void RegisterLanguageFilterByVersion()
		{
			if (App.SoftwareModel.IsUseAvailableLanguage==(int)RegistryVersion.IRISSelf)
			{
				IocContainer.Register<ILanguageFilter, IRISLanguage>();
			}else if (App.SoftwareModel.IsUseAvailableLanguage == (int)RegistryVersion.Other)
			{
				IocContainer.Register<ILanguageFilter, AvailableLanguage>();
			}
			else
			{
				IocContainer.Register<ILanguageFilter, NormalLanguage>();
			}
		}

		/// <summary>
		/// Static, so it depends only on Screen.AllScreens and not on instance state.
		/// </summary>
		private static void RegisterScreenByCount()
		{
			// The query only counts the entries of Screen.AllScreens, so count equals that array's
			// length.
			int count = (from m in Screen.AllScreens select m).Count();
			// Two or more screens register MultiSrceen. Exactly one screen, or zero, registers
			// SingleSrceen.
			if (count>1)
			{
				IocContainer.Register<IScreen, MultiSrceen>();
			}
			else
			{
				IocContainer.Register<IScreen, SingleSrceen>();
			}
		}

		/// <summary>
		/// Public and static, so it can be called without a locator instance.
		/// BarCodeRecognize_CmDecoder.IsAvailable is evaluated again on every call.
		/// </summary>
		public static void RegisterBarCodeRecognize()
		{
			bool isAvailable = SoltaRix.Services.Windows.BarCodeRecognize_CmDecoder.IsAvailable();
			if (isAvailable)
			{
				IocContainer.Register<IBarCodeRecognize, SoltaRix.Services.Windows.BarCodeRecognize_CmDecoder>();
			}
			else
			{
				IocContainer.Register<IBarCodeRecognize, SoltaRix.Services.Windows.BarCodeRecognize_IRIS>();
			}
		}

		/// <summary>
		/// Resolved by the key "RecoverTempFileManager" on every get, with no backing field.
		/// Whether callers share one object depends on how that key was registered in the
		/// container.
		/// </summary>
		public RecoverTempFileManager RecoverTempFileManager
		{
			get
			{
				return IocContainer.Resolve<RecoverTempFileManager>("RecoverTempFileManager");
			}
		}

		/// <summary>
		/// The lookup is lazy. The first call asks the current WPF application for the "Locator"
		/// resource and keeps it in the static field. FindResource throws when no resource has that
		/// key, and the cast throws if the resource is another type. Later calls return the cached
		/// instance without touching resources.
		/// </summary>
		public static ViewModelLocator GetInstance()
		{
			if (viewModelLocator == null)
			{
				// Written with its full name because System.Windows.Forms is also imported and has
				// its own Application class, so a bare Application would be ambiguous.
				viewModelLocator = (ViewModelLocator)System.Windows.Application.Current.FindResource("Locator");
			}
			return viewModelLocator;
		}

		/// <summary>
		/// Filled by the first get of IBarCodeRecognize. It holds whichever recognizer
		/// RegisterBarCodeRecognize had bound at that moment.
		/// </summary>
		IBarCodeRecognize _iBarCodeRecognize;
		/// <summary>
		/// Internal, so only code in this assembly can reach the barcode recognizer through the
		/// locator. If the container returns null, the next get resolves again.
		/// </summary>
		internal IBarCodeRecognize IBarCodeRecognize
		{
			get
			{
				if (_iBarCodeRecognize==null)
				{
					_iBarCodeRecognize = IocContainer.Resolve<IBarCodeRecognize>();
				}
				return _iBarCodeRecognize;
			}
		}

		/// <summary>
		/// Backing field for the lazily resolved video manager service.
		/// </summary>
		IVideoManagerService iVideoManagerService;
		/// <summary>
		/// The first get resolves the interface and stores it, and later gets return the stored
		/// object. The result therefore reflects the registration in place at first access.
		/// </summary>
		public IVideoManagerService IVideoManagerService
		{
			get
			{
				if (iVideoManagerService == null)
				{
					iVideoManagerService = IocContainer.Resolve<IVideoManagerService>();
				}
				return iVideoManagerService;
			}
		}
		/// <summary>
		/// Backing field for the audio capture display, set on first access.
		/// </summary>
		ICaptureAudioDisplay iCaptureAudioDisplay;
		public ICaptureAudioDisplay ICaptureAudioDisplay
		{
			get
			{
				if (iCaptureAudioDisplay == null)
				{
					iCaptureAudioDisplay = IocContainer.Resolve<ICaptureAudioDisplay>();
				}
				return iCaptureAudioDisplay;
			}
		}
		/// <summary>
		/// Backing field for the text service, set on first access.
		/// </summary>
		ITextService iTextService;
		public ITextService ITextService
		{
			get
			{
				if (iTextService == null)
				{
					iTextService = IocContainer.Resolve<ITextService>();
				}
				return iTextService;
			}
		}

		/// <summary>
		/// Backing field for the Excel service. The constructor binds it to BarcodeExcelService.
		/// </summary>
		IExcelService iExcelService;
		public IExcelService IExcelService
		{
			get
			{
				if (iExcelService == null)
				{
					iExcelService = IocContainer.Resolve<IExcelService>();
				}
				return iExcelService;
			}
		}
		/// <summary>
		/// Holds the resolved IProcessWindowFactory; the field name drops the Factory suffix that
		/// the interface carries.
		/// </summary>
		IProcessWindowFactory processWindow;
		public IProcessWindowFactory ProcessWindow
		{
			get
			{
				if (processWindow == null)
				{
					processWindow = IocContainer.Resolve<IProcessWindowFactory>();
				}
				return processWindow;
			}
		}
		/// <summary>
		/// Despite its name, this field holds the auto-close dialog factory. It is separate from
		/// the IWarningDialogFactory cached in iWarnFactoory below.
		/// </summary>
		IAutoCloseDialogFactory iWarnDialogFactory;
		public IAutoCloseDialogFactory IAutoCloseFactory
		{
			get
			{
				if (iWarnDialogFactory == null)
				{
					iWarnDialogFactory = IocContainer.Resolve<IAutoCloseDialogFactory>();
				}
				return iWarnDialogFactory;
			}
		}

		/// <summary>
		/// Caches the IWarningDialogFactory, which the constructor binds to WarningDialogWindow.
		/// </summary>
		IWarningDialogFactory iWarnFactoory;
		public IWarningDialogFactory IWarnFactory
		{
			get
			{
				if (iWarnFactoory == null)
				{
					iWarnFactoory = IocContainer.Resolve<IWarningDialogFactory>();
				}
				return iWarnFactoory;
			}
		}

		/// <summary>
		/// Backing field for the ID card recognition service, which is registered without any
		/// condition.
		/// </summary>
		IIDCardRecogniseService iIDCardRecogniseService;
		public IIDCardRecogniseService IIDCardRecogniseService
		{
			get
			{
				if (iIDCardRecogniseService == null)
				{
					iIDCardRecogniseService = IocContainer.Resolve<IIDCardRecogniseService>();
				}
				return iIDCardRecogniseService;
			}
		}

		/// <summary>
		/// Backing field for the video manager view model.
		/// </summary>
		VideoManagerViewModel videoManagerViewModel;
		/// <summary>
		/// Unlike the other view model properties, this one creates the view model with new rather
		/// than through the container. It then caches the object, so every get after the first
		/// returns the same instance.
		/// </summary>
		public VideoManagerViewModel VideoManagerViewModel
		{
			get
			{
				if (videoManagerViewModel == null)
				{
					videoManagerViewModel = new VideoManagerViewModel();
				}
				return videoManagerViewModel;
			}
		}

		/// <summary>
		/// Backing field for the sub camera switch service, resolved on first use.
		/// </summary>
		ISubCamaraEnable iSubCamaraEnable;
		public ISubCamaraEnable ISubCamaraEnable
		{
			get
			{
				if (iSubCamaraEnable == null)
				{
					iSubCamaraEnable = IocContainer.Resolve<ISubCamaraEnable>();
				}
				return iSubCamaraEnable;
			}
		}
		/// <summary>
		/// This and every keyed view model property below make a container call on each get. The
		/// string key must match the name the view model was registered under elsewhere.
		/// </summary>
		public CommonMainViewModel CommonMainViewModel
		{
			get
			{
				return IocContainer.Resolve<CommonMainViewModel>("CommonMainViewModel");
			}
		}
		/// <summary>
		/// The property is named HeaderViewModel while its type is HeaderBarViewModel. Bindings use
		/// the property name, and the container uses the "HeaderViewModel" key.
		/// </summary>
		public HeaderBarViewModel HeaderViewModel
		{
			get
			{
				return IocContainer.Resolve<HeaderBarViewModel>("HeaderViewModel");
			}
		}
		public ToolBarViewModel ToolBarViewModel
		{
			get
			{
				return IocContainer.Resolve<ToolBarViewModel>("ToolBarViewModel");
			}
		}
		public VisitorOptionViewModel VisitorOptionViewModel
		{
			get
			{
				return IocContainer.Resolve<VisitorOptionViewModel>("VisitorOptionViewModel");
			}
		}
		public VisualizerViewModel VisualizerViewModel
		{
			get
			{
				return IocContainer.Resolve<VisualizerViewModel>("VisualizerViewModel");
			}
		}
		public TempFileViewModel TempFileViewModel
		{
			get
			{
				return IocContainer.Resolve<TempFileViewModel>("TempFileViewModel");
			}
		}
		public NewWordViewModel NewWordViewModel
		{
			get
			{
				return IocContainer.Resolve<NewWordViewModel>("NewWordViewModel");
			}
		}
		public StatusBarViewModel StatusBarViewModel
		{
			get
			{
				return IocContainer.Resolve<StatusBarViewModel>("StatusBarViewModel");
			}
		}
		public OCRFullScreenViewModel OCRFullScreenViewModel
		{
			get
			{
				return IocContainer.Resolve<OCRFullScreenViewModel>("OCRFullScreenViewModel");
			}
		}
		public FullScreenViewModel FullScreenViewModel
		{
			get
			{
				return IocContainer.Resolve<FullScreenViewModel>("FullScreenViewModel");
			}
		}

		public TranslatorFullViewModel TranslatorFullViewModel
		{
			get
			{
				return IocContainer.Resolve<TranslatorFullViewModel>("TranslatorFullViewModel");
			}
		}
		public VPFullScreenViewModel VPFullScreenViewModel
		{
			get
			{
				return IocContainer.Resolve<VPFullScreenViewModel>("VPFullScreenViewModel");
			}
		}

		public AboutViewModel AboutViewModel
		{
			get
			{
				return IocContainer.Resolve<AboutViewModel>("AboutViewModel");
			}
		}
		public CheckToolsViewModel CheckToolsViewModel
		{
			get
			{
				return IocContainer.Resolve<CheckToolsViewModel>("CheckToolsViewModel");
			}
		}
		public BookExportViewModel BookExportViewModel
		{
			get
			{
				return IocContainer.Resolve<BookExportViewModel>("BookExportViewModel");
			}
		}
		public IDCardFailureViewModel IDCardFailureViewModel
		{
			get
			{
				return IocContainer.Resolve<IDCardFailureViewModel>("IDCardFailureViewModel");
			}
		}

		public ClearWaringViewModel ClearWaringViewModel
		{
			get
			{
				return IocContainer.Resolve<ClearWaringViewModel>("ClearWaringViewModel");
			}
		}

		public PDFCreatingToolViewModel PDFCreatingToolViewModel
		{
			get
			{
				return IocContainer.Resolve<PDFCreatingToolViewModel>("PDFCreatingToolViewModel");
			}
		}
		public ShareImageViewModel ShareImageViewModel
		{
			get
			{
				return IocContainer.Resolve<ShareImageViewModel>("ShareImageViewModel");
			}
		}
		public SettingsViewModel SettingsViewModel
		{
			get
			{
				return IocContainer.Resolve<SettingsViewModel>("SettingsViewModel");
			}
		}
		public SmallVideoSetViewModel SmallVideoSetViewModel
		{
			get
			{
				return IocContainer.Resolve<SmallVideoSetViewModel>("SmallVideoSetViewModel");
			}
		}
		public UpdateViewModel UpdateViewModel
		{
			get
			{
				return IocContainer.Resolve<UpdateViewModel>("UpdateViewModel");
			}
		}
		public WatermarkSettingsViewModel WatermarkSettingsViewModel
		{
			get
			{
				return IocContainer.Resolve<WatermarkSettingsViewModel>("WatermarkSettingsViewModel");
			}
		}
		public ProcessWindowViewModel ProcessWindowViewModel
		{
			get
			{
				return IocContainer.Resolve<ProcessWindowViewModel>("ProcessWindowViewModel");
			}
		}
		public AutoCloseViewModel AutoCloseViewModel
		{
			get
			{
				return IocContainer.Resolve<AutoCloseViewModel>("AutoCloseViewModel");
			}
		}
		public HotKeySettingViewModel HotKeySettingViewModel
		{
			get
			{
				return IocContainer.Resolve<HotKeySettingViewModel>("HotKeySettingViewModel");
			}
		}
		public FolderViewModel FolderViewModel
		{
			get
			{
				return IocContainer.Resolve<FolderViewModel>("FolderViewModel");
			}
		}
		public IDDocumentNavigationViewModel IDDocumentNavigationViewModel
		{
			get
			{
				return IocContainer.Resolve<IDDocumentNavigationViewModel>("IDDocumentNavigationViewModel");
			}
		}
		public HotKeyNavigationViewModel HotKeyNavigationViewModel
		{
			get
			{
				return IocContainer.Resolve<HotKeyNavigationViewModel>("HotKeyNavigationViewModel");
			}
		}
		public BarcodeNavigationViewModel BarcodeNavigationViewModel
		{
			get
			{
				return IocContainer.Resolve<BarcodeNavigationViewModel>("BarcodeNavigationViewModel");
			}
		}
		/// <summary>
		/// Both the property name and the key are spelled "BookNavigtionViewModel". Bindings and
		/// the registration have to use that exact spelling.
		/// </summary>
		public BookNavigationViewModel BookNavigtionViewModel
		{
			get
			{
				return IocContainer.Resolve<BookNavigationViewModel>("BookNavigtionViewModel");
			}
		}

		/// <summary>
		/// The property is named BookAnimatedTutorial, but the key passed to the container is
		/// "BookAnimatedTutorialViewModel".
		/// </summary>
		public BookAnimatedTutorialViewModel BookAnimatedTutorial
		{
			get
			{
				return IocContainer.Resolve<BookAnimatedTutorialViewModel>("BookAnimatedTutorialViewModel");
			}
		}
		/// <summary>
		/// The property name TranslatorAnimatedTutorial differs from its key
		/// "TranslatorAnimatedViewModel".
		/// </summary>
		public TranslatorAnimatedViewModel TranslatorAnimatedTutorial
		{
			get
			{
				return IocContainer.Resolve<TranslatorAnimatedViewModel>("TranslatorAnimatedViewModel");
			}
		}
		public DocumentNavigationViewModel DocumentNavigationViewModel
		{
			get
			{
				return IocContainer.Resolve<DocumentNavigationViewModel>("DocumentNavigationViewModel");
			}
		}
		public AICaptureNavigationViewModel AICaptureNavigationViewModel
		{
			get
			{
				return IocContainer.Resolve<AICaptureNavigationViewModel>("AICaptureNavigationViewModel");
			}
		}
		public EmailNavigationViewModel EmailNavigationViewModel
		{
			get
			{
				return IocContainer.Resolve<EmailNavigationViewModel>("EmailNavigationViewModel");
			}
		}
		public IdCardNavigationViewModel IdCardNavigationViewModel
		{
			get
			{
				return IocContainer.Resolve<IdCardNavigationViewModel>("IdCardNavigationViewModel");
			}
		}

		public PhotocopyNavigationViewModel PhotocopyNavigationViewModel
		{
			get
			{
				return IocContainer.Resolve<PhotocopyNavigationViewModel>("PhotocopyNavigationViewModel");
			}
		}
		public PhotoNavigationViewModel PhotoNavigationViewModel
		{
			get
			{
				return IocContainer.Resolve<PhotoNavigationViewModel>("PhotoNavigationViewModel");
			}
		}
		public VideoNavigationViewModel VideoNavigationViewModel
		{
			get
			{
				return IocContainer.Resolve<VideoNavigationViewModel>("VideoNavigationViewModel");
			}
		}
		public VisualizerNavigationViewModel VisualizerNavigationViewModel
		{
			get
			{
				return IocContainer.Resolve<VisualizerNavigationViewModel>("VisualizerNavigationViewModel");
			}
		}
		public HealperViewModel HealperViewModel
		{
			get
			{
				return IocContainer.Resolve<HealperViewModel>("HealperViewModel");
			}
		}
		/// <summary>
		/// This property starts with a lowercase s, so a binding path has to use
		/// sTRNavigationViewModel exactly.
		/// </summary>
		public STRNavigationViewModel sTRNavigationViewModel
		{
			get
			{
				return IocContainer.Resolve<STRNavigationViewModel>("STRNavigationViewModel");
			}
		}
		public VisitorViewModel VisitorViewModel
		{
			get
			{
				return IocContainer.Resolve<VisitorViewModel>("VisitorViewModel");
			}
		}
		public AdvertViewModel AdvertViewModel
		{
			get
			{
				return IocContainer.Resolve<AdvertViewModel>("AdvertViewModel");
			}
		}
		public TranslatorViewModel TranslatorViewModel
		{
			get
			{
				return IocContainer.Resolve<TranslatorViewModel>("TranslatorViewModel");
			}
		}
		public VideoViewModel VideoViewModel
		{
			get
			{
				return IocContainer.Resolve<VideoViewModel>("VideoViewModel");
			}
		}
		
		public CustomHotKeyViewModel CustomHotKeyViewModel
		{
			get
			{
				return IocContainer.Resolve<CustomHotKeyViewModel>("CustomHotKeyViewModel");
			}
		}
		public RegistrationViewModel RegistrationViewModel
		{
			get
			{
				return IocContainer.Resolve<RegistrationViewModel>("RegistrationViewModel");
			}
		}

		/// <summary>
		/// Static window slot shared by all code through the class name. Nothing in this class
		/// assigns it.
		/// </summary>
		public static Window MainViewInstance;

		/// <summary>
		/// Keyed like the other view models; the OCR view models below follow the same
		/// lookup-per-get pattern.
		/// </summary>
		public OCRMainViewModel OCRMainViewModel
		{
			get
			{
				return IocContainer.Resolve<OCRMainViewModel>("OCRMainViewModel");
			}
		}

		public OptionControlViewModel OptionControlViewModel
		{
			get
			{
				return IocContainer.Resolve<OptionControlViewModel>("OptionControlViewModel");
			}
		}
		public ImagePreviewViewModel ImagePreviewViewModel
		{
			get
			{
				return IocContainer.Resolve<ImagePreviewViewModel>("ImagePreviewViewModel");
			}
		}
		public OCRFolderViewModel OCRFolderViewModel
		{
			get
			{
				return IocContainer.Resolve<OCRFolderViewModel>("OCRFolderViewModel");
			}
		}
		public OCRStatusBarViewModel OCRStatusBarViewModel
		{
			get
			{
				return IocContainer.Resolve<OCRStatusBarViewModel>("OCRStatusBarViewModel");
			}
		}

		/// <summary>
		/// Same pattern as the properties above, written in a more compact brace style.
		/// </summary>
		public OCRToolBarViewModel OCRToolBarViewModel {
			get {
				return IocContainer.Resolve<OCRToolBarViewModel>("OCRToolBarViewModel");
			}
		}

		/// <summary>
		/// The property is spelled Watermark with a lowercase m, while the key
		/// "OCRWaterMarkSettingViewModel" uses a capital M. The key must match the registration
		/// exactly.
		/// </summary>
		public OCRWaterMarkSettingViewModel OCRWatermarkSettingViewModel
		{
			get
			{
				return IocContainer.Resolve<OCRWaterMarkSettingViewModel>("OCRWaterMarkSettingViewModel");
			}
		}
		/// <summary>
		/// Static window slot parallel to MainViewInstance; nothing in this class sets it.
		/// </summary>
		public static Window OCRMainViewInstance;
	}
}
