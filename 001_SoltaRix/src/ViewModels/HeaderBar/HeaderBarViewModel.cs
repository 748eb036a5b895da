/*
 * View model behind the window's header bar: it exposes localized label text, visibility flags and
 * commands for the view to bind. InitializedAttribute loads the logo and titles, then fills the
 * language list on a background task and hands the result back to the UI dispatcher.
 * InitializedCommand creates commands that mostly forward to static HeaderViewModelService
 * methods, and it subscribes to aggregator events for window size changes, video device changes,
 * window closing and update notices. RegisterLanguageHandle refills every label from the current
 * language package. An update notice shows the update button and stores its details, which
 * UpdateClick passes to an external Update.exe.
 */
namespace SoltaRix.ViewModels.HeaderBar
{
    using SoltaRix.Contracts.Controller;
    using SoltaRix.EventHandlers;
    using SoltaRix.EventHandlers.HeaderBar;
    using SoltaRix.EventHandlers.SubWindows;
    using SoltaRix.EventHandlers.VideoManager;
    using SoltaRix.Helpers;
    using SoltaRix.Models;
    using SoltaRix.Moodels;
    using SoltaRix.ViewModels.Services;
    using SoltaRix.ViewModels.VideoManager;
    using LanleVel.MVVM.Framework;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;

    /// <summary>
    /// The constructor does no work; fields get their starting values from initializers and from
    /// the overridden methods below.
    /// </summary>
    public class HeaderBarViewModel : BaseViewModel
    {
        public HeaderBarViewModel()
        {
        }

        /// <summary>
        /// Runs Loaded, which sets the sub-camera, help and language-setting visibility.
        /// </summary>
        public ICommand LoadedCommand { get; set; }

        public ICommand SwitchLanguageCommand { get; set; }

        public ICommand SettingCommand { get; set; }

        public ICommand DetectCommand { get; set; }

        public ICommand HelpCommand { get; set; }

        public ICommand AboutCommand { get; set; }

        public ICommand MaxSizeCommand { get; set; }

        public ICommand MinSizeCommand { get; set; }

        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// These three commands forward window drag mouse events to HeaderViewModelService; only
        /// the button-down command is gated, by the same CanExcuteWindowCommand predicate as
        /// CloseCommand.
        /// </summary>
        public ICommand MouseLeftButtonDownCommand { get; set; }

        public ICommand MouseMoveCommand { get; set; }

        public ICommand MouseLeftButtonUpCommand { get; set; }

        public ICommand SmallVideoCommand { get; set; }

        public ICommand UpdateCommand { get; set; }

        //是否显示小红点
        private bool redEllipseVisible;
        /// <summary>
        /// Set to true by AutoUpdateEvent together with AutoUpdateVisible; no method in this class
        /// sets it back to false.
        /// </summary>
        public bool RedEllipseVisible
        {
            get
            {
                return redEllipseVisible;
            }
            set
            {
                redEllipseVisible = value;
                RaisePropertyChanged("RedEllipseVisible");
            }
        }

        /// <summary>
        /// Starts as Visible, the enum's zero value, until Loaded reads IsHideLanguageSet.
        /// </summary>
        private Visibility languageSetVisible;
        public Visibility LanguageSetVisible
        {
            get
            {
                return languageSetVisible;
            }
            set
            {
                languageSetVisible = value;
                RaisePropertyChanged("LanguageSetVisible");
            }
        }

        /// <summary>
        /// Stays Collapsed until AutoUpdateEvent receives non-null update info.
        /// </summary>
        private Visibility autoUpdateVisible = Visibility.Collapsed;
        public Visibility AutoUpdateVisible
        {
            get
            {
                return autoUpdateVisible;
            }
            set
            {
                autoUpdateVisible = value;
                RaisePropertyChanged("AutoUpdateVisible");
            }
        }

        /// <summary>
        /// Starts as Visible; Loaded keeps it Visible only when IsHelpAsVM is 0.
        /// </summary>
        private Visibility helpVisible;
        public Visibility HelpVisible
        {
            get
            {
                return helpVisible;
            }
            set
            {
                helpVisible = value;
                RaisePropertyChanged("HelpVisible");
            }
        }

        public ICommand ExportLogCommand { get; set; }

