/*
 * Holds the state of a settings sub-window for WPF binding: localized label strings, visibility
 * switches, two compression option lists with their selections, email options and the settings
 * model. Each non-command property setter stores its value and raises a change notification under
 * the property's name, so bound views refresh; only JPGSettingVisibility skips the notification
 * when the value is unchanged. The behaviour lives in SettingsService: InitializedCommand points
 * every command at one of its methods, and InitializedAttribute hands this instance to four of its
 * setup calls in a fixed sequence. RegisterLanguageHandle fills the labels from the current
 * language package and relabels compression options through their DisplayKey, so both compression
 * collections must be assigned before it runs.
 */
using System;
using System.Collections.ObjectModel;
using LanleVel.MVVM.Framework;
using System.Windows.Input;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.Services.SubWindows;
using SoltaRix.Models.SubWindows;
using System.Windows;
using SoltaRix.Models.Navigation;
using SoltaRix.Helpers;

namespace SoltaRix.ViewModels.SubWindows
{
    /// <summary>
    /// The overridable hooks InitializedAttribute, InitializedCommand and RegisterLanguageHandle
    /// below hold all setup; the constructor does none of its own.
    /// </summary>
    public class SettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for SubCameraSetText, declared apart from the other label fields;
        /// RegisterLanguageHandle fills it from LanguageHelper.CurrentPackage.
        /// </summary>
        private string subCameraSetText;

        public SettingsViewModel()
        {
        }

        #region Command
        /// <summary>
        /// The commands are plain auto-properties that raise no change notification, so a binding
        /// that reads them before InitializedCommand assigns them, or after they are replaced, will
        /// not see the new command.
        /// </summary>
        public ICommand WinLoadedCommand { get; set; }
        public ICommand WinCloseCommand { get; set; }
        public ICommand ConfirmCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand MouseLeftButtonDownCommand { get; set; }
        public ICommand CustomKeyDownCommand { get; set; }
        public ICommand CustomKeyUpCommand { get; set; }
        public ICommand DeleteHotKeyCommand { get; set; }
        #endregion
        #region 多语言属性
        private string confirmText;
        public string SubCameraSetText
        {
            get { return subCameraSetText; }
            set
            {
                subCameraSetText = value;
                // The string passed to RaisePropertyChanged must match the property name exactly;
                // a misspelt name raises no error but leaves bound controls showing the old value,
                // and the same holds for every setter in this class.
                this.RaisePropertyChanged("SubCameraSetText");
            }
        }
        public string ConfirmText
        {
            get { return confirmText; }
            set
            {
                confirmText = value;
                this.RaisePropertyChanged("ConfirmText");
            }
        }

        private string cancelText;
        public string CancelText
        {
            get { return cancelText; }
            set
            {
                cancelText = value;
                this.RaisePropertyChanged("CancelText");
            }
        }

        private string tooltipText;
        public string TooltipText
        {
            get { return tooltipText; }
            set
            {
                tooltipText = value;
                this.RaisePropertyChanged("TooltipText");
            }
        }

        private bool tooltipIsChecked;
        /// <summary>
        /// The backing field is named tooltipIsChecked, but the notification and any binding use
        /// IsShowTips.
        /// </summary>
        public bool IsShowTips
        {
            get { return tooltipIsChecked; }
            set
            {
                tooltipIsChecked = value;
                this.RaisePropertyChanged("IsShowTips");
            }
        }

        private string tooltipDisplayText;
        public string TooltipDisplayText
        {
            get { return tooltipDisplayText; }
            set
            {
                tooltipDisplayText = value;
                this.RaisePropertyChanged("TooltipDisplayText");
            }
        }

        private string menuText;
        public string MenuText
        {
            get { return menuText; }
            set
            {
                menuText = value;
                this.RaisePropertyChanged("MenuText");
            }
        }

        private string pdfMenuText;
        public string PDFMenuText
        {
            get { return pdfMenuText; }
            set
            {
                pdfMenuText = value;
                this.RaisePropertyChanged("PDFMenuText");
            }
        }

        private string jPGMenuText;
        public string JPGMenuText
        {
            get { return jPGMenuText; }
            set
            {
                jPGMenuText = value;
                this.RaisePropertyChanged("JPGMenuText");
            }
        }

        private string pdfHighQuality;
        /// <summary>
        /// Unlike the other labels, this text is not read by key from the package;
        /// RegisterLanguageHandle takes it from LanguageSetHelper using
        /// App.SoftwareModel.SettingPDFGroupTitle.
        /// </summary>
        public string PDFHighQuality
        {
            get { return pdfHighQuality; }
            set
            {
                pdfHighQuality = value;
                this.RaisePropertyChanged("PDFHighQuality");
            }
        }

