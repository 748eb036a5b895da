/*
 * Backs a watermark settings dialog for OCR output. It builds the dropdown and button collections
 * (installed fonts, font sizes, two opacity choices, four position buttons) and fills a separate
 * Watermark model from last-saved settings. It also exposes translated label strings and points
 * the dialog's commands at static handlers in OCRWatermarkSettingsViewModelService. It does this
 * through three BaseViewModel hook overrides. RegisterLanguageHandle reads FontSizeOption and
 * FontOpacityOption, so InitializedAttribute must run before it, or the lookup and loop there fail
 * on null collections.
 */
namespace SoltaRix.OCR.ViewModels
{
    using SoltaRix.Helpers;
    using SoltaRix.OCR.Models.SubWindow;
    using SoltaRix.OCR.ViewModels.Services;
    using LanleVel.MVVM.Framework;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing.Text;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// Holds dialog state as change-notifying properties so bindings refresh. Most setters raise
    /// the event even when the value is unchanged.
    /// </summary>
    public class OCRWaterMarkSettingViewModel : BaseViewModel
    {
        /// <summary>
        /// Receives the persisted settings in InitWatermark. Nothing in this class copies its
        /// values into Color, OpacityValue, WatermarkContent, IsEnable or Location, or back again.
        /// </summary>
        private OCRWatermarkParameterModel watermark = new OCRWatermarkParameterModel();
        /// <summary>
        /// Nullable so the dialog can show that no color is chosen; the matching Watermark.Color is
        /// set to null when no color string was saved.
        /// </summary>
        private Color? color;
       
        private int opacityValue;
      
        private string watermarkContent;
        private bool isEnable;

        /// <summary>
        /// Unlike the other properties, the setter raises no change notification, so replacing the
        /// whole object does not refresh bindings that go through Watermark.
        /// </summary>
        public OCRWatermarkParameterModel Watermark
        {
            get { return watermark; }
            set { watermark = value; }
        }

        public Color? Color
        {
            get
            {
                return this.color;
            }
            set
            {
                this.color = value;
                base.RaisePropertyChanged("Color");
            }
        }

        public int OpacityValue
        {
            get
            {
                return this.opacityValue;
            }
            set
            {
                this.opacityValue = value;
                base.RaisePropertyChanged("OpacityValue");
            }
        }

        public string WatermarkContent
        {
            get
            {
                return this.watermarkContent;
            }
            set
            {
                this.watermarkContent = value;
                base.RaisePropertyChanged("WatermarkContent");
            }
        }

        /// <summary>
        /// Starts at 4, while the position buttons built in InitializedLocationOption carry
        /// SelectedIndex 0 to 3, so the initial value equals none of them.
        /// </summary>
        private int location = 4; 

        public bool IsEnable
        {
            get
            {
                return isEnable;
            }
            set
            {
                this.isEnable = value;
                base.RaisePropertyChanged("IsEnable");
            }
        }

        public int Location
        {
            get { return location; }
            set
            {
                this.location = value;
                base.RaisePropertyChanged("Location");
            }
        }
        #region  多语言
        /// <summary>
        /// Translated label strings, filled by RegisterLanguageHandle from the current language
        /// package each time that hook runs.
        /// </summary>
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
        /// Backs the AddMarkText property; the field and property names differ, and the setter
        /// raises "AddMarkText".
        /// </summary>
        private string autoInsert;
        private string applyText;
        private string confirmText;
        private string cancelText;

        public string ContentText
        {
            get
            {
                return this.contentText;
            }
            set
            {
                this.contentText = value;
                base.RaisePropertyChanged("ContentText");
            }
        }

        public string FontText
        {
            get
            {
                return this.fontText;
            }
            set
            {
                this.fontText = value;
                base.RaisePropertyChanged("FontText");
            }
        }

        public string FontSizeText
        {
            get
            {
                return this.fontSizeText;
            }
            set
            {
                this.fontSizeText = value;
                base.RaisePropertyChanged("FontSizeText");
            }
        }

        public string ColorText
        {
            get
            {
                return this.colorText;
            }
            set
            {
                this.colorText = value;
                base.RaisePropertyChanged("ColorText");
            }
        }