        /// <summary>
        /// InitializedAttribute replaces the whole collection rather than adding items, so the
        /// raised PropertyChanged makes bindings pick up the new instance.
        /// </summary>
        private ObservableCollection<LanguageItemModel> languageCollection = new ObservableCollection<LanguageItemModel>();
        public ObservableCollection<LanguageItemModel> LanguageCollection
        {
            get
            {
                return this.languageCollection;
            }
            set
            {
                this.languageCollection = value;
                this.RaisePropertyChanged("LanguageCollection");
            }
        }

        private string closeWindowText;

        /// <summary>
        /// RegisterLanguageHandle sets this only when the package has its key, so otherwise it
        /// keeps its earlier value.
        /// </summary>
        public string CloseWindowText { get { return this.closeWindowText; } set { this.closeWindowText = value; this.RaisePropertyChanged("CloseWindowText"); } }

        private string exitWindowButtonText;

        /// <summary>
        /// Unlike most setters here, it skips an unchanged value, so no PropertyChanged is raised
        /// when relocalizing gives the same text.
        /// </summary>
        public string ExitWindowButtonText
        {
            get { return this.exitWindowButtonText; }
            set
            {
                if (this.exitWindowButtonText == value)
                    return;

                this.exitWindowButtonText = value;
                this.RaisePropertyChanged("ExitWindowButtonText");
            }
        }

        private string subVideoSetText;

        public string SubVideoSetText
        {
            get { return this.subVideoSetText; }
            set { this.subVideoSetText = value; this.RaisePropertyChanged("SubVideoSetText"); }
        }

        private string exportLogText;

        public string ExportLogText
        {
            get { return this.exportLogText; }
            set { this.exportLogText = value; this.RaisePropertyChanged("ExportLogText"); }
        }

        private string languageText;

        public string LanguageText { get { return this.languageText; } set { this.languageText = value; this.RaisePropertyChanged("LanguageText"); } }

        private string moreText;
        public string MoreText { get { return this.moreText; } set { this.moreText = value; this.RaisePropertyChanged("MoreText"); } }

        private string detectText;
        public string DetectText { get { return this.detectText; } set { this.detectText = value; this.RaisePropertyChanged("DetectText"); } }

        private string settingText;

        public string SettingText { get { return this.settingText; } set { this.settingText = value; this.RaisePropertyChanged("SettingText"); } }

        private string helpText;

        public string HelpText { get { return this.helpText; } set { this.helpText = value; this.RaisePropertyChanged("HelpText"); } }

        private string aboutText;

        public string AboutText { get { return this.aboutText; } set { this.aboutText = value; this.RaisePropertyChanged("AboutText"); } }

        private string subTitle;

        public string SubTitle { get { return this.subTitle; } set { this.subTitle = value; this.RaisePropertyChanged("SubTitle"); } }

        private String currentLanguage;

        public String CurrentLanguage { get { return this.currentLanguage; } set { this.currentLanguage = value; this.RaisePropertyChanged("CurrentLanguage"); } }


        /// <summary>
        /// Declared with new, so it hides a LogoImage member of BaseViewModel. It raises no
        /// PropertyChanged, so a binding sees only the value present when the binding reads it.
        /// </summary>
        public new BitmapImage LogoImage { get; set; }

        private Visibility subCameraSetVisible;

        public Visibility SubCameraSetVisible
        {
            get { return subCameraSetVisible; }
            set
            {
                subCameraSetVisible = value;
                RaisePropertyChanged("SubCameraSetVisible");
            }
        }

        /// <summary>
        /// Starts Visible while MaxSizeButtonVisibility starts Collapsed; neither is changed by any
        /// method in this class.
        /// </summary>
        private Visibility normalSizeButtonVisibility;

        public Visibility NormalSizeButtonVisibility
        {
            get { return normalSizeButtonVisibility; }
            set { normalSizeButtonVisibility = value; RaisePropertyChanged("NormalSizeButtonVisibility"); }
        }

        private Visibility maxSizeButtonVisibility = Visibility.Collapsed;

        public Visibility MaxSizeButtonVisibility
        {
            get { return maxSizeButtonVisibility; }
            set
            {
                maxSizeButtonVisibility = value; RaisePropertyChanged("MaxSizeButtonVisibility");
            }
        }

        public bool IsSettingShow { get; set; }

        private string preTitle;

        public string PreTitle
        {
            get { return this.preTitle; }
            set { preTitle = value; RaisePropertyChanged("PreTitle"); }
        }

        private bool isLanguageEnabled;