        private string jPGHighQuality;
        public string JPGHighQuality
        {
            get { return jPGHighQuality; }
            set
            {
                jPGHighQuality = value;
                this.RaisePropertyChanged("JPGHighQuality");
            }
        }

        private string pdfImage;
        public string PDFImage
        {
            get { return pdfImage; }
            set
            {
                pdfImage = value;
                this.RaisePropertyChanged("PDFImage");
            }
        }

        private string pdfSerchText;
        public string PDFSerchText
        {
            get { return pdfSerchText; }
            set
            {
                pdfSerchText = value;
                this.RaisePropertyChanged("PDFSerchText");
            }
        }

        private string pdfText;
        public string PDFText
        {
            get { return pdfText; }
            set
            {
                pdfText = value;
                this.RaisePropertyChanged("PDFText");
            }
        }

        private string navigationMenu;
        /// <summary>
        /// The backing field is navigationMenu, yet the notification name is NavigationMenuText,
        /// which is what bindings must use.
        /// </summary>
        public string NavigationMenuText
        {
            get { return navigationMenu; }
            set
            {
                navigationMenu = value;
                this.RaisePropertyChanged("NavigationMenuText");
            }
        }

        private string hotKeyMenuText;
        public string HotKeyMenuText
        {
            get { return hotKeyMenuText; }
            set
            {
                hotKeyMenuText = value;
                this.RaisePropertyChanged("HotKeyMenuText");
            }
        }

        private string allMenuText;
        public string AllMenuText
        {
            get { return allMenuText; }
            set
            {
                allMenuText = value;
                this.RaisePropertyChanged("AllMenuText");
            }
        }

        private string menuOptionsText;
        public string MenuOptionsText
        {
            get { return menuOptionsText; }
            set
            {
                menuOptionsText = value;
                this.RaisePropertyChanged("MenuOptionsText");
            }
        }

        private string customKeyText;
        public string CustomKeyText
        {
            get { return customKeyText; }
            set
            {
                customKeyText = value;
                this.RaisePropertyChanged("CustomKeyText");
            }
        }

        /// <summary>
        /// Starts as Collapsed, so the custom area stays hidden until something sets
        /// CustomVisibility; without the initializer it would default to Visible.
        /// </summary>
        private Visibility customVIsibility = System.Windows.Visibility.Collapsed;
        public Visibility CustomVisibility
        {
            get { return customVIsibility; }
            set
            {
                customVIsibility = value;
                this.RaisePropertyChanged("CustomVisibility");
            }
        }

        private string featureText;
        public string FeatureText
        {
            get { return featureText; }
            set
            {
                featureText = value;
                this.RaisePropertyChanged("FeatureText");
            }
        }

        private string hotKeyText;
        public string HotKeyText
        {
            get { return hotKeyText; }
            set
            {
                hotKeyText = value;
                this.RaisePropertyChanged("HotKeyText");
            }
        }

        private string deleteText;
        public string DeleteText
        {
            get { return deleteText; }
            set
            {
                deleteText = value;
                this.RaisePropertyChanged("DeleteText");
            }
        }
        private string emailName;
        public string EmailName
        {
            get { return emailName; }
            set
            {
                emailName = value;
                this.RaisePropertyChanged("EmailName");
            }
        }
        #endregion

        private SettingModel settingModel;
        /// <summary>
        /// These two fields have no initializer, so they start as Visibility.Visible, the enum's
        /// zero value, until a setter changes them.
        /// </summary>
        private Visibility emailSetVisible;
        private Visibility subCameraSetVisible;
        /// <summary>
        /// Both compression collections start as null and are assigned nowhere in this class;
        /// RegisterLanguageHandle loops over them with foreach, which throws NullReferenceException
        /// if either is still null.
        /// </summary>
        private ObservableCollection<CompressionOptionModel> compressionOptionModels;
        private ObservableCollection<CompressionOptionModel> compressionPdfSearchOptionModels;
        private CompressionOptionModel selectPDFImageCompression;
        private CompressionOptionModel selectPDFSearchCompression;
        private CompressionOptionModel selectPDFTextCompression;
        private CompressionOptionModel selectJPGTextCompression;
        /// <summary>
        /// Created empty at construction, so bindings and loops see an empty collection rather than
        /// null; the setter swaps in a whole new collection and raises a change so the view rebinds
        /// to it.
        /// </summary>
        private ObservableCollection<EmailOptionModel> emailOptionModels = new ObservableCollection<EmailOptionModel>();
        public ObservableCollection<EmailOptionModel> EmailOptionModels
        {
            get { return emailOptionModels; }
            set
            {
                emailOptionModels = value;
                this.RaisePropertyChanged("EmailOptionModels");
            }
        }

        