        public string LocationText
        {
            get
            {
                return this.locationText;
            }
            set
            {
                this.locationText = value;
                base.RaisePropertyChanged("LocationText");
            }
        }

        public string RotateText
        {
            get
            {
                return this.rotateText;
            }
            set
            {
                this.rotateText = value;
                base.RaisePropertyChanged("RotateText");
            }
        }

        public string OpacityText
        {
            get
            {
                return this.opacityText;
            }
            set
            {
                this.opacityText = value;
                base.RaisePropertyChanged("OpacityText");
            }
        }

        public string TimeStampText
        {
            get
            {
                return this.timeStampText;
            }
            set
            {
                this.timeStampText = value;
                base.RaisePropertyChanged("TimeStampText");
            }
        }

        public string DateStampText
        {
            get
            {
                return this.dateStampText;
            }
            set
            {
                this.dateStampText = value;
                base.RaisePropertyChanged("DateStampText");
            }
        }

        public string NoMarkText
        {
            get
            {
                return this.noMarkText;
            }
            set
            {
                this.noMarkText = value;
                base.RaisePropertyChanged("NoMarkText");
            }
        }

        /// <summary>
        /// Exposed under a different name from its backing field autoInsert; bindings must use
        /// AddMarkText.
        /// </summary>
        public string AddMarkText
        {
            get
            {
                return this.autoInsert;
            }
            set
            {
                this.autoInsert = value;
                base.RaisePropertyChanged("AddMarkText");
            }
        }

        public string ApplyText
        {
            get
            {
                return this.applyText;
            }
            set
            {
                this.applyText = value;
                base.RaisePropertyChanged("ApplyText");
            }
        }

        public string ConfirmText
        {
            get
            {
                return this.confirmText;
            }
            set
            {
                this.confirmText = value;
                base.RaisePropertyChanged("ConfirmText");
            }
        }

        public string CancelText
        {
            get
            {
                return this.cancelText;
            }
            set
            {
                this.cancelText = value;
                base.RaisePropertyChanged("CancelText");
            }
        }
        #endregion
        #region Command
        /// <summary>
        /// InitializedCommand assigns these from static handlers; each handler receives the event
        /// data as an EventCommandParameter.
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
        /// <summary>
        /// Selected font entry; InitializedFontOption sets it to the first installed family, or
        /// null when none are found.
        /// </summary>
        private OCRFontInfoOptionModel fontOptionCurrent;
        private ObservableCollection<OCRFontInfoOptionModel> fontOption;

        public OCRFontInfoOptionModel FontOptionCurrent
        {
            get
            {
                return this.fontOptionCurrent;
            }
            set
            {
                this.fontOptionCurrent = value;
                base.RaisePropertyChanged("FontOptionCurrent");
            }
        }

        public ObservableCollection<OCRFontInfoOptionModel> FontOption
        {
            get
            {
                return this.fontOption;
            }
            set
            {
                this.fontOption = value;
                base.RaisePropertyChanged("FontOption");
            }
        }

        /// <summary>
        /// 初始化字体下拉点
        /// </summary>
        private void InitializedFontOption()
        {
            // A new collection replaces any earlier one, so calling this again drops the earlier
            // entries and raises FontOption once.
            FontOption = new ObservableCollection<OCRFontInfoOptionModel>();
            var installedFontCollection = new InstalledFontCollection();
            // Each installed family name is used as the display text, the key and the font family
            // alike. The key is a literal font name, not a language key, so RegisterLanguageHandle
            // never re-translates these entries.
            foreach (var temp in installedFontCollection.Families)
            {
                FontOption.Add(new OCRFontInfoOptionModel
                {
                    DisplayName = temp.Name,
                    DisplayKey = temp.Name,
                    FontFamily = temp.Name
                });
            }

            // FirstOrDefault yields null rather than throwing when no families are installed.
            FontOptionCurrent = FontOption.FirstOrDefault();
        }

        private OCRFontSizeOptionModel fontSizeOptionCurrent;

        public OCRFontSizeOptionModel CurrentFontSizeOption
        {
            get
            {
                return this.fontSizeOptionCurrent;
            }
            set
            {
                this.fontSizeOptionCurrent = value;
                base.RaisePropertyChanged("CurrentFontSizeOption");
            }
        }