        /// <summary>
        /// False until the background language load has filled LanguageCollection; equal values are
        /// ignored.
        /// </summary>
        public bool IsLanguageEnabled
        {
            get { return isLanguageEnabled; }
            set
            {
                if (isLanguageEnabled == value)
                    return;
                isLanguageEnabled = value;
                RaisePropertyChanged("IsLanguageEnabled");
            }
        }

        private Brush barLicenseBrush = Brushes.Transparent;

        public Brush BarLicenseBrush { get { return this.barLicenseBrush; } set { this.barLicenseBrush = value; this.RaisePropertyChanged("BarLicenseBrush"); } }

        private Brush barLencenseTipBrush = Brushes.Transparent;

        public Brush BarLencenseTipBrush { get { return this.barLencenseTipBrush; } set { this.barLencenseTipBrush = value; this.RaisePropertyChanged("BarLencenseTipBrush"); } }

        private string barLicenseText;

        public string BarLicenseText { get { return this.barLicenseText; } set { this.barLicenseText = value; this.RaisePropertyChanged("BarLicenseText"); } }

        private bool isFillByOrignal;

        /// <summary>
        /// True when the logo is at least three times as wide as it is high, worked out in
        /// InitializedAttribute.
        /// </summary>
        public bool IsFillByOrignal
        {
            get { return this.isFillByOrignal; }
            set
            {
                this.isFillByOrignal = value;
                this.RaisePropertyChanged("IsFillByOrignal");
            }
        }

        private bool isCanMini = true;

        /// <summary>
        /// These two setters raise no PropertyChanged, unlike the other bound properties here.
        /// </summary>
        public bool IsCanMini { get { return this.isCanMini; } set { this.isCanMini = value; } }

        private bool isCanMax = true;

        public bool IsCanMax { get { return this.isCanMax; } set { this.isCanMax = value; } }

        private string findNewVersionText;

        public string FindNewVersionText { get { return this.findNewVersionText; } set { this.findNewVersionText = value; this.RaisePropertyChanged("FindNewVersionText"); } }

        /// <summary>
        /// Filled by AutoUpdateEvent and read by UpdateClick to build the updater's arguments and
        /// its description file.
        /// </summary>
        private UpdateInfo updateInfo { get; set; }
        private string updateDesc { get; set; }

        /// <summary>
        /// Resolves the logo and its fill mode, sets both titles, then starts the language list
        /// load without blocking the caller.
        /// </summary>
        protected override void InitializedAttribute()
        {
            string imagePath = App.SoftwareModel.HeaderImage;
            // Falls back to the software icon when no header image is configured; if both are
            // empty, no logo is created and IsFillByOrignal stays false.
            if (string.IsNullOrEmpty(imagePath))
            {
                imagePath = App.SoftwareModel.Soft_Icon;
            }
            if (!string.IsNullOrEmpty(imagePath))
            {
                // The path is appended directly after the pack URI's ",,," so it must carry its
                // own leading slash to name a resource in the application package.
                Uri uri = new Uri(string.Format("pack://application:,,,{0}", imagePath), UriKind.RelativeOrAbsolute);
                this.LogoImage = new BitmapImage(uri);
                // Width and Height are doubles, so the ratio is not truncated: a 300 by 100 image
                // gives 3 and fills by original, while 250 by 100 gives 2.5 and does not.
                if (this.LogoImage.Width / this.LogoImage.Height >= 3)
                {
                    this.IsFillByOrignal = true;
                }
                else
                {
                    this.IsFillByOrignal = false;
                }
            }
            // Here the prefix and title are joined with no separator; RegisterLanguageHandle sets
            // Title again with a space between them.
            this.Title = LanguageSetHelper.GetLanguage(App.SoftwareModel.WinBarTitleBefore) + LanguageSetHelper.GetLanguage(App.SoftwareModel.SoftTitle);
            this.SubTitle = LanguageSetHelper.GetLanguage(App.SoftwareModel.SoftTitle);
            // The cache read runs on a thread-pool task, and the collection and flags are then set
            // inside Dispatcher.Invoke so bound properties and the ObservableCollection change on
            // the UI thread.
            Task.Factory.StartNew(() =>
            {
                LanguageHelper.ReadCache();
                Application.Current.Dispatcher.Invoke(
                 new Action(() =>
                 {
                     var languageFilter = IocContainer.Resolve<SoltaRix.Services.HeaderBar.ILanguageFilter>();
                     this.LanguageCollection = new ObservableCollection<LanguageItemModel>(languageFilter.GetLanguageCollection(true));
                     // The last selected language key comes from saved settings; FirstOrDefault
                     // picks the first item whose Key equals it and gives null when there is no
                     // match.
                     string value = LastSettingHelper.ReadValue<string>(UIStateSetingConsts.Key_SelectedLanguageKey);
                     var finitem = LanguageCollection.Where(args => args.Key == value).FirstOrDefault();
                     if (finitem != null)
                     {
                         finitem.IsChecked = true;
                     }
                     else
                     {
                         LanguageCollection.Where(args => args.Key == "en-us").FirstOrDefault();
                     }
                     // Enabling comes last, so the language control only becomes usable once its
                     // list is filled.
                     this.IsLanguageEnabled = true;

                 }));
            });
        }