        /// <summary>
        /// Starts Collapsed, so the hot-key panel stays hidden until HotKeyVisibility is set.
        /// </summary>
        private Visibility hotKeyVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 配置模型
        /// </summary>
        public SettingModel SettingModel
        {
            get { return settingModel; }
            set
            {
                settingModel = value;
                this.RaisePropertyChanged("SettingModel");
            }
        }
        /// <summary>
        /// 导出到邮件模块显示
        /// </summary>
        public Visibility EmailSetVisible
        {
            get { return emailSetVisible; }
            set
            {
                emailSetVisible = value;
                this.RaisePropertyChanged("EmailSetVisible");
            }
        }

        /// <summary>
        /// 从机配置模块显示
        /// </summary>
        public Visibility SubCameraSetVisible
        {
            get { return subCameraSetVisible; }
            set
            {
                subCameraSetVisible = value;
                this.RaisePropertyChanged("SubCameraSetVisible");
            }
        }

        /// <summary>
        /// 快捷键窗口显示
        /// </summary>
        public Visibility HotKeyVisibility
        {
            get { return hotKeyVisibility; }
            set
            {
                hotKeyVisibility = value;
                this.RaisePropertyChanged("HotKeyVisibility");
            }
        }

        /// <summary>
        /// 压缩选项模型
        /// </summary>
        public ObservableCollection<CompressionOptionModel> CompressionOptionModels
        {
            get { return compressionOptionModels; }
            set
            {
                compressionOptionModels = value;
                this.RaisePropertyChanged("CompressionOptionModels");
            }
        }
        /// <summary>
        /// 压缩文字图层模型
        /// </summary>
        public ObservableCollection<CompressionOptionModel> CompressionPdfSearchOptionModels
        {
            get { return compressionPdfSearchOptionModels; }
            set
            {
                compressionPdfSearchOptionModels = value;
                this.RaisePropertyChanged("CompressionPdfSearchOptionModels");
            }
        }

        /// <summary>
        /// 选择的压缩图片程度
        /// </summary>
        public CompressionOptionModel SelectPDFImageCompression
        {
            get { return selectPDFImageCompression; }
            set
            {
                selectPDFImageCompression = value;
                this.RaisePropertyChanged("SelectPDFImageCompression");
            }
        }
        /// <summary>
        /// 选择的文字层压缩程度
        /// </summary>
        public CompressionOptionModel SelectPDFSearchCompression
        {
            get { return selectPDFSearchCompression; }
            set
            {
                selectPDFSearchCompression = value;
                this.RaisePropertyChanged("SelectPDFSearchCompression");
            }
        }
        /// <summary>
        /// 选择的
        /// </summary>
        public CompressionOptionModel SelectPDFTextCompression
        {
            get { return selectPDFTextCompression; }
            set
            {
                selectPDFTextCompression = value;
                this.RaisePropertyChanged("SelectPDFTextCompression");
            }
        }

        public CompressionOptionModel SelectJPGTextCompression
        {
            get { return selectJPGTextCompression; }
            set
            {
                selectJPGTextCompression = value;
                this.RaisePropertyChanged("SelectJPGTextCompression");
            }
        }

        private CustomHotKeyViewModel customHotKeyViewModel;

        /// <summary>
        /// 自定义快捷键绑定的ViewModel
        /// </summary>
        public CustomHotKeyViewModel CustomHotKeyViewModel
        {
            get
            {
                // The value comes from ViewModelLocator.GetInstance() on every read and is not
                // cached here, so bindings follow whatever instance the locator exposes at that
                // moment.
                return ViewModelLocator.GetInstance().CustomHotKeyViewModel;
            }
            set
            {
                customHotKeyViewModel = value;
                this.RaisePropertyChanged("CustomHotKeyViewModel");
            }
        }

        private Visibility jpgSettingVisibility;
        /// <summary>
        /// JPG配置
        /// </summary>
        public Visibility JPGSettingVisibility
        {
            get { return jpgSettingVisibility; }
            set
            {
                // Returns early when the value is unchanged; setting Collapsed twice in a row
                // raises only one notification, while the other setters raise on every assignment.
                if (jpgSettingVisibility == value)
                {
                    return;
                }
                jpgSettingVisibility = value;
                this.RaisePropertyChanged("JPGSettingVisibility");
            }
        }

        private EmailOptionModel email;

        public EmailOptionModel Email
        {
            get { return email; }
            set
            {
                email = value;
                this.RaisePropertyChanged("Email");
            }
        }