        private ObservableCollection<OCRFontSizeOptionModel> fontSizeOption;

        public ObservableCollection<OCRFontSizeOptionModel> FontSizeOption
        {
            get
            {
                return this.fontSizeOption;
            }
            set
            {
                this.fontSizeOption = value;
                base.RaisePropertyChanged("FontSizeOption");
            }
        }

        /// <summary>
        /// 初始化大小下拉点
        /// </summary>
        private void InitializedFontSizeOption()
        {
            FontSizeOption = new ObservableCollection<OCRFontSizeOptionModel>();
            // The Auto entry appears only when the software model flag equals exactly 1. Its
            // FontSize of 0 separates it from the numeric sizes below.
            if (App.SoftwareModel.WaterMarkFontSizeIsHaveAutosize == 1)
            {
                FontSizeOption.Add(new OCRFontSizeOptionModel
                {
                    DisplayName = LanguageHelper.CurrentPackage["Key_Timing_Auto"],
                    DisplayKey = "Key_Timing_Auto",
                    FontSize = 0
                });
            }

            // Four passes add 4 before each entry, giving 36, 40, 44 and 48; 32 itself is never
            // listed. With the flag set, the list is Auto, 36, 40, 44, 48, 54; without it, it
            // starts at 36.
            int fontSize = 32;
            for (int i = 0; i < 4; i++)
            {
                fontSize += 4;
                FontSizeOption.Add(new OCRFontSizeOptionModel
                {
                    DisplayName = fontSize.ToString(),
                    DisplayKey = fontSize.ToString(),
                    FontSize = fontSize
                });
            }

            // 54 is appended outside the loop, so the last step is 6 rather than 4.
            FontSizeOption.Add(new OCRFontSizeOptionModel
            {
                DisplayName = "54",
                DisplayKey = "54",
                FontSize = 54
            });

            // The default is Auto when that entry exists, otherwise 36.
            CurrentFontSizeOption = FontSizeOption.FirstOrDefault();
        }


        /// <summary>
        /// Reuses the font size option model for opacity; its FontSize field carries the opacity
        /// code instead of a size.
        /// </summary>
        private OCRFontSizeOptionModel fontOpacityCurrent;

        public OCRFontSizeOptionModel FontOpacityCurrent
        {
            get
            {
                return this.fontOpacityCurrent;
            }
            set
            {
                this.fontOpacityCurrent = value;
                base.RaisePropertyChanged("FontOpacityCurrent");
            }
        }

        private ObservableCollection<OCRFontSizeOptionModel> fontOpacityOption;
        public ObservableCollection<OCRFontSizeOptionModel> FontOpacityOption
        {
            get
            {
                return this.fontOpacityOption;
            }
            set
            {
                this.fontOpacityOption = value;
                base.RaisePropertyChanged("FontOpacityOption");
            }
        }

        private ObservableCollection<OCRWaterMarkLocationModel> locationCollection;

        public ObservableCollection<OCRWaterMarkLocationModel> LocationCollection
        {
            get
            {
                return this.locationCollection;
            }
            set
            {
                this.locationCollection = value;
                base.RaisePropertyChanged("LocationCollection");
            }
        }
        /// <summary>
        /// 透明度初始化
        /// </summary>
        private void InitializedFontOpacityOption()
        {
            // Two entries are built: the one keyed Key_WaterMark_HalfOpacity carries code 0 and
            // the one keyed Key_WaterMark_NoOpacity carries code 1. Both keep their language keys
            // so RegisterLanguageHandle can re-translate them.
            FontOpacityOption = new ObservableCollection<OCRFontSizeOptionModel>();
            FontOpacityOption.Add(new OCRFontSizeOptionModel
            {
                DisplayName = LanguageHelper.CurrentPackage["Key_WaterMark_HalfOpacity"],
                DisplayKey = "Key_WaterMark_HalfOpacity",
                FontSize = 0
            });

            FontOpacityOption.Add(new OCRFontSizeOptionModel
            {
                DisplayName = LanguageHelper.CurrentPackage["Key_WaterMark_NoOpacity"],
                DisplayKey = "Key_WaterMark_NoOpacity",
                FontSize = 1
            });

            // The default is the first entry, code 0.
            FontOpacityCurrent = FontOpacityOption.FirstOrDefault();
        }

