/*
 * Holds the settings of the watermark dialog: content text, enabled flag, colour, opacity,
 * position, font choices and all localized labels. InitializedAttribute builds the four choice
 * lists: the fonts installed on the machine, a fixed ladder of sizes, two opacity modes, and four
 * position tiles whose images come from application resources. Each list has a matching Current
 * property that starts at its first entry. Window and button commands forward to
 * WatermarkSettingsViewModelService handlers. RegisterLanguageHandle fills the labels and
 * re-translates the list items that carry a language key, so it needs the lists to exist first.
 */
using System.Collections.ObjectModel;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using SoltaRix.Models.OptionItem;
using SoltaRix.ViewModels.Services.SubWindows;
using LanleVel.MVVM.Framework;
using SoltaRix.Models.ExecuteModel;

namespace SoltaRix.ViewModels.SubWindows {
    public class WatermarkSettingsViewModel:BaseViewModel {
        #region 字段
        private WatermarkParameterModel watermarkParameter;
        private Color? color;
        private int opacityValue;
        private string watermarkContent;
        private bool isEnable;
        private int location = 4;
        private string contentText;
        private string fontText;
        private string fontSizeText;
        private string colorText;
        private string locationText;
        private string rotateText;
        private string opacityText;
        private string timeStampText;
        private string dateStampText;
        private string noMarkText;
        /// <summary>
        /// autoInsert backs the AddMarkText property despite its different name, so both names need
        /// changing together when renaming.
        /// </summary>
        private string autoInsert;
        private string applyText;
        private string confirmText;
        private string cancelText;

        private FontOptionModel fontOptionCurrent;
        private ObservableCollection<FontOptionModel> fontOption;
        private FontSizeOptionModel fontSizeOptionCurrent;
        private ObservableCollection<FontSizeOptionModel> fontSizeOption;
        /// <summary>
        /// The opacity choices reuse FontSizeOptionModel, and their FontSize value carries an
        /// opacity mode code, 0 or 1, rather than a size.
        /// </summary>
        private FontSizeOptionModel fontOpacityCurrent; 
        private ObservableCollection<FontSizeOptionModel> fontOpacityOption;
        private ObservableCollection<WatermarkLocationModel> locationCollection;
        #endregion

        #region 属性
        /// <summary>
        /// Unlike every other property here, this setter raises no PropertyChanged, so replacing
        /// the model does not refresh bindings that read it.
        /// </summary>
        public WatermarkParameterModel WatermarkParameter {
            get { return watermarkParameter; }
            set { watermarkParameter = value; }
        }

        public Color? Color {
            get { return color; }
            set {
                color = value;
                RaisePropertyChanged("Color");
            }
        }

        public int OpacityValue {
            get { return opacityValue; }
            set {
                opacityValue = value;
                RaisePropertyChanged("OpacityValue");
            }
        }

        public string WatermarkContent {
            get { return watermarkContent; }
            set {
                watermarkContent = value;
                RaisePropertyChanged("WatermarkContent");
            }
        }

        public bool IsEnable {
            get { return isEnable; }
            set {
                isEnable = value;
                RaisePropertyChanged("IsEnable");
            }
        }

        public int Location {
            get { return location; }
            set {
                location = value;
                RaisePropertyChanged("Location");
            }
        }

        #region 文本
        /// <summary>
        /// Dialog labels, all filled by RegisterLanguageHandle from the current language package.
        /// </summary>
        public string ContentText {
            get { return contentText; }
            set { contentText = value; RaisePropertyChanged("ContentText"); }
        }

        public string FontText {
            get { return fontText; }
            set { fontText = value; RaisePropertyChanged("FontText"); }
        }

        public string FontSizeText {
            get { return fontSizeText; }
            set { fontSizeText = value; RaisePropertyChanged("FontSizeText"); }
        }

        public string ColorText {
            get { return colorText; }
            set { colorText = value; RaisePropertyChanged("ColorText"); }
        }

        public string LocationText {
            get { return locationText; }
            set { locationText = value; RaisePropertyChanged("LocationText"); }
        }

        public string RotateText {
            get { return rotateText; }
            set { rotateText = value; RaisePropertyChanged("RotateText"); }
        }

