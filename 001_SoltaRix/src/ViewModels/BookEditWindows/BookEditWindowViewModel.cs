/*
 * Backs the book and document edit window. It holds the preview image paths, zoom and rotation
 * state for a source viewer and a processed viewer, crop-point collections, image-setting choices,
 * text-to-speech controls and every localized label the window binds to. Each command built in
 * InitializedCommand ends in a static BookEditWindowService method, and several of them receive
 * this view model itself, so the service and this class work on one shared state. The constructor
 * fixes the TTS mode and grid layout through InitTTS. Three one-shot DispatcherTimers restart
 * speech through RecogTheadSvc one second after they are started, and UpdateOption stores copies
 * of the image options beside the live ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using SoltaRix.Consts;
using SoltaRix.Enums;
using SoltaRix.EventHandlers.BookEdit;
using SoltaRix.Models.BookEditWindow;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.Views.BookEditWindows;
using LanleVel.Controls.Transforms.Models;
using SoltaRix.ViewModels.Services.BookEditWindows;
using LanleVel.MVVM.Framework;
using SoltaRix.Services;
using SoltaRix.Controls;

namespace SoltaRix.ViewModels.BookEditWindows
{
    public class BookEditWindowViewModel : BaseViewModel
    {
        private bool isExist;
        private Visibility minWindowVisibility;
        /// <summary>
        /// The three preview paths start at the ThumbImagePath resource picture rather than null,
        /// so bound image controls have a valid pack URI before any page has been loaded.
        /// </summary>
        private string previewImage = ThumbImagePath;
        private string previewOriginalImage = ThumbImagePath;
        private string previewRightTopImage = ThumbImagePath;
        private bool isProcessing;

        private bool isRestoreEnabled = false;
        private string recogingText;
        /// <summary>
        /// This is a public static field that is not readonly. The instance field initializers copy
        /// its value only when an instance is constructed, so reassigning it changes the starting
        /// previews of view models created later, not of ones that already exist.
        /// </summary>
        public static string ThumbImagePath = "pack://application:,,,/ShopResource;component/Images/FilePreview/picture.png";
        public Dictionary<string, FileModel> ImageInfoDir = new Dictionary<string, FileModel>();
        public bool IsShowTextCorrectorTips { get; set; }

        #region 属性定义
        private Visibility minVolumeVisible;
        private Visibility midVolumeVisible;
        private Visibility maxVolumeVisible;
        private Visibility maxSpeekImageVisible;
        private Visibility midSpeekImageVisible;
        private Visibility minSpeekImageVisible;
        private bool isOpenTTS;
        private bool isOnlyShowOCRText;
        private bool isPlayChecked;
        private bool isTextProcessing;
        /// <summary>
        /// The speed and volume ranges are kept as doubles for the slider bounds, while the current
        /// values below are ints read from RecogTheadSvc in InitTTS.
        /// </summary>
        private double maxSpeek;
        private double minSpeek;
        private int curSpeek;
        private double minVolume;
        private double maxVolume;
        private int curVolume;
        private double curFontSize;
        private double minFontSize;
        private double maxFontSize;
        private bool ttsEditEnabled;
        private string leftRotateText;
        private string rightRotateText;
        private string loadingText;
        private bool canSelectICON;
        private PointCollection pointRecord;

        private bool isDoRedetect;
        public bool IsSelectedPart { get; set; }

        public ICommand RestoreCommand { get; set; }
        public ICommand AddFontSizeCommand { get; set; }
        public ICommand DeFontSizeCommand { get; set; }
        public ICommand FontSizeChanged { get; set; }
        public ICommand AddVolumeCommand { get; set; }
        public ICommand DeVolumeCommand { get; set; }
        public ICommand PlayBtnCheckedCommand { get; set; }
        public ICommand PlayBtnUnCheckedCommand { get; set; }
        public ICommand PlayBtnClickedCommand { get; set; }

        public ICommand AddCommand { get; set; }
        public ICommand DeCommand { get; set; }
        public ICommand VolumeChanged { get; set; }
        public ICommand SpeekValueChanged { get; set; }
        public ICommand TTSLangugeSelectionChanged { get; set; }
        public ICommand WinCloseCommand { get; set; }

        public ICommand ZoomInCommand { get; set; }
        public ICommand ZoomOutCommand { get; set; }
        public ICommand OriginalCommand { get; set; }

        public ICommand ExitCommand { get; set; }

        public ICommand DeletePointCommand { get; set; }

        public ICommand LeftRotateCommand { get; set; }
        public ICommand RightRotateCommand { get; set; }
        public ICommand RedetectPointCommand { get; set; }
        public ICommand NoDirectCommand { get; set; }
        public ICommand DirectEdgeCommand { get; set; }
        public ICommand ApplyCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand PageUpCommand { get; set; }
        public ICommand PageDownCommand { get; set; }

        public ICommand LoadedCommand { get; set; }
        public ICommand ClosedCommand { get; set; }

        public ICommand FileListSelectionChangedCommand { get; set; }
        public ICommand FileListMouseDownCommand { get; set; }
        public ICommand ThumbnailLabelMouseDownCommand { get; set; }
        public ICommand SelectedTextCommand { get; set; }

        public bool IsExist
        {
            get
            {
                return isExist;
            }
            set
            {
                isExist = value;

                RaisePropertyChanged("IsExist");
            }
        }

        public Visibility MinWindowVisibility
        {
            get
            {
                return minWindowVisibility;
            }
            set
            {
                minWindowVisibility = value;
                RaisePropertyChanged("MinWindowVisibility");
            }
        }

        public string PreviewImage
        {
            get
            {
                return previewImage;
            }
            set
            {
                previewImage = value;
                RaisePropertyChanged("PreviewImage");
            }
        }

        public string PreviewOriginalImage
        {
            get
            {
                return previewOriginalImage;
            }
            set
            {
                previewOriginalImage = value;
                // A null value is still stored in the field, so the getter returns null
                // afterwards. No change notification is raised for it, however, so bound views
                // keep showing the image they last received.
                if (value == null)
                    return;
                RaisePropertyChanged("PreviewOriginalImage");
            }
        }
        public string PreviewRightTopImage
        {
            get
            {
                return previewRightTopImage;
            }
            set
            {
                previewRightTopImage = value;
                RaisePropertyChanged("PreviewRightTopImage");
            }
        }

        public bool IsProcessing
        {
            get { return isProcessing; }
            set
            {
                isProcessing = value;
                RaisePropertyChanged("IsProcessing");
            }
        }

        /// <summary>
        /// Unlike IsProcessing, this auto-property raises no PropertyChanged, so only code that
        /// reads it directly sees its changes.
        /// </summary>
        public bool IsImageProcessing { get; set; }

        public bool IsRestoreEnabled
        {
            get
            {
                return isRestoreEnabled;
            }
            set
            {
                isRestoreEnabled = value;
                RaisePropertyChanged("IsRestoreEnabled");
            }
        }

        public string RecogingText
        {
            get
            {
                return recogingText;
            }
            set
            {
                recogingText = value;
                RaisePropertyChanged("RecogingText");
            }
        }

        public Visibility MinVolumeVisible
        {
            get
            {
                return minVolumeVisible;
            }
            set
            {
                minVolumeVisible = value;
                RaisePropertyChanged("MinVolumeVisible");
            }
        }

        public Visibility MidVolumeVisible
        {
            get
            {
                return midVolumeVisible;
            }
            set
            {
                midVolumeVisible = value;
                RaisePropertyChanged("MidVolumeVisible");
            }
        }

        public Visibility MaxVolumeVisible
        {
            get
            {
                return maxVolumeVisible;
            }
            set
            {
                maxVolumeVisible = value;
                RaisePropertyChanged("MaxVolumeVisible");
            }
        }

        public Visibility MaxSpeekImageVisible
        {
            get
            {
                return maxSpeekImageVisible;
            }
            set
            {
                maxSpeekImageVisible = value;
                RaisePropertyChanged("MaxSpeekImageVisible");
            }
        }

        public Visibility MidSpeekImageVisible
        {
            get
            {
                return midSpeekImageVisible;
            }
            set
            {
                midSpeekImageVisible = value;
                RaisePropertyChanged("MidSpeekImageVisible");
            }
        }

        public Visibility MinSpeekImageVisible
        {
            get
            {
                return minSpeekImageVisible;
            }
            set
            {
                minSpeekImageVisible = value;
                RaisePropertyChanged("MinSpeekImageVisible");
            }

        }

        /// <summary>
        /// Each timer's Tick handler stops the timer before doing its work, so one Start produces a
        /// single tick one second later (the intervals are set in InitializedAttribute). The timers
        /// are public so that code outside this class can start them.
        /// </summary>
        public DispatcherTimer LanauageTimer = new DispatcherTimer();
        public DispatcherTimer VolumeTimer = new DispatcherTimer();
        public DispatcherTimer SpeekTimer = new DispatcherTimer();
        public bool TTSTextChanged { get; set; }
        /// <summary>
        /// When any of the three timers ticks, CurIndex is copied into TmpStartIndex and
        /// IsSelectedPart is set to true before the speech is stopped and restarted.
        /// </summary>
        public int CurIndex { get; set; }
        public int TmpStartIndex { get; set; }

        /// <summary>
        /// Copies the navigation page's options into this window and records which edit mode
        /// applies. A BookNavigationViewModel chooses CurveFitting or StraightFitting from its
        /// cropping mode, and a DocumentNavigationViewModel chooses Docment. Any other navigation
        /// type, or a book cropping mode outside those two, leaves the current mode in place, which
        /// is CurveFitting by default. The imageSetting argument must not be null, because its
        /// ImageSettingMode is read at the end.
        /// </summary>
        public void UpdateOption(BaseNavigationViewModel baseNavigationViewModel, ObservableCollection<ImageSettingOptionModel> effectModels, ImageSettingOptionModel imageSetting, bool isEdgeRestore, bool isRemoveFinger)
        {
            if (baseNavigationViewModel is BookNavigationViewModel)
            {
                BookNavigationViewModel book = baseNavigationViewModel as BookNavigationViewModel;
                if (book.NavigationParameter.Cropping.CroppingMode == CroppingEnum.CurveFitting)
                {
                    // The property and the field are interchangeable here because the
                    // WindowEditType setter only assigns the field. Neither path raises a change
                    // notification.
                    WindowEditType = EditType.CurveFitting;
                }
                else if (book.NavigationParameter.Cropping.CroppingMode == CroppingEnum.StraightFitting)
                {
                    windowEditType = EditType.StraightFitting;
                }
            }
            else if (baseNavigationViewModel is DocumentNavigationViewModel)
            {
                windowEditType = EditType.Docment;
            }

            ImageSettingOptionModels = effectModels;
            SelectImageSetting = imageSetting;
            IsEdgeRestore = isEdgeRestore;
            IsRemoveFinger = isRemoveFinger;
            // The three *Copy values are taken after the live options are set, so they start out
            // equal to the options the window opened with.
            ImageSettingCopy = SelectImageSetting.ImageSettingMode;
            EdgeRestoreCopy = IsEdgeRestore;
            RemoveFingerCopy = IsRemoveFinger;
        }


        /// <summary>
        /// These defaults match the TTS-open layout: rows split 12:1 and columns 1:1. InitTTS
        /// assigns all four lengths in both of its branches, so these values never survive
        /// construction unchanged.
        /// </summary>
        private GridLength rowOneHeight = new GridLength(12, GridUnitType.Star);
        private GridLength rowTwoHeight = new GridLength(1, GridUnitType.Star);
        private GridLength colOneWidth = new GridLength(1, GridUnitType.Star);
        private GridLength colTwoWidth = new GridLength(1, GridUnitType.Star);
        private bool ttsLanguagesEnable = true;
        /// <summary>
        /// The languages collection is created empty, and the index starts at -1, meaning no entry
        /// is selected. LanauageTimer_Tick checks for both of these states before it indexes the
        /// list.
        /// </summary>
        private ObservableCollection<TTSLanguageModel> ttsLanguages = new ObservableCollection<TTSLanguageModel>();
        private int ttsLanguageIndex = -1;
        /// <summary>
        /// The TTS text box starts read-only, and the editing flags are changed only through the
        /// TTSTextReadonly and TTSEditEnabled setters.
        /// </summary>
        private bool ttsTextReadonly = true;

        private Visibility sourceViewerVisibility = Visibility.Collapsed;
        private Visibility processViewerVisibility = Visibility.Collapsed;

        private Visibility redetectVisibility = Visibility.Collapsed;

        public GridLength RowOneHeight
        {
            get
            {
                return rowOneHeight;
            }
            set
            {
                rowOneHeight = value;
                RaisePropertyChanged("RowOneHeight");
            }
        }

        public GridLength RowTwoHeight
        {
            get
            {
                return rowTwoHeight;
            }
            set
            {
                rowTwoHeight = value;
                RaisePropertyChanged("RowTwoHeight");
            }
        }

        public GridLength ColOneWidth
        {
            get
            {
                return colOneWidth;
            }
            set
            {
                colOneWidth = value;
                RaisePropertyChanged("ColOneWidth");
            }
        }

        public GridLength ColTwoWidth
        {
            get
            {
                return colTwoWidth;
            }
            set
            {
                colTwoWidth = value;
                RaisePropertyChanged("ColTwoWidth");
            }
        }

        /// <summary>
        /// Lays out the window for the TTS mode chosen in the constructor. With TTS open, the text
        /// pane gets one of thirteen star units of height and half the width, and the font size is
        /// bounded to 8–36 starting from the service's stored size. Unless only the OCR text is
        /// shown, it also sets the speed range -10..10 and the volume range 0..100, copies the
        /// service's languages, selects the one matching the current navigation language, and
        /// resets the service's speaking status. Without TTS, the second row and column collapse to
        /// zero pixels.
        /// </summary>
        private void InitTTS()
        {
            if (IsOpenTTS)
            {
                RowOneHeight = new GridLength(12, GridUnitType.Star);
                RowTwoHeight = new GridLength(1, GridUnitType.Star);
                ColTwoWidth = new GridLength(1, GridUnitType.Star);
                ColOneWidth = new GridLength(1, GridUnitType.Star);

                MinFontSize = 8;
                MaxFontSize = 36;
                CurFontSize = RecogTheadSvc.Instance.GetCurFontSize();
                // In OCR-text-only mode the speed, volume and language controls are left at their
                // defaults: ranges of zero and a language index of -1.
                if (!IsOnlyShowOCRText)
                {
                    //init语速控制面板
                    MaxSpeek = 10;
                    MinSpeek = -10;
                    CurSpeek = RecogTheadSvc.Instance.GetCurSpeek();                
                    MaxVolume = 100;
                    MinVolume = 0;
                    CurVolume = RecogTheadSvc.Instance.GetCurVolume();
                    // Languages are appended to the existing collection, not swapped for a new
                    // one. InitTTS is private and is called only from the constructor, so the list
                    // is filled once per instance.
                    foreach (TTSLanguageModel language in RecogTheadSvc.Instance.TTSLanguages)
                    {
                        TTSLanguages.Add(language);
                    }
                    // This walks ViewModelLocator's main view model down to the selected
                    // navigation's language option. Each link in that chain must be non-null at
                    // construction time, or a NullReferenceException is thrown here.
                    string languageName = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.NavigationParameter.
                        SelectLanguageOption.DisplayName;
                    TTSLanguageIndex = RecogTheadSvc.Instance.GetLanguageIndex(languageName);

                    //初始化播放控制按钮
                    BookEditWindowService.SetSpeekImage(this);
                    BookEditWindowService.SetVolumeImage(this);
                    RecogTheadSvc.Instance.ReSetStutas();
                }
            }
            else
            {
                // A pixel length of 0 removes the TTS row and column entirely. Star lengths of 1
                // for the first row and column then give the image area the whole grid.
                RowOneHeight = new GridLength(1, GridUnitType.Star);
                RowTwoHeight = new GridLength(0, GridUnitType.Pixel);
                ColOneWidth = new GridLength(1, GridUnitType.Star);
                ColTwoWidth = new GridLength(0, GridUnitType.Pixel);
            }
        }

        /// <summary>
        /// Set once in the constructor before InitTTS runs, because InitTTS branches on it.
        /// Changing it later raises a notification but does not redo the layout.
        /// </summary>
        public bool IsOpenTTS
        {
            get
            {
                return isOpenTTS;
            }
            set
            {
                isOpenTTS = value;
                RaisePropertyChanged("IsOpenTTS");
            }
        }

        public bool IsOnlyShowOCRText
        {
            get
            {
                return isOnlyShowOCRText;
            }
            set
            {
                isOnlyShowOCRText = value;
                RaisePropertyChanged("IsOnlyShowOCRText");
            }
        }

        public bool IsPlayChecked
        {
            get
            {
                return isPlayChecked;
            }
            set
            {
                isPlayChecked = value;
                RaisePropertyChanged("IsPlayChecked");
            }
        }

        public bool IsTextProcessing
        {
            get
            {
                return isTextProcessing;
            }
            set
            {
                isTextProcessing = value;
                RaisePropertyChanged("IsTextProcessing");
            }
        }

        public bool TTSLanguagesEnable
        {
            get
            {
                return ttsLanguagesEnable;
            }
            set
            {
                ttsLanguagesEnable = value;
                RaisePropertyChanged("TTSLanguagesEnable");
            }
        }

        public ObservableCollection<TTSLanguageModel> TTSLanguages
        {
            get
            {
                return ttsLanguages;
            }
            set
            {
                ttsLanguages = value;
                RaisePropertyChanged("TTSLanguages");
            }
        }

        /// <summary>
        /// This index points into TTSLanguages. -1 means no selection, and LanauageTimer_Tick only
        /// reads the list when the index is non-negative and the list is not empty.
        /// </summary>
        public int TTSLanguageIndex
        {
            get
            {
                return ttsLanguageIndex;
            }
            set
            {
                ttsLanguageIndex = value;
                RaisePropertyChanged("TTSLanguageIndex");
            }
        }

        public double MaxSpeek
        {
            get
            {
                return maxSpeek;
            }
            set
            {
                maxSpeek = value;
                RaisePropertyChanged("MaxSpeek");
            }
        }

        public double MinSpeek
        {
            get
            {
                return minSpeek;
            }
            set
            {
                minSpeek = value;
                RaisePropertyChanged("MinSpeek");
            }
        }

        public int CurSpeek
        {
            get
            {
                return curSpeek;
            }
            set
            {
                curSpeek = value;
                RaisePropertyChanged("CurSpeek");
            }
        }

        public double MinVolume
        {
            get
            {
                return minVolume;
            }
            set
            {
                minVolume = value;
                RaisePropertyChanged("MinVolume");
            }
        }

        public double MaxVolume
        {
            get
            {
                return maxVolume;
            }
            set
            {
                maxVolume = value;
                RaisePropertyChanged("MaxVolume");
            }
        }

        public int CurVolume
        {
            get
            {
                return curVolume;
            }
            set
            {
                curVolume = value;
                RaisePropertyChanged("CurVolume");
            }
        }

        public double CurFontSize
        {
            get
            {
                return curFontSize;
            }
            set
            {
                curFontSize = value;
                RaisePropertyChanged("CurFontSize");
            }
        }

        public double MinFontSize
        {
            get
            {
                return minFontSize;
            }
            set
            {
                minFontSize = value;
                RaisePropertyChanged("MinFontSize");
            }
        }

        public double MaxFontSize
        {
            get
            {
                return maxFontSize;
            }
            set
            {
                maxFontSize = value;
                RaisePropertyChanged("MaxFontSize");
            }
        }

        public bool TTSEditEnabled
        {
            get
            {
                return ttsEditEnabled;
            }
            set
            {
                ttsEditEnabled = value;
                RaisePropertyChanged("TTSEditEnabled");
            }
        }

        public bool TTSTextReadonly
        {
            get
            {
                return ttsTextReadonly;
            }
            set
            {
                ttsTextReadonly = value;
                RaisePropertyChanged("TTSTextReadonly");
            }
        }

        private Visibility rotateVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts collapsed, so the rotate buttons stay hidden until other code sets this to
        /// Visible.
        /// </summary>
        public Visibility RotateVisibility
        {
            get
            {
                return rotateVisibility;
            }
            set
            {
                rotateVisibility = value;
                RaisePropertyChanged("RotateVisibility");
            }
        }

        public string LeftRotateText
        {
            get
            {
                return leftRotateText;
            }

            set
            {
                leftRotateText = value;
                RaisePropertyChanged("LeftRotateText");
            }
        }

        public string RightRotateText
        {
            get
            {
                return rightRotateText;
            }

            set
            {
                rightRotateText = value;
                RaisePropertyChanged("RightRotateText");
            }
        }

        public string LoadingText
        {
            get
            {
                return loadingText;
            }

            set
            {
                loadingText = value;
                RaisePropertyChanged("LoadingText");
            }
        }

        public bool CanSelectICON
        {
            get
            {
                return canSelectICON;
            }

            set
            {
                canSelectICON = value;
                RaisePropertyChanged("CanSelectICON");
            }
        }

        public PointCollection PointRecord
        {
            get
            {
                return pointRecord;
            }

            set
            {
                pointRecord = value;
                RaisePropertyChanged("PointRecord");
            }
        }


        public PointCollection _backupTop { get; set; }
        public PointCollection _backupBottom { get; set; }
        public PointCollection _backupNormal { get; set; }

        /// <summary>
        /// The setter raises no PropertyChanged, so bindings are not told when the redetect flag
        /// changes.
        /// </summary>
        public bool IsDoRedetect
        {
            get
            {
                return isDoRedetect;
            }

            set
            {
                isDoRedetect = value;
            }
        }

        private EditType windowEditType = EditType.CurveFitting;

        /// <summary>
        /// Defaults to CurveFitting and raises no change notification. UpdateOption is the only
        /// place in this class that assigns it.
        /// </summary>
        public EditType WindowEditType
        {
            get
            {
                return windowEditType;
            }

            set
            {
                windowEditType = value;
            }
        }

        public Visibility SourceViewerVisibility
        {
            get
            {
                return sourceViewerVisibility;
            }
            set
            {
                sourceViewerVisibility = value;
                RaisePropertyChanged("SourceViewerVisibility");
            }
        }


        public Visibility ProcessViewerVisibility
        {
            get
            {
                return processViewerVisibility;
            }
            set
            {
                processViewerVisibility = value;
                RaisePropertyChanged("ProcessViewerVisibility");
            }
        }


        private bool isEdgeRestore;
        public bool IsEdgeRestore
        {
            get
            {
                return isEdgeRestore;
            }
            set
            {
                isEdgeRestore = value;
                RaisePropertyChanged("IsEdgeRestore");
            }
        }


        private bool isRemoveFinger;

        public bool IsRemoveFinger
        {
            get
            {
                return isRemoveFinger;
            }
            set
            {
                isRemoveFinger = value;
                RaisePropertyChanged("IsRemoveFinger");
            }
        }


        private bool edgeRestoreIsEnable;

        public bool EdgeRestoreIsEnable
        {
            get
            {
                return edgeRestoreIsEnable;
            }
            set
            {
                edgeRestoreIsEnable = value;
                RaisePropertyChanged("EdgeRestoreIsEnable");
            }
        }


        private bool imageSettingOptionEnabled = true;

        public bool ImageSettingOptionEnabled
        {
            get
            {
                return imageSettingOptionEnabled;
            }
            set
            {
                imageSettingOptionEnabled = value;
                RaisePropertyChanged("ImageSettingOptionEnabled");
            }
        }


        private bool removeFingerIsEnable;

        public bool RemoveFingerIsEnable
        {
            get
            {
                return removeFingerIsEnable;
            }
            set
            {
                removeFingerIsEnable = value;
                RaisePropertyChanged("RemoveFingerIsEnable");
            }
        }

        private string edgeRestoreText;

        public string EdgeRestoreText
        {
            get
            {
                return edgeRestoreText;
            }
            set
            {
                edgeRestoreText = value;
                RaisePropertyChanged("EdgeRestoreText");
            }
        }

        private string removeFingerText;

        public string RemoveFingerText
        {
            get
            {
                return removeFingerText;
            }
            set
            {
                removeFingerText = value;
                RaisePropertyChanged("RemoveFingerText");
            }
        }


        private string pointText;

        public string PointText
        {
            get
            {
                return pointText;
            }
            set
            {
                pointText = value;
                RaisePropertyChanged("PointText");
            }
        }


        private string zoomInText;

        public string ZoomInText
        {
            get
            {
                return zoomInText;
            }
            set
            {
                zoomInText = value;
                RaisePropertyChanged("ZoomInText");
            }
        }

        private string zoomOutText;

        public string ZoomOutText
        {
            get
            {
                return zoomOutText;
            }
            set
            {
                zoomOutText = value;
                RaisePropertyChanged("ZoomOutText");
            }
        }

        private string originalText;

        public string OriginalText
        {
            get
            {
                return originalText;
            }
            set
            {
                originalText = value;
                RaisePropertyChanged("OriginalText");
            }
        }

        private string optimalText;

        public string OptimalText
        {
            get
            {
                return optimalText;
            }
            set
            {
                optimalText = value;
                RaisePropertyChanged("OptimalText");
            }
        }

        private string insertText;

        public string InsertText
        {
            get
            {
                return insertText;
            }
            set
            {
                insertText = value;
                RaisePropertyChanged("InsertText");
            }
        }

        private bool insertTextIsEnable;
        public bool InsertTextIsEnable
        {
            get
            {
                return insertTextIsEnable;
            }
            set
            {
                insertTextIsEnable = value;
                RaisePropertyChanged("InsertTextIsEnable");
            }
        }

        private string deleteText;

        public string DeleteText
        {
            get
            {
                return deleteText;
            }
            set
            {
                deleteText = value;
                RaisePropertyChanged("DeleteText");
            }
        }

        private bool deleteTextIsEnable;
        public bool DeleteTextIsEnable
        {
            get
            {
                return deleteTextIsEnable;
            }
            set
            {
                deleteTextIsEnable = value;
                RaisePropertyChanged("DeleteTextIsEnable");
            }
        }

        private string undoText;

        public string UndoText
        {
            get
            {
                return undoText;
            }
            set
            {
                undoText = value;
                RaisePropertyChanged("UndoText");
            }
        }

        private bool undoTextIsEnable;
        public bool UndoTextIsEnable
        {
            get
            {
                return undoTextIsEnable;
            }
            set
            {
                undoTextIsEnable = value;
                RaisePropertyChanged("UndoTextIsEnable");
            }
        }

        private string redoText;

        public string RedoText
        {
            get
            {
                return redoText;
            }
            set
            {
                redoText = value;
                RaisePropertyChanged("RedoText");
            }
        }

        private bool redoTextIsEnable;
        public bool RedoTextIsEnable
        {
            get
            {
                return redoTextIsEnable;
            }
            set
            {
                redoTextIsEnable = value;
                RaisePropertyChanged("RedoTextIsEnable");
            }
        }

        private string sourceText;

        public string SourceText
        {
            get
            {
                return sourceText;
            }
            set
            {
                sourceText = value;
                RaisePropertyChanged("SourceText");
            }
        }

        private string redetectPointText;

        public string RedetectPointText
        {
            get
            {
                return redetectPointText;
            }
            set
            {
                redetectPointText = value;
                RaisePropertyChanged("RedetectPointText");
            }
        }
        private bool redetectEnabled;
        public bool RedetectEnabled
        {
            get
            {
                return redetectEnabled;
            }
            set
            {
                redetectEnabled = value;
                RaisePropertyChanged("RedetectEnabled");
            }
        }

        public Visibility RedetectVisibility
        {
            get
            {
                return redetectVisibility;
            }

            set
            {
                redetectVisibility = value;
                RaisePropertyChanged("RedetectVisibility");
            }
        }

        private string noDirectText;

        public string NoDirectText
        {
            get
            {
                return noDirectText;
            }
            set
            {
                noDirectText = value;
                RaisePropertyChanged("NoDirectText");
            }
        }

        private string directEdgeText;

        public string DirectEdgeText
        {
            get
            {
                return directEdgeText;
            }
            set
            {
                directEdgeText = value;
                RaisePropertyChanged("DirectEdgeText");
            }
        }
        private bool directEdgeEnabled;
        public bool DirectEdgeEnabled
        {
            get
            {
                return directEdgeEnabled;
            }
            set
            {
                directEdgeEnabled = value;
                RaisePropertyChanged("DirectEdgeEnabled");
            }
        }

        private Visibility directEdgeVisibility;

        public Visibility DirectEdgeVisibility
        {
            get
            {
                return directEdgeVisibility;
            }

            set
            {
                directEdgeVisibility = value;
                RaisePropertyChanged("DirectEdgeVisibility");
            }
        }
        private bool noDirectEdgeEnabled;
        public bool NoDirectEdgeEnabled
        {
            get
            {
                return noDirectEdgeEnabled;
            }
            set
            {
                noDirectEdgeEnabled = value;
                RaisePropertyChanged("NoDirectEdgeEnabled");
            }
        }

        private Visibility noDirectVisibility;

        public Visibility NoDirectVisibility
        {
            get
            {
                return noDirectVisibility;
            }

            set
            {
                noDirectVisibility = value;
                RaisePropertyChanged("NoDirectVisibility");
            }
        }

        private string adjustPointText;

        public string AdjustPointText
        {
            get
            {
                return adjustPointText;
            }
            set
            {
                adjustPointText = value;
                RaisePropertyChanged("AdjustPointText");
            }
        }

        private string saveText;

        public string SaveText
        {
            get
            {
                return saveText;
            }
            set
            {
                saveText = value;
                RaisePropertyChanged("SaveText");
            }
        }

        private bool saveIsEnable;
        public bool SaveIsEnable
        {
            get
            {
                return saveIsEnable;
            }
            set
            {
                saveIsEnable = value;
                RaisePropertyChanged("SaveIsEnable");
            }
        }

        private string cancelText;

        public string CancelText
        {
            get
            {
                return cancelText;
            }
            set
            {
                cancelText = value;
                RaisePropertyChanged("CancelText");
            }
        }

        private bool cancelIsEnable;
        public bool CancelIsEnable
        {
            get
            {
                return cancelIsEnable;
            }
            set
            {
                cancelIsEnable = value;
                RaisePropertyChanged("CancelIsEnable");
            }
        }

        private string pageupText;

        public string PageUpText
        {
            get
            {
                return pageupText;
            }
            set
            {
                pageupText = value;
                RaisePropertyChanged("PageUpText");
            }
        }

        private string pagedownText;

        public string PageDownText
        {
            get
            {
                return pagedownText;
            }
            set
            {
                pagedownText = value;
                RaisePropertyChanged("PageDownText");
            }
        }

        private string exitText;

        public string ExitText
        {
            get
            {
                return exitText;
            }
            set
            {
                exitText = value;
                RaisePropertyChanged("ExitText");
            }
        }

        private string cutName;

        public string CutName
        {
            get
            {
                return cutName;
            }
            set
            {
                cutName = value;
                RaisePropertyChanged("CroppingName");
            }
        }

        public CroppingOptionModel SelectedCut { get; set; }

        private CroppingOptionModel _selectedCropping;

        public ObservableCollection<CroppingOptionModel> CutOptionModels { get; set; }
        public CroppingOptionModel SelectedCropping
        {
            get
            {
                return _selectedCropping;
            }
            set
            {
                _selectedCropping = value;
                RaisePropertyChanged("SelectedCropping");
            }
        }

        private string editText;

        public string EditText
        {
            get
            {
                return editText;
            }
            set
            {
                editText = value;
                RaisePropertyChanged("EditText");
            }
        }

        private string applyText;

        public string ApplyText
        {
            get
            {
                return applyText;
            }
            set
            {
                applyText = value;
                RaisePropertyChanged("ApplyText");
            }
        }

        private string imageSettingName;

        public string ImageSettingName
        {
            get
            {
                return imageSettingName;
            }
            set
            {
                imageSettingName = value;
                RaisePropertyChanged("ImageSettingName");
            }
        }

        public ObservableCollection<ImageSettingOptionModel> ImageSettingOptionModels { get; set; }

        private ImageSettingOptionModel selectImageSetting;


        public ImageSettingOptionModel SelectImageSetting
        {
            get
            {
                return selectImageSetting;
            }
            set
            {
                selectImageSetting = value;
                RaisePropertyChanged("SelectImageSetting");
            }
        }

        /// <summary>
        /// These copies are written together in UpdateOption from the live image setting,
        /// edge-restore flag and finger-removal flag. They are plain auto-properties, so editing
        /// the live options leaves them unchanged.
        /// </summary>
        public ImageSettingEnum ImageSettingCopy { get; set; }
        public bool EdgeRestoreCopy { get; set; }
        public bool RemoveFingerCopy { get; set; }


        public ObservableCollection<BasePageModel> PageCollection
        {
            get
            {
                return _pageCollection;
            }
            set
            {
                _pageCollection = value;
                RaisePropertyChanged("PageCollection");
            }
        }
        /// <summary>
        /// The page list starts as an empty collection, not null. The PageUp and PageDown checks
        /// therefore work against zero pages until the collection is filled or replaced.
        /// </summary>
        private ObservableCollection<BasePageModel> _pageCollection = new ObservableCollection<BasePageModel>();

        private double thumbWidth;
        public double ThumbWidth
        {
            get
            {
                return thumbWidth;
            }
            set
            {
                thumbWidth = value;
                RaisePropertyChanged("ThumbWidth");
            }
        }

        private double croppLineWidth;
        public double CroppLineWidth
        {
            get
            {
                return croppLineWidth;
            }
            set
            {
                croppLineWidth = value;
                RaisePropertyChanged("CroppLineWidth");
            }
        }

        private BasePageModel _currentPage;

        public BasePageModel CurrentPage
        {
            get
            {
                return _currentPage;
            }
            set
            {
                _currentPage = value;
                RaisePropertyChanged("CurrentPage");
            }
        }

        private Visibility manualCropingVisibility = Visibility.Collapsed;

        public Visibility ManualCropingVisibility
        {
            get
            {
                return manualCropingVisibility;
            }

            set
            {
                manualCropingVisibility = value;
                RaisePropertyChanged("ManualCropingVisibility");
            }
        }

        private Visibility bookPointVisibility;

        public Visibility BookPointVisibility
        {
            get
            {
                return bookPointVisibility;
            }

            set
            {
                bookPointVisibility = value;
                RaisePropertyChanged("BookPointVisibility");
            }
        }


        private Visibility operationVisibility;

        public Visibility OperationVisibility
        {
            get
            {
                return operationVisibility;
            }

            set
            {
                operationVisibility = value;
                RaisePropertyChanged("OperationVisibility");
            }
        }



        /// <summary>
        /// InitializedCommand attaches its OnSave and OnCancel handlers to whichever instance is in
        /// this field at that time. If SaveAlert is later replaced through its setter, the new
        /// instance has no handlers until they are attached again.
        /// </summary>
        private BookEditSaveAlertViewModel saveAlert = new BookEditSaveAlertViewModel();

        public BookEditSaveAlertViewModel SaveAlert
        {
            get { return saveAlert; }
            set
            {
                saveAlert = value;
                RaisePropertyChanged("SaveAlert");
            }
        }

        /// <summary>
        /// Its warning, yes, no and content texts are filled in at the end of
        /// RegisterLanguageHandle.
        /// </summary>
        private BookAbortChangedViewModel abortChangedVm = new BookAbortChangedViewModel();

        public BookAbortChangedViewModel AbortChangedVm
        {
            get
            {
                return abortChangedVm;
            }
            set
            {
                abortChangedVm = value;
                RaisePropertyChanged("AbortChangedVm");
            }
        }

        /// <summary>
        /// A public field holding a second process path. Unlike ProcessPath, it raises no
        /// notification.
        /// </summary>
        public string ProcessPathCopy;
        private string processPath;
        public string ProcessPath
        {
            get { return processPath; }
            set
            {
                processPath = value;
                RaisePropertyChanged("ProcessPath");
            }
        }

        private BitmapImage processBitmapImage;

        public BitmapImage ProcessBitmapImage
        {
            get { return processBitmapImage; }
            set
            {
                processBitmapImage = value;
                RaisePropertyChanged("ProcessBitmapImage");
            }
        }

        private double processWidth;
        public double ProcessWidth
        {
            get { return processWidth; }
            set
            {
                processWidth = value;
                RaisePropertyChanged("ProcessWidth");
            }
        }

        private double processHeight;

        public double ProcessHeight
        {
            get { return processHeight; }
            set
            {
                processHeight = value;
                RaisePropertyChanged("ProcessHeight");
            }
        }

        /// <summary>
        /// The value is clamped first to at most 3 and then to at least ProcessMinScale. For
        /// example, 5 becomes 3, and 0.5 becomes 1 with the default minimum. Because the minimum is
        /// applied last, it wins if it exceeds 3: with a minimum of 4, a value of 5 becomes 3 and
        /// then 4. Changing ProcessMinScale does not re-clamp the scale already stored.
        /// </summary>
        public double ProcessScale
        {
            get { return processScale; }
            set
            {
                if (value > 3) value = 3;
                if (value < ProcessMinScale) value = ProcessMinScale;
                processScale = value;
                RaisePropertyChanged("ProcessScale");
            }
        }

        /// <summary>
        /// The default floor of 1 keeps the processed view from being scaled below its natural size
        /// unless another minimum is assigned.
        /// </summary>
        private double processMinScale = 1;

        public double ProcessMinScale
        {
            get { return processMinScale; }
            set
            {
                processMinScale = value;
                RaisePropertyChanged("ProcessMinScale");
            }
        }

        private double processRotate;

        public double ProcessRotate
        {
            get { return processRotate; }
            set
            {
                processRotate = value;
                RaisePropertyChanged("ProcessRotate");
            }
        }

        /// <summary>
        /// Both viewers open in ViewMode.Optimal from the LanleVel transform models.
        /// </summary>
        private LanleVel.Controls.Transforms.Models.ViewMode processViewMode = ViewMode.Optimal;

        public LanleVel.Controls.Transforms.Models.ViewMode ProcessViewMode
        {
            get { return processViewMode; }
            set
            {
                processViewMode = value;
                RaisePropertyChanged("ProcessViewMode");
            }
        }

        private double sourceWidth;
        public double SourceWidth
        {
            get { return sourceWidth; }
            set
            {
                sourceWidth = value;
                RaisePropertyChanged("SourceWidth");
            }
        }

        private double sourceHeight;
        public double SourceHeight
        {
            get { return sourceHeight; }
            set
            {
                sourceHeight = value;
                RaisePropertyChanged("SourceHeight");
            }
        }

        /// <summary>
        /// Both viewers start at scale 2. The backing fields bypass the clamping setters, so this
        /// starting value is not checked against the minimums.
        /// </summary>
        private double processScale = 2;
        private double sourceScale = 2;
        /// <summary>
        /// Uses the same clamp as ProcessScale, but against SourceMinScale. For example, 3.5
        /// becomes 3, and 0.2 becomes 1 with the default minimum.
        /// </summary>
        public double SourceScale
        {
            get { return sourceScale; }
            set
            {
                if (value > 3) value = 3;
                if (value < SourceMinScale) value = SourceMinScale;
                sourceScale = value;
                RaisePropertyChanged("SourceScale");
            }
        }

        private double sourceMinScale = 1;

        public double SourceMinScale
        {
            get { return sourceMinScale; }
            set
            {
                sourceMinScale = value;
                RaisePropertyChanged("SourceMinScale");
            }
        }

        private double sourceRotate;

        public double SourceRotate
        {
            get { return sourceRotate; }
            set
            {
                sourceRotate = value;
                RaisePropertyChanged("SourceRotate");
            }
        }

        private LanleVel.Controls.Transforms.Models.ViewMode sourceViewMode = ViewMode.Optimal;

        public LanleVel.Controls.Transforms.Models.ViewMode SourceViewMode
        {
            get { return sourceViewMode; }
            set
            {
                sourceViewMode = value;
                RaisePropertyChanged("SourceViewMode");
            }
        }

        /// <summary>
        /// Starts collapsed, so the fit-to-screen control is hidden until it is set to Visible
        /// elsewhere.
        /// </summary>
        private Visibility fitScreenVisibility = Visibility.Collapsed;

        public Visibility FitScreenVisibility
        {
            get { return fitScreenVisibility; }
            set
            {
                fitScreenVisibility = value;
                RaisePropertyChanged("FitScreenVisibility");
            }
        }

        #endregion

        private string imageText;

        public string ImageText
        {
            get
            {
                return imageText;
            }
            set
            {
                imageText = value;
                RaisePropertyChanged("ImageText");
            }
        }
        /// <summary>
        /// Editing starts out enabled, while most other enable flags in this class start false.
        /// </summary>
        private bool editEnabled = true;
        public bool EditEnabled
        {
            get
            {
                return editEnabled;
            }

            set
            {
                editEnabled = value;
                RaisePropertyChanged("EditEnabled");
            }
        }

        public CroppingEnum _cropping { get; set; }

        /// <summary>
        /// Both tip strings are plain auto-properties filled in RegisterLanguageHandle. They raise
        /// no notification, so only reads made after that call see the texts.
        /// </summary>
        public string TipContent { get; set; }
        public string TipShowAgain { get; set; }

        #region Construct

        /// <summary>
        /// IsOpenTTS and IsOnlyShowOCRText must be assigned before InitTTS, because InitTTS chooses
        /// its layout and control ranges from them.
        /// </summary>
        public BookEditWindowViewModel(bool isOpenTTS, bool isOnlyShowOCRText)
        {
            IsOpenTTS = isOpenTTS;
            IsOnlyShowOCRText = isOnlyShowOCRText;
            InitTTS();
        }

        /// <summary>
        /// Gives all three timers a one-second interval and attaches their Tick handlers. Each call
        /// to this method adds another handler to each Tick event.
        /// </summary>
        protected override void InitializedAttribute()
        {
            VolumeTimer.Interval = TimeSpan.FromMilliseconds(1000);
            SpeekTimer.Interval = TimeSpan.FromMilliseconds(1000);
            LanauageTimer.Interval = TimeSpan.FromMilliseconds(1000);
            VolumeTimer.Tick += VolumeTimer_Tick;
            SpeekTimer.Tick += SpeekTimer_Tick;
            LanauageTimer.Tick += LanauageTimer_Tick;
        }

        /// <summary>
        /// Applies a language change. The timer stops itself so it fires once, and the current
        /// position is recorded as the restart point. The service is stopped, switched to the
        /// selected language and asked to speak the clipped content again. The work runs on a
        /// thread-pool task, so this handler returns to the dispatcher without waiting for it.
        /// </summary>
        private void LanauageTimer_Tick(object sender, EventArgs e)
        {
            LanauageTimer.Stop();
            TmpStartIndex = CurIndex;
            IsSelectedPart = true;
            Task.Factory.StartNew(() =>
            {
                // Unlike the speed and volume handlers, this one also restarts when playback is
                // paused. A language change made while paused therefore starts speaking again from
                // TmpStartIndex.
                if (RecogTheadSvc.Instance.GetIsCanSpeek() || RecogTheadSvc.Instance.GetIsPause())
                {
                    RecogTheadSvc.Instance.Stop();
                    // Both checks are needed because the index starts at -1 and the list is empty
                    // in OCR-only mode. Without them, TTSLanguages[-1] would throw, and the task
                    // would end without restarting speech.
                    if (TTSLanguages.Count > 0 && TTSLanguageIndex >= 0)
                    {
                        RecogTheadSvc.Instance.SetLanguage(TTSLanguages[TTSLanguageIndex].Name);
                    }
                    RecogTheadSvc.Instance.SpeechClipContent();
                }
            });
        }

        /// <summary>
        /// Restarts speech after a speed change, on the dispatcher thread. It acts only while the
        /// service reports that it can speak, so a paused or idle player is left alone. Only the
        /// start point and the part flag are updated in that case.
        /// </summary>
        private void SpeekTimer_Tick(object sender, EventArgs e)
        {
            SpeekTimer.Stop();
            TmpStartIndex = CurIndex;
            IsSelectedPart = true;
            if (RecogTheadSvc.Instance.GetIsCanSpeek())
            {
                RecogTheadSvc.Instance.Stop();
                RecogTheadSvc.Instance.SpeechClipContent();
            }
        }

        /// <summary>
        /// Handles a volume change exactly as the speed handler handles a speed change: it stops,
        /// then speaks the clipped content again from the recorded index, but only while speaking
        /// is possible.
        /// </summary>
        private void VolumeTimer_Tick(object sender, EventArgs e)
        {
            VolumeTimer.Stop();
            TmpStartIndex = CurIndex;
            IsSelectedPart = true;
            if (RecogTheadSvc.Instance.GetIsCanSpeek())
            {
                RecogTheadSvc.Instance.Stop();
                RecogTheadSvc.Instance.SpeechClipContent();
            }
        }

        // Called when [initialize command].
        protected override void InitializedCommand()
        {
            // Most commands pass their EventCommandParameter, or the raw object, straight to a
            // static service method. Save and Cancel take a BookEditWindowViewModel and Apply
            // takes the Window. DeletePoint, PageUp and PageDown pair a service execute method
            // with a CanExecute method defined in this class, and Apply uses the service's own
            // CanExecute.
            ZoomOutCommand = new DelegateCommand<EventCommandParameter>(BookEditWindowService.ZoomOut);
            ZoomInCommand = new DelegateCommand<EventCommandParameter>(BookEditWindowService.ZoomIn);
            OriginalCommand = new DelegateCommand<EventCommandParameter>(BookEditWindowService.Original);
            FileListSelectionChangedCommand = new DelegateCommand<EventCommandParameter>(FileListSelectionChanged);
            FileListMouseDownCommand = new DelegateCommand<EventCommandParameter>(BookEditWindowService.FileListMouseDown);
            ThumbnailLabelMouseDownCommand = new DelegateCommand<EventCommandParameter>(BookEditWindowService.ThumbnailLabelMouseDown);
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(BookEditWindowService.WinCloseExcute);
            SaveCommand = new DelegateCommand<BookEditWindowViewModel>(BookEditWindowService.Saved);
            CancelCommand = new DelegateCommand<BookEditWindowViewModel>(BookEditWindowService.CancelExecuteMethod);
            DeletePointCommand = new DelegateCommand<Grid>(BookEditWindowService.DeletePointExecuteMethod, DeletePointCanExecuteMethod);
            // The save alert's buttons are wired to this instance. Saving calls SaveExecuteMethod
            // with false, and cancelling goes through the same CancelExecuteMethod as
            // CancelCommand.
            SaveAlert.OnSave += () => { BookEditWindowService.SaveExecuteMethod(this, false); };
            SaveAlert.OnCancel += () => { BookEditWindowService.CancelExecuteMethod(this); };
            RedetectPointCommand = new DelegateCommand<EventCommandParameter>(BookEditWindowService.RedetectPointExecuteMethod);
            DirectEdgeCommand = new DelegateCommand<EventCommandParameter>(BookEditWindowService.DirectEdgeExecuteMethod);
            NoDirectCommand = new DelegateCommand<EventCommandParameter>(BookEditWindowService.NoDirectExecuteMethod);
            ApplyCommand = new DelegateCommand<Window>(BookEditWindowService.ApplyMethod, BookEditWindowService.ApplyCanExecuteMethod);
            PageUpCommand = new DelegateCommand<object>(BookEditWindowService.PageUpExecuteMethod, PageUpCanExecuteMethod);
            PageDownCommand = new DelegateCommand<object>(BookEditWindowService.PageDownExecuteMethod, PageDownCanExecuteMethod);
            ExitCommand = new DelegateCommand<EventCommandParameter>(BookEditWindowService.ExitExecuteMethod);
            TTSLangugeSelectionChanged = new DelegateCommand<EventCommandParameter>(BookEditWindowService.TTSLangugeSelectionChanged);
            SpeekValueChanged = new DelegateCommand<EventCommandParameter>(BookEditWindowService.SpeekValueChanged);
            VolumeChanged = new DelegateCommand<EventCommandParameter>(BookEditWindowService.VolumeChanged);
            DeCommand = new DelegateCommand<object>(BookEditWindowService.DeCommand);
            AddCommand = new DelegateCommand<object>(BookEditWindowService.AddCommand);
            PlayBtnClickedCommand = new DelegateCommand<object>(BookEditWindowService.PlayBtnClicked);
            DeVolumeCommand = new DelegateCommand<object>(BookEditWindowService.DeVolumeCommand);
            AddVolumeCommand = new DelegateCommand<object>(BookEditWindowService.AddVolumeCommand);
            DeFontSizeCommand = new DelegateCommand<object>(BookEditWindowService.DeFontSizeCommand);
            AddFontSizeCommand = new DelegateCommand<object>(BookEditWindowService.AddFontSizeCommand);
            RestoreCommand = new DelegateCommand<object>(BookEditWindowService.Restore);
            LeftRotateCommand = new DelegateCommand<object>(BookEditWindowService.LeftRotate);
            RightRotateCommand = new DelegateCommand<object>(BookEditWindowService.RightRotate);

            // The handler is attached to the shared EventAggregator instance. That event keeps a
            // reference to this view model for as long as the handler remains attached.
            EventAggregator<BookEditPoinChangeEventArgs>.Instance.Event += ChangePointEvent;
        }

        #endregion

        /// <summary>
        /// Ignores the sender and the event arguments and lets the service recompute point state
        /// from this view model alone.
        /// </summary>
        public void ChangePointEvent(object sender, BookEditPoinChangeEventArgs eventArg)
        {
            BookEditWindowService.ChangePointEvent(this);
        }

        /// <summary>
        /// Unwraps the event parameter as a BookEditWindow. A parameter of any other type reaches
        /// the service as null.
        /// </summary>
        private void FileListSelectionChanged(EventCommandParameter parameter)
        {
            BookEditWindowService.FileListSelectionChanged(parameter.Parameter as BookEditWindow);
        }

        /// <summary>
        /// Delete is allowed when either of the grid's first two children, each treated as a
        /// PolylineEditViewer, reports a deletable point. The grid is expected to hold two such
        /// viewers at indexes 0 and 1. A non-Grid argument disables the command.
        /// </summary>
        private bool DeletePointCanExecuteMethod(object args)
        {
            if (args is Grid)
            {
                Grid grid = args as Grid;
                PolylineEditViewer viewer1 = grid.Children[0] as PolylineEditViewer;
                PolylineEditViewer viewer2 = grid.Children[1] as PolylineEditViewer;
                return viewer1.CanDeletePointMethod() || viewer2.CanDeletePointMethod();
            }
            return false;
        }

        /// <summary>
        /// Previous is allowed only when a page exists before CurrentPage and that page has both a
        /// file path and a display path and is not processing. For example, with five pages and the
        /// current one at index 0, the index becomes -1, so the result is false. A CurrentPage not
        /// found in the collection gives -2, which is also false.
        /// </summary>
        private bool PageUpCanExecuteMethod(object args)
        {
            int index = this.PageCollection.IndexOf(this.CurrentPage) - 1;
            if (index < 0)
            {
                return false;
            }
            else
            {
                BasePageModel page = this.PageCollection[index];
                return !String.IsNullOrEmpty(page.FileInfo.Path) && !String.IsNullOrEmpty(page.DisplayPath) && !page.IsProcessing;
            }
        }

        /// <summary>
        /// Next is allowed when a following page exists and is ready in the same way as for PageUp.
        /// For example, with five pages and the current one at index 4, the index becomes 5, which
        /// is not below the count, so the result is false. If CurrentPage is missing from the list,
        /// IndexOf returns -1, so the check looks at page 0.
        /// </summary>
        private bool PageDownCanExecuteMethod(object args)
        {
            int index = this.PageCollection.IndexOf(CurrentPage) + 1;
            if (index >= PageCollection.Count)
            {
                return false;
            }
            else
            {
                BasePageModel page = this.PageCollection[index];
                return !String.IsNullOrEmpty(page.FileInfo.Path) && !String.IsNullOrEmpty(page.DisplayPath) && !page.IsProcessing;
            }
        }
        /// <summary>
        /// Fills every label from the current language package. Some keys are checked with
        /// ContainsKey first, so a missing entry leaves the earlier text in place. Every key read
        /// directly through the indexer, starting with the first four, must exist in the package,
        /// or a KeyNotFoundException stops the method partway through.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            Dictionary<string, string> dic = LanguageHelper.CurrentPackage;
            this.CutName = dic["Key_Cropping"];

            this.ImageSettingName = dic["Key_ImageSettings"];
            this.EditText = dic["Key_EditText"];
            this.ApplyText = dic["Key_ApplyText"];

            // Title is inherited from BaseViewModel. Like the other guarded texts below, it
            // changes only when the package supplies the key.
            if (dic.ContainsKey("BETITLEKEY"))
            {
                this.Title = dic["BETITLEKEY"];
            }

            if (dic.ContainsKey("BETRACKPOINTOPERATION"))
            {
                this.PointText = dic["BETRACKPOINTOPERATION"];
            }

            if (dic.ContainsKey("BEINSERTPOINTKEY"))
            {
                this.InsertText = dic["BEINSERTPOINTKEY"];
            }

            if (dic.ContainsKey("BEREMOVEPOINTKEY"))
            {
                this.DeleteText = dic["BEREMOVEPOINTKEY"];
            }

            if (dic.ContainsKey("BEUNDOKEY"))
            {
                this.UndoText = dic["BEUNDOKEY"];
            }

            if (dic.ContainsKey("BEREDOKEY"))
            {
                this.RedoText = dic["BEREDOKEY"];
            }

            if (dic.ContainsKey("BEORIGINALPICKEY"))
            {
                this.SourceText = dic["BEORIGINALPICKEY"];
            }

            if (dic.ContainsKey("Key_CompareWindows_Previous"))
            {
                this.PageUpText = dic["Key_CompareWindows_Previous"];
            }

            if (dic.ContainsKey("Key_CompareWindows_Next"))
            {
                this.PageDownText = dic["Key_CompareWindows_Next"];
            }
            if (dic.ContainsKey("Key_Cropping_Book"))
            {
                this.RedetectPointText = dic["Key_Cropping_Book"];
            }
            if (dic.ContainsKey("Key_Cropping_Magezine"))
            {
                this.DirectEdgeText = dic["Key_Cropping_Magezine"];
            }

            if (dic.ContainsKey("BECORRECTIONKEY"))
            {
                this.AdjustPointText = dic["BECORRECTIONKEY"];
            }

            if (dic.ContainsKey("BENOKKEY"))
            {
                this.SaveText = dic["BENOKKEY"];
            }

            if (dic.ContainsKey("Key_Common_Cancel"))
            {
                this.CancelText = dic["Key_Common_Cancel"];
            }

            if (dic.ContainsKey("CLOSEKEY"))
            {
                this.ExitText = dic["CLOSEKEY"];
            }

            if (dic.ContainsKey("BOOKSAVEOPERATIONKEY"))
            {
                SaveAlert.ContentText = dic["BOOKSAVEOPERATIONKEY"];
            }

            // From here on, most keys are read without a ContainsKey check. That includes the
            // zoom, loading, rotate, tip and abort texts, so the package must contain all of them.
            SaveAlert.WarnningText = dic["CLEARWARINGKEY"];
            ZoomInText = dic["ZOOMINKEY"];
            ZoomOutText = dic["ZOOMOUTKEY"];
            OriginalText = dic["ORIGINALKEY"];
            OptimalText = dic["OPTIMALKEY"];
            // These copies have to come after the guarded CancelText and SaveText assignments so
            // the alert receives the texts just loaded. If either key was absent, the alert gets
            // the previous value, which is null on the first call.
            SaveAlert.CancelText = CancelText;
            SaveAlert.SaveText = SaveText;
            // These two texts are read from LanguageHelper.CurrentPackage again rather than from
            // dic, again without a ContainsKey guard.
            RemoveFingerText = LanguageHelper.CurrentPackage["FINGERCOVERKEY"];
            EdgeRestoreText = LanguageHelper.CurrentPackage["Key_Check_EdgeFixing"];

            if (dic.ContainsKey("NODETECTIONKEY"))
            {
                NoDirectText = dic["NODETECTIONKEY"];
            }
            LoadingText = dic["LOADINGTOOLTIP"];
            RecogingText = dic["RECONGINGTEXT"];
            LeftRotateText = dic["LEFTROTATEKEY"];
            RightRotateText = dic["RIGHTROTATEKEY"];
            // The tip keys come from GenericKey constants instead of string literals. The results
            // are stored in plain properties that raise no notification.
            TipContent = dic[GenericKey.Key_IRIS_TTS_DocTips];
            TipShowAgain = dic[GenericKey.Key_IRIS_TTS_DocShowAgain];

            // The abort dialog uses the same warning text as the save alert, but takes its buttons
            // from the common yes and no keys rather than from the save and cancel texts.
            AbortChangedVm.WarnningText = dic["CLEARWARINGKEY"];
            AbortChangedVm.SaveText = dic["Key_Common_Yes"];
            AbortChangedVm.CancelText = dic["Key_Common_No"];
            AbortChangedVm.ContentText = dic["ABORTCHANGEDTEXTKEY"];
        }
    }
}