        /// <summary>
        /// Each command wraps a handler taking EventCommandParameter. Those with a second delegate
        /// also get a can-execute predicate from the service; the rest can always run.
        /// </summary>
        protected override void InitializedCommand()
        {
            this.SmallVideoCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.SmallVideoSet);
            this.ExportLogCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.ExportLog);
            this.SwitchLanguageCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.SwitchLanguage);
            this.HelpCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.Helper);
            this.AboutCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.About);
            this.SettingCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.Setting);
            this.DetectCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.Detect);
            // Minimize and maximize each have their own predicate, while Close and
            // MouseLeftButtonDown share CanExcuteWindowCommand.
            this.MinSizeCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MinSize, HeaderViewModelService.CanExcuteMiniCommand);
            this.MaxSizeCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MaxSize, HeaderViewModelService.CanExcuteMaxCommand);
            this.CloseCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.Close, HeaderViewModelService.CanExcuteWindowCommand);
            this.MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MouseLeftButtonDown, HeaderViewModelService.CanExcuteWindowCommand);
            this.MouseMoveCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MouseMove);
            this.MouseLeftButtonUpCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MouseLeftButtonUp);
            this.LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            // Subscribing instance handlers makes each aggregator event hold a reference to this
            // view model.
            EventAggregator<CloseWindowEventArg>.Instance.Event += HeaderViewModelService.EventClose;
            // 最大最小联动
            EventAggregator<MaxSizeChangedArg>.Instance.Event += MaxSizeChanged;
            // A change of the current video device recomputes whether the sub-camera setting is
            // shown.
            EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Event += VideoCuerrentDeviceChangedEvent;
            //更新按钮点击
            this.UpdateCommand = new DelegateCommand<EventCommandParameter>(UpdateClick);
            //自动更新
            EventAggregator<AutoUpdateEventArg>.Instance.Event += AutoUpdateEvent;
        }

        /// <summary>
        /// Notices without update info are ignored. Dispatcher.Invoke makes the bound properties
        /// and stored details change on the UI thread, whatever thread raises the event.
        /// </summary>
        private void AutoUpdateEvent(object arg1, AutoUpdateEventArg arg2)
        {
            if (arg2.updateInfo != null)
            {
                Application.Current.Dispatcher.Invoke(
                     new Action(() =>
                     {
                         AutoUpdateVisible = Visibility.Visible;
                         RedEllipseVisible = true;
                         updateInfo = arg2.updateInfo;
                         updateDesc = arg2.UpdateDesc;
                     }));
            }
        }

        /// <summary>
        /// Stops any running process named Update, builds the argument string from the stored
        /// update info, writes the update description to a file and then starts Update.exe from the
        /// application's base directory.
        /// </summary>
        private void UpdateClick(EventCommandParameter parameter)
        {
            string updateExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory);

            // Killing every process with that name first means only the instance started below
            // keeps running.
            Process[] updateProcess = Process.GetProcessesByName("Update");
            if (updateProcess.Count() > 0)
            {
                foreach (var itm in updateProcess)
                {
                    itm.Kill();
                }
            }
            // Arguments are Key~Value pairs joined by semicolons: with MainAppName "A" and
            // LanguageKey "B" the string begins "MainAppName~A;LanguageKey~B;" and ends with the
            // ProcessName pair.
            string sArguments = "MainAppName~" + updateInfo.MainAppName + ";" + "LanguageKey~" + updateInfo.LanguageKey
                 + ";" + "UpdateType~" + updateInfo.UpdateType
                  + ";" + "CurVersion~" + updateInfo.CurVersion
                   + ";" + "NewVersion~" + updateInfo.NewVersion
                    + ";" + "CheckUpdateBaseUrl~" + updateInfo.CheckUpdateBaseUrl
                     + ";" + "Scope~" + updateInfo.Scope + ";" + "ProcessName~" + updateInfo.ProcessName;
            // The folder sits under the user's Personal (Documents) folder and is created when it
            // is missing, so the write below has a target.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\SoltarixDown\";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // WriteAllText replaces any earlier updatecontent.txt, and it runs before Update.exe
            // starts.
            File.WriteAllText(path + @"updatecontent.txt", this.updateDesc);
            Process.Start(Path.Combine(updateExePath, "Update.exe"), sArguments);
        }

        private void VideoCuerrentDeviceChangedEvent(object arg1, VideoCuerrentDeviceChangedEventArg arg2)
        {
            SetSubCamera();
        }

        /// <summary>
        /// Refills every header label from the current language package. The dictionary indexer
        /// throws KeyNotFoundException for a missing key, so each key read without a check must
        /// exist in every package; only the close tips key is tested first.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            Dictionary<string, string> source = LanguageHelper.CurrentPackage;

            // PreTitle holds the localized prefix alone, and Title holds the prefix, a space and
            // the localized software title.
            this.PreTitle = LanguageSetHelper.GetLanguage(App.SoftwareModel.WinBarTitleBefore);
            this.Title = LanguageSetHelper.GetLanguage(App.SoftwareModel.WinBarTitleBefore) + " " + LanguageSetHelper.GetLanguage(App.SoftwareModel.SoftTitle);
            this.SubTitle = LanguageSetHelper.GetLanguage(App.SoftwareModel.SoftTitle);
            this.LanguageText = source[LanguageConsts.Key_HeaderBar_Language];
            this.MoreText = source[LanguageConsts.Key_HeaderBar_More];
            this.SettingText = source[LanguageConsts.Key_HeaderBar_Setting];
            this.HelpText = source[LanguageConsts.Key_HeaderBar_Help];
            this.AboutText = source[LanguageConsts.Key_HeaderBar_About];
            this.DetectText = source[LanguageConsts.Key_HeaderBar_Exam];
            if (source.ContainsKey("Key_MainWindow_ClosedTips"))
                this.CloseWindowText = source["Key_MainWindow_ClosedTips"];
            this.ExitWindowButtonText = source["Key_ExitWindow_ExitButton"];
            this.ExportLogText = source[LanguageConsts.Key_HeaderBar_ExportLogText];
            this.BarLicenseText = source[LanguageConsts.Key_HeaderBar_BarLicenseText];
            this.SubVideoSetText = source[LanguageConsts.Key_Setting_SubVieoSet];
            this.FindNewVersionText = source[LanguageConsts.Key_Update_FindNewVersion];
        }


        /// <summary>
        /// Passes this view model to the service, so the shared service code can act on this
        /// instance when the aggregator reports a size change.
        /// </summary>
        private void MaxSizeChanged(object sender, MaxSizeChangedArg e)
        {
            HeaderViewModelService.MaxSizeChanged(this);
        }

        /// <summary>
        /// Runs when the view loads and applies settings from App.SoftwareModel to the header's
        /// optional parts.
        /// </summary>
        private void Loaded(EventCommandParameter parameter)
        {
            SetSubCamera();
            // Only the value 0 shows help; any other value hides it.
            if (App.SoftwareModel.IsHelpAsVM == 0)
            {
                HelpVisible = Visibility.Visible;
            }
            else
            {
                HelpVisible = Visibility.Collapsed;
            }
            // Only exactly 1 hides the language setting, so 0 or 2 both leave it visible.
            if (App.SoftwareModel.IsHideLanguageSet == 1)
            {
                LanguageSetVisible = Visibility.Collapsed;
            }
            else
            {
                LanguageSetVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// Shows the sub-camera setting only when the located VideoManagerViewModel exists and
        /// reports a sub camera; otherwise it collapses it. It is called on load and on every
        /// device change.
        /// </summary>
        private void SetSubCamera()
        {
            var model = ViewModelLocator.GetInstance().VideoManagerViewModel;
            if (model != null && model.IsHaveSubCamera)
            {
                this.SubCameraSetVisible = Visibility.Visible;
            }
            else
            {
                this.SubCameraSetVisible = Visibility.Collapsed;
            }
        }

    }

}