        public string OpacityText {
            get { return opacityText; }
            set { opacityText = value; RaisePropertyChanged("OpacityText"); }
        }

        public string TimeStampText {
            get { return timeStampText; }
            set { timeStampText = value; RaisePropertyChanged("TimeStampText"); }
        }

        public string DateStampText {
            get { return dateStampText; }
            set { dateStampText = value; RaisePropertyChanged("DateStampText"); }
        }

        public string NoMarkText {
            get { return noMarkText; }
            set { noMarkText = value; RaisePropertyChanged("NoMarkText"); }
        }

        public string AddMarkText {
            get { return autoInsert; }
            set { autoInsert = value; RaisePropertyChanged("AddMarkText"); }
        }

        public string ApplyText {
            get { return applyText; }
            set { applyText = value; RaisePropertyChanged("ApplyText"); }
        }

        public string ConfirmText {
            get { return confirmText; }
            set { confirmText = value; RaisePropertyChanged("ConfirmText"); }
        }

        public string CancelText {
            get { return cancelText; }
            set { cancelText = value; RaisePropertyChanged("CancelText"); }
        }
        #endregion

        #region 命令
        /// <summary>
        /// Commands bound from the view; each stays null until InitializedCommand assigns it.
        /// </summary>
        public ICommand WinLoadedCommand { get; set; }
        public ICommand WinCloseCommand { get; set; }
        public ICommand MouseLeftButtonDownCommand { get; set; }
        public ICommand UniformGridLoadedCommand { get; set; }
        public ICommand SwitchLocationCommand { get; set; }
        public ICommand ApplyCommand { get; set; }
        public ICommand ConfirmCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand ColorClickCommand { get; set; }
        #endregion

        #region 下拉框
        /// <summary>
        /// Each list has a Current property holding the selected item; the Initialized option
        /// methods set it to the list's first entry, or null when the list is empty.
        /// </summary>
        public FontOptionModel FontOptionCurrent {
            get { return fontOptionCurrent; }
            set {
                fontOptionCurrent = value;
                RaisePropertyChanged("FontOptionCurrent");
            }
        }
        public ObservableCollection<FontOptionModel> FontOption {
            get {
                return fontOption;
            }
            set {
                fontOption = value;
                RaisePropertyChanged("FontOption");
            }
        }

        public FontSizeOptionModel FontSizeOptionCurrent {
            get { return fontSizeOptionCurrent; }
            set {
                fontSizeOptionCurrent = value;
                RaisePropertyChanged("FontSizeOptionCurrent");
            }
        }
        public ObservableCollection<FontSizeOptionModel> FontSizeOption {
            get {
                return fontSizeOption;
            }
            set {
                fontSizeOption = value;
                RaisePropertyChanged("FontSizeOption");
            }
        }

        public FontSizeOptionModel FontOpacityCurrent {
            get { return fontOpacityCurrent; }
            set {
                fontOpacityCurrent = value;
                RaisePropertyChanged("FontOpacityCurrent");
            }
        }
        public ObservableCollection<FontSizeOptionModel> FontOpacityOption {
            get {
                return fontOpacityOption;
            }
            set {
                fontOpacityOption = value;
                RaisePropertyChanged("FontOpacityOption");
            }
        }