        /// <summary>
        /// Runs four SettingsService setup steps in the order written, each given this instance so
        /// it can fill this view model's properties; InitSelect comes after InitializedCompression
        /// and before InitializedEmail.
        /// </summary>
        protected override void InitializedAttribute()
        {
            SettingsService.InitializedData(this);
            SettingsService.InitializedCompression(this);
            SettingsService.InitSelect(this);
            SettingsService.InitializedEmail(this);
        }

        protected override void InitializedCommand()
        {
            // Each command wraps a SettingsService method; the generic argument sets the parameter
            // type, so these handlers receive an EventCommandParameter from the view.
            WinLoadedCommand = new DelegateCommand<EventCommandParameter>(SettingsService.WinLoaded);
            ConfirmCommand = new DelegateCommand<EventCommandParameter>(SettingsService.Confirm);
            CancelCommand = new DelegateCommand<EventCommandParameter>(SettingsService.Cancel);
            // Window close and the Cancel button share the same handler, so closing the window
            // goes through the Cancel path.
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(SettingsService.Cancel);
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(SettingsService.MouseLeftButtonDown);
            CustomKeyDownCommand = new DelegateCommand<EventCommandParameter>(SettingsService.CustomKeyDown);
            CustomKeyUpCommand = new DelegateCommand<EventCommandParameter>(SettingsService.CustomKeyUp);
            // Unlike the other commands, DeleteHotKey is typed on Object and receives the raw
            // command parameter as given, not an EventCommandParameter.
            DeleteHotKeyCommand = new DelegateCommand<Object>(SettingsService.DeleteHotKey);
        }

        protected override void RegisterLanguageHandle()
        {
            // The current package is read once and used for most lookups below; the indexer maps a
            // resource key such as Key_Common_Confirm to the text shown for that key.
            var pack = LanguageHelper.CurrentModel.Package;
            // Title is not declared here, so it comes from the base class; it is set through this
            // like the other labels.
            this.Title = pack["Key_HeaderBar_Setting"];
            this.TooltipDisplayText = pack["Key_Setting_ToolTipDisplay"];
            MenuText = pack["Key_Setting_MenuSetting"];
            PDFMenuText = pack["Key_Setting_PDFMenuText"];
            // This label takes its text from LanguageSetHelper, not from pack, so it follows
            // whatever group title App.SoftwareModel holds when this method runs.
            PDFHighQuality = LanguageSetHelper.GetLanguage(App.SoftwareModel.SettingPDFGroupTitle);
            JPGHighQuality = pack["Key_Setting_JPGCompress"];
            PDFImage = pack["Key_OutputFormat_PDFImage"];
            PDFSerchText = pack["Key_OutputFormat_PDFSearchable"];
            PDFText = pack["Key_OutputFormat_PDFText"];
            ConfirmText = pack["Key_Common_Confirm"];
            CancelText = pack["Key_Common_Cancel"];
            TooltipText = pack["Key_Setting_TooltipTitle"];
            AllMenuText = pack["Key_Setting_AllMenu"];
            NavigationMenuText = pack["Key_Setting_NavigationMenu"];
            HotKeyMenuText = pack["Key_Setting_HotKeyMenu"];
            // MenuOptionsText uses the same key as MenuText, so both labels always show the same
            // text.
            MenuOptionsText = pack["Key_Setting_MenuSetting"];
            CustomKeyText = pack["Key_Setting_CustomText"];
            FeatureText = pack["Key_Setting_CustomColumFuncName"];
            HotKeyText = pack["Key_Setting_CustomColumKey"];
            DeleteText = pack["Key_Remove"];
            // Only options with a non-empty DisplayKey are relabelled; an option whose DisplayKey
            // is null or empty keeps its current DisplayName. The loop throws if
            // CompressionOptionModels has not been assigned yet.
            foreach (var item in this.CompressionOptionModels)
            {
                if (!string.IsNullOrEmpty(item.DisplayKey))
                {
                    item.DisplayName = pack[item.DisplayKey];
                }
            }
            // Works the same way for the searchable-PDF option list, and it also needs that
            // collection to be assigned before this runs.
            foreach (var item in this.CompressionPdfSearchOptionModels)
            {
                if (!string.IsNullOrEmpty(item.DisplayKey))
                {
                    item.DisplayName = pack[item.DisplayKey];
                }
            }
            // These two labels are read through LanguageHelper.CurrentPackage rather than the pack
            // captured above, so they take a separate lookup of the package.
            EmailName = LanguageHelper.CurrentPackage["EMAILOPTIONKEY"];
            this.SubCameraSetText = LanguageHelper.CurrentPackage["Key_Set_SubCameraSetText"];
        }
    }
}