        /// <summary>
        /// 按钮位置
        /// </summary>
        private void InitializedLocationOption()
        {
            // Builds four position buttons with SelectedIndex 0 to 3 in insertion order. Each
            // button takes four images from application resources; hover and checked share the
            // Selected image.
            LocationCollection = new ObservableCollection<OCRWaterMarkLocationModel>();

            // FindResource throws when a key is missing from the application resources, and
            // Application.Current must exist. Either failure stops initialization before the rest
            // of the list is built.
            LocationCollection.Add(new OCRWaterMarkLocationModel
            {
                SelectedIndex = 0,
                WaterMarkNormalSource = (ImageSource)Application.Current.FindResource("LeftTop_Normal"),
                WaterMarkHoverSource = (ImageSource)Application.Current.FindResource("LeftTop_Selected"),
                WaterMarkCheckedSource = (ImageSource)Application.Current.FindResource("LeftTop_Selected"),
                WaterMarDisabledkSource = (ImageSource)Application.Current.FindResource("LeftTop_Disable")
            });

            LocationCollection.Add(new OCRWaterMarkLocationModel
            {
                SelectedIndex = 1,
                WaterMarkNormalSource = (ImageSource)Application.Current.FindResource("Center_Normal"),
                WaterMarkHoverSource = (ImageSource)Application.Current.FindResource("Center_Selected"),
                WaterMarkCheckedSource = (ImageSource)Application.Current.FindResource("Center_Selected"),
                WaterMarDisabledkSource = (ImageSource)Application.Current.FindResource("Center_Disable")
            });

            LocationCollection.Add(new OCRWaterMarkLocationModel
            {
                SelectedIndex = 2,
                WaterMarkNormalSource = (ImageSource)Application.Current.FindResource("Oblique_Normal"),
                WaterMarkHoverSource = (ImageSource)Application.Current.FindResource("Oblique_Selected"),
                WaterMarkCheckedSource = (ImageSource)Application.Current.FindResource("Oblique_Selected"),
                WaterMarDisabledkSource = (ImageSource)Application.Current.FindResource("Oblique_Disable")
            });

            LocationCollection.Add(new OCRWaterMarkLocationModel
            {
                SelectedIndex = 3,
                WaterMarkNormalSource = (ImageSource)Application.Current.FindResource("RightDown_Normal"),
                WaterMarkHoverSource = (ImageSource)Application.Current.FindResource("RightDown_Selected"),
                WaterMarkCheckedSource = (ImageSource)Application.Current.FindResource("RightDown_Selected"),
                WaterMarDisabledkSource = (ImageSource)Application.Current.FindResource("RightDown_Disable")
            });

        }

        /// <summary>
        /// Loads the last-saved watermark values into Watermark only. The bound Color,
        /// OpacityValue, WatermarkContent, IsEnable and Location properties keep their own values,
        /// and the dropdown selections are not matched to the saved font, size or opacity.
        /// </summary>
        private void InitWatermark()
        {
            var color = LastSettingHelper.ReadValue<string>("OCR_WaterMark_Color");
            // An empty or missing saved color maps to null, which means no color chosen, instead
            // of being parsed.
            if (string.IsNullOrEmpty(color))
            {
                Watermark.Color = null;
            }
            else
            {
                // ColorConverter parses a named or hex color string; for example, "#FF0000"
                // becomes opaque red. A string it cannot parse throws and leaves the remaining
                // fields unread.
                Watermark.Color = (Color)ColorConverter.ConvertFromString(color);
            }
            Watermark.Content = LastSettingHelper.ReadValue<string>("OCR_WaterMark_Content");
            Watermark.FontFamily = LastSettingHelper.ReadValue<string>("OCR_WaterMark_FontFamily");
            // FontSize, Opacity and PositionCode are read as raw integers, so they use the same
            // codes as the option lists: 0 for Auto size, 0 or 1 for opacity.
            Watermark.FontSize = LastSettingHelper.ReadValue<int>("OCR_WaterMark_FontSize");
            Watermark.IsEnable = LastSettingHelper.ReadValue<bool>("OCR_WaterMark_IsEnabled");
            Watermark.Opacity = LastSettingHelper.ReadValue<int>("OCR_WaterMark_Opacity");
            Watermark.PositionCode = LastSettingHelper.ReadValue<int>("OCR_WaterMark_Position");
        }