        public ObservableCollection<WatermarkLocationModel> LocationCollection {
            get { return locationCollection; }
            set {
                locationCollection = value;
                RaisePropertyChanged("LocationCollection");
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// 加载字体的下拉列表
        /// </summary>
        private void InitializedFontOption() {
            // A new collection is assigned first, raising FontOption once, and items are then
            // added to it so the collection's own change events update the view.
            FontOption = new ObservableCollection<FontOptionModel>();
            // InstalledFontCollection from System.Drawing enumerates the font families installed
            // on the machine. Each family Name serves as display text, key and family, so these
            // entries are never looked up in the language package.
            var fonts = new InstalledFontCollection();
            foreach (var ff in fonts.Families) {
                FontOption.Add(new FontOptionModel() { DisplayName = ff.Name, DisplayKey = ff.Name, FontFamily = ff.Name });
            }
            // With no installed fonts this leaves FontOptionCurrent null.
            FontOptionCurrent = FontOption.FirstOrDefault();
        }

        /// <summary>
        /// 加载字体大小的下拉列表
        /// </summary>
        private void InitializedFontSizeOption() {
            FontSizeOption = new ObservableCollection<FontSizeOptionModel>();
            // Starting value for the loop below, which adds 4 before each entry.
            int fontSize = 8;
            // When the software model flag equals 1, an Auto entry with FontSize 0 goes first, so
            // it becomes the default selection, and its DisplayKey lets RegisterLanguageHandle
            // translate it again later.
            if(App.SoftwareModel.WaterMarkFontSizeIsHaveAutosize==1)
                FontSizeOption.Add(new FontSizeOptionModel() { DisplayName = LanguageHelper.CurrentPackage["Key_Timing_Auto"], DisplayKey = "Key_Timing_Auto", FontSize = 0 });
            // Eight steps of 4 from 8 give 12, 16, 20, 24, 28, 32, 36 and 40.
            for (int i = 0; i < 8; i++)
            {
                fontSize = fontSize + 4;
                FontSizeOption.Add(new FontSizeOptionModel() { DisplayName = fontSize.ToString(), DisplayKey = fontSize.ToString(), FontSize = fontSize });
            }

            // 54 is appended after 40, giving 9 entries, or 10 with Auto.
            FontSizeOption.Add(new FontSizeOptionModel() { DisplayName = "54", DisplayKey = "54", FontSize = 54 });
            // The default is Auto when that entry was added, otherwise 12.
            FontSizeOptionCurrent = FontSizeOption.FirstOrDefault();
        }

        /// <summary>
        /// 加载水印透明度下拉列表
        /// </summary>
        private void InitializedFontOpacityOption() {
            FontOpacityOption = new ObservableCollection<FontSizeOptionModel>();
            // Half opacity is code 0 and listed first, so it is the default, while no opacity is
            // code 1; both keep their DisplayKey so their text can be translated again.
            FontOpacityOption.Add(new FontSizeOptionModel() { DisplayName = LanguageHelper.CurrentPackage["Key_WaterMark_HalfOpacity"], DisplayKey = "Key_WaterMark_HalfOpacity", FontSize = 0 });
            FontOpacityOption.Add(new FontSizeOptionModel() { DisplayName = LanguageHelper.CurrentPackage["Key_WaterMark_NoOpacity"], DisplayKey = "Key_WaterMark_NoOpacity", FontSize = 1 });
            FontOpacityCurrent = FontOpacityOption.FirstOrDefault();
        }

        /// <summary>
        /// 初始化水印位置选择列表
        /// </summary>
        private void InitializedLocationOption() {
            // Builds four position tiles with SelectedIndex 0 to 3, each taking its normal, hover,
            // checked and disabled images from application resources by name, with hover and
            // checked sharing the Selected image. FindResource throws when a key is missing, and
            // the cast fails if a resource is not an ImageSource.
            LocationCollection=new ObservableCollection<WatermarkLocationModel>();
            LocationCollection.Add(new WatermarkLocationModel() { SelectedIndex = 0, WaterMarkNormalSource = (ImageSource)System.Windows.Application.Current.FindResource($"LeftTop_Normal"), WaterMarkHoverSource = (ImageSource)System.Windows.Application.Current.FindResource($"LeftTop_Selected"), WaterMarkCheckedSource = (ImageSource)System.Windows.Application.Current.FindResource($"LeftTop_Selected"), WaterMarDisabledkSource=(ImageSource)System.Windows.Application.Current.FindResource($"LeftTop_Disable") });
            LocationCollection.Add(new WatermarkLocationModel() { SelectedIndex = 1, WaterMarkNormalSource = (ImageSource)System.Windows.Application.Current.FindResource($"Center_Normal"), WaterMarkHoverSource = (ImageSource)System.Windows.Application.Current.FindResource($"Center_Selected"), WaterMarkCheckedSource = (ImageSource)System.Windows.Application.Current.FindResource($"Center_Selected"), WaterMarDisabledkSource = (ImageSource)System.Windows.Application.Current.FindResource($"Center_Disable") });
            LocationCollection.Add(new WatermarkLocationModel() { SelectedIndex = 2, WaterMarkNormalSource = (ImageSource)System.Windows.Application.Current.FindResource($"Oblique_Normal"), WaterMarkHoverSource = (ImageSource)System.Windows.Application.Current.FindResource($"Oblique_Selected"), WaterMarkCheckedSource = (ImageSource)System.Windows.Application.Current.FindResource($"Oblique_Selected"), WaterMarDisabledkSource = (ImageSource)System.Windows.Application.Current.FindResource($"Oblique_Disable") });
            LocationCollection.Add(new WatermarkLocationModel() { SelectedIndex = 3, WaterMarkNormalSource = (ImageSource)System.Windows.Application.Current.FindResource($"RightDown_Normal"), WaterMarkHoverSource = (ImageSource)System.Windows.Application.Current.FindResource($"RightDown_Selected"), WaterMarkCheckedSource = (ImageSource)System.Windows.Application.Current.FindResource($"RightDown_Selected"), WaterMarDisabledkSource = (ImageSource)System.Windows.Application.Current.FindResource($"RightDown_Disable") });
        }
        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute() {
            // RegisterLanguageHandle enumerates FontSizeOption and FontOpacityOption, so these
            // lists must be built before it runs.
            InitializedFontOption();
            InitializedFontSizeOption();
            InitializedFontOpacityOption();
            InitializedLocationOption();
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand() {
            // Each command wraps a WatermarkSettingsViewModelService handler that takes an
            // EventCommandParameter.
            WinLoadedCommand = new DelegateCommand<EventCommandParameter>(WatermarkSettingsViewModelService.WinLoaded);
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(WatermarkSettingsViewModelService.WinClosing);
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(WatermarkSettingsViewModelService.MouseLeftButtonDown);
            ApplyCommand = new DelegateCommand<EventCommandParameter>(WatermarkSettingsViewModelService.Apply);
            ConfirmCommand = new DelegateCommand<EventCommandParameter>(WatermarkSettingsViewModelService.Confirm);
            CancelCommand = new DelegateCommand<EventCommandParameter>(WatermarkSettingsViewModelService.Cancel);
            ColorClickCommand = new DelegateCommand<EventCommandParameter>(WatermarkSettingsViewModelService.ColorClick);
        }

        /// <summary>
        /// 处理语言
        /// </summary>
        protected override void RegisterLanguageHandle() {
            var dicPackage = LanguageHelper.CurrentModel.Package;
            // Labels are read by fixed keys from the current language package.
            Title = dicPackage["Key_WaterMark_Title"];
            ContentText = dicPackage["CONTENTKEY"];
            DateStampText = dicPackage["DATESTAMPKEY"];
            TimeStampText = dicPackage["TIMESTAMPKEY"];
            FontText = dicPackage["Key_WaterMark_FontFamily"];
            FontSizeText = dicPackage["Key_WaterMark_FontSize"];
            ColorText = dicPackage["COLORKEY"];
            LocationText = dicPackage["Key_WaterMark_Location"];
            RotateText = dicPackage["ROTATEKEY"];
            OpacityText = dicPackage["Key_WaterMark_Opacity"];
            AddMarkText = dicPackage["Key_WaterMark_AddMark"];
            NoMarkText = dicPackage["Key_WaterMark_NoMark"];
            ApplyText = dicPackage["BENAPPLYKEY"];
            ConfirmText = dicPackage["Key_WaterMark_Ok"];
            CancelText = dicPackage["Key_Common_Cancel"];

            // Re-translates list items created earlier: the Auto size entry, found by its
            // DisplayKey and skipped when it was not added, and each opacity entry with a
            // non-empty key. Numeric sizes and font names keep their text.
            var temp = FontSizeOption.FirstOrDefault(x => x.DisplayKey == "Key_Timing_Auto");
            if (temp != null)
                temp.DisplayName = LanguageHelper.CurrentPackage[temp.DisplayKey];
            foreach (var fsom in FontOpacityOption) {
                if (!string.IsNullOrEmpty(fsom.DisplayKey)) {
                    fsom.DisplayName = LanguageHelper.CurrentPackage[fsom.DisplayKey];
                }
            }
        }
    }
}