        /// <summary>
        /// 属性初始化
        /// </summary>
        protected override void InitializedAttribute()
        {
            // The option collections are built before the saved values are read. All four must
            // exist before RegisterLanguageHandle runs, because it reads FontSizeOption and
            // FontOpacityOption directly.
            InitializedFontOption();
            InitializedFontSizeOption();
            InitializedFontOpacityOption();
            InitializedLocationOption();
            InitWatermark();
        }

        /// <summary>
        /// 命令初始化
        /// </summary>
        protected override void InitializedCommand()
        {
            // Each handler is static and receives its context through the EventCommandParameter,
            // so the service keeps no reference to this instance.
            this.WinLoadedCommand = new DelegateCommand<EventCommandParameter>(OCRWatermarkSettingsViewModelService.WinLoaded);
            this.WinCloseCommand = new DelegateCommand<EventCommandParameter>(OCRWatermarkSettingsViewModelService.WinClosing);
            this.MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(OCRWatermarkSettingsViewModelService.MouseLeftButtonDown);
            this.ApplyCommand = new DelegateCommand<EventCommandParameter>(OCRWatermarkSettingsViewModelService.Apply);
            this.ConfirmCommand = new DelegateCommand<EventCommandParameter>(OCRWatermarkSettingsViewModelService.Confirm);
            this.CancelCommand = new DelegateCommand<EventCommandParameter>(OCRWatermarkSettingsViewModelService.Cancel);
            this.ColorClickCommand = new DelegateCommand<EventCommandParameter>(OCRWatermarkSettingsViewModelService.ColorClick);
        }

        /// <summary>
        /// 注册多语言处理
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Labels come from LanguageHelper.CurrentModel.Package, while option names below use
            // LanguageHelper.CurrentPackage. Both are indexed directly, so a key missing from
            // either throws KeyNotFoundException.
            Dictionary<string, string> packageDic = LanguageHelper.CurrentModel.Package;
            // Title belongs to the base view model; setting it here lets the window caption follow
            // a language switch.
            this.Title = packageDic["Key_WaterMark_Title"];
            this.ContentText = packageDic["CONTENTKEY"];
            this.DateStampText = packageDic["DATESTAMPKEY"];
            this.TimeStampText = packageDic["TIMESTAMPKEY"];
            this.FontText = packageDic["Key_WaterMark_FontFamily"];
            this.FontSizeText = packageDic["Key_WaterMark_FontSize"];
            this.ColorText = packageDic["COLORKEY"];
            this.LocationText = packageDic["Key_WaterMark_Location"];
            this.RotateText = packageDic["ROTATEKEY"];
            this.OpacityText = packageDic["Key_WaterMark_Opacity"];
            this.AddMarkText = packageDic["Key_WaterMark_AddMark"];
            this.NoMarkText = packageDic["Key_WaterMark_NoMark"];

            this.ApplyText = packageDic["BENAPPLYKEY"];
            this.ConfirmText = packageDic["Key_WaterMark_Ok"];
            this.CancelText = packageDic["Key_Common_Cancel"];

            // Looks up the Auto size entry by its key instead of its position, since it is absent
            // when the autosize flag is not 1. The null check covers that case.
            OCRFontSizeOptionModel fontOption = FontSizeOption.FirstOrDefault(x => x.DisplayKey == "Key_Timing_Auto");
            if (fontOption != null)
            {
                fontOption.DisplayName = LanguageHelper.CurrentPackage[fontOption.DisplayKey];
            }

            // Every opacity entry is re-translated from its stored key. Entries with an empty key
            // are skipped, so they keep their current text instead of failing a lookup.
            foreach (var temp in FontOpacityOption)
            {
                if (!string.IsNullOrEmpty(temp.DisplayKey))
                {
                    temp.DisplayName = LanguageHelper.CurrentPackage[temp.DisplayKey];
                }
            }
        }
    }
}
