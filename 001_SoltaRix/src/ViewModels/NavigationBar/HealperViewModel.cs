/*
 * View model for the help page of the navigation bar. It exposes localized label strings for the
 * view to bind to, plus one command per help button. Five commands and the online store command
 * pass a fixed web address to ShellHelpers.StartProcess. The register command opens a modal
 * registration dialog, and the update command starts an update check; both do nothing when there
 * is no internet connection. The capture hooks do no work: BeforeCapture and CaptureM return true
 * and ignore their arguments.
 */
using SoltaRix.Helpers;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.Views.SubWindows;
using LanleVel.MVVM.Framework;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using SoltaRix.ViewModels.SubWindows;
using System.Windows.Interop;

namespace SoltaRix.ViewModels.NavigationBar
{
    public class HealperViewModel : BaseNavigationViewModel
    {

        #region Field
        /// <summary>
        /// Backing fields for the button labels; RegisterLanguageHandle fills them from the current
        /// language package.
        /// </summary>
        private string updateText;
        private string tutorialVideos;
        private string knowledgebase;
        private string productSupport;
        private string userGuide;
        private string feedback;
        private string registerIRIScanDesk;
        private string onlineStore;

        #endregion

        #region Properties
        /// <summary>
        /// Each setter raises a change notification using the property name as a literal string, so
        /// renaming a property means updating that string too, or the bound label stops refreshing.
        /// </summary>
        public string UpdateText
        {
            get { return updateText; }
            set { updateText = value; RaisePropertyChanged("UpdateText"); }
        }
        public string TutorialVideos
        {
            get { return tutorialVideos; }
            set { tutorialVideos = value; RaisePropertyChanged("TutorialVideos"); }
        }

        public string Knowledgebase
        {
            get { return knowledgebase; }
            set { knowledgebase = value; RaisePropertyChanged("Knowledgebase"); }
        }

        public string ProductSupport
        {
            get { return productSupport; }
            set { productSupport = value; RaisePropertyChanged("ProductSupport"); }
        }

        public string UserGuide
        {
            get { return userGuide; }
            set { userGuide = value; RaisePropertyChanged("UserGuide"); }
        }

        public string Feedback
        {
            get { return feedback; }
            set { feedback = value; RaisePropertyChanged("Feedback"); }
        }

        public string RegisterIRIScanDesk
        {
            get { return registerIRIScanDesk; }
            set { registerIRIScanDesk = value; RaisePropertyChanged("RegisterIRIScanDesk"); }
        }

        public string OnlineStore
        {
            get { return onlineStore; }
            set { onlineStore = value; RaisePropertyChanged("OnlineStore"); }
        }
        #endregion

        #region Command
        /// <summary>
        /// These commands are null until InitializedCommand assigns them.
        /// </summary>
        public ICommand GettingBtnCommand { get; set; }
        public ICommand KnowleageBtnCommand { get; set; }
        public ICommand ProductBtnCommand { get; set; }
        public ICommand UserBtnCommand { get; set; }
        public ICommand AskBtnCommand { get; set; }
        public ICommand RegisterBtnCommand { get; set; }
        public ICommand OnlineBtnCommand { get; set; }

        public ICommand UpdateBtnCommand { get; set; }

        #endregion

        #region Override 
        /// <summary>
        /// Nothing runs after a capture on this page.
        /// </summary>
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
        }

        /// <summary>
        /// Returns true whatever arguments it gets, as CaptureM does.
        /// </summary>
        public override bool BeforeCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            return true;
        }
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            return true;
        }
        /// <summary>
        /// Marks this view model as the help entry and hides the shared toolbar's A3/A4 switch and
        /// watermark controls on this page.
        /// </summary>
        protected override void InitializedAttribute()
        {
            Navigation = Enums.NavigationEnum.Healper;

            ToolBarParameter.ChangA3A4Visibility = Visibility.Collapsed;
            ToolBarParameter.WatermarkVisibility = Visibility.Collapsed ;
        }

        protected override void InitializedCommand()
        {
            // Each lambda ignores its command parameter and hands a fixed web address to
            // ShellHelpers.StartProcess.
            GettingBtnCommand = new DelegateCommand<object>((o) =>
            {
                ShellHelpers.StartProcess("https://www.vendor.example/support/scandesk/videos");
            });

            KnowleageBtnCommand = new DelegateCommand<object>((o) =>
            {
                ShellHelpers.StartProcess("https://www.vendor.example/support/scandesk/KB");
            });

            ProductBtnCommand = new DelegateCommand<object>((o) =>
            {
                ShellHelpers.StartProcess("https://www.vendor.example/support/scandesk");
            });

            UserBtnCommand = new DelegateCommand<object>((o) =>
            {
                ShellHelpers.StartProcess("https://www.vendor.example/support/scandesk/userguide");
            });

            AskBtnCommand = new DelegateCommand<object>((o) =>
            {
                ShellHelpers.StartProcess("https://www.vendor.example/support/scandesk/Feedback");
            });

            // Register and Update are named methods rather than lambdas because each first checks
            // connectivity and needs the main window.
            RegisterBtnCommand = new DelegateCommand<object>(Register);

            OnlineBtnCommand = new DelegateCommand<object>((o) =>
            {
                ShellHelpers.StartProcess("https://www.vendor.example/online-store");
            });

            UpdateBtnCommand = new DelegateCommand<object>(Update);


        }

        /// <summary>
        /// Each label is looked up by key in LanguageHelper.CurrentPackage. Title is inherited from
        /// the base class, and UpdateText is assigned last even though it is declared first.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            Title = LanguageHelper.CurrentPackage["Key_NavigationBar_Healper"];
            TutorialVideos = LanguageHelper.CurrentPackage["Key_IRIS_Help_TutorialVideos"];
            Knowledgebase = LanguageHelper.CurrentPackage["Key_IRIS_Help_Knowledgebase"];
            ProductSupport = LanguageHelper.CurrentPackage["Key_IRIS_Help_Productsupport"];
            UserGuide = LanguageHelper.CurrentPackage["Key_IRIS_Help_Userguide"];
            Feedback = LanguageHelper.CurrentPackage["Key_IRIS_Help_FeedbackFeedback"];
            RegisterIRIScanDesk = LanguageHelper.CurrentPackage["Key_IRIS_Help_RegisterDesk"];
            OnlineStore = LanguageHelper.CurrentPackage["Key_IRIS_Help_Onlinestore"];
            UpdateText = LanguageHelper.CurrentPackage["Key_IRIS_Help_UpdateText"];
        }
        #endregion

        private void Register(object obj)
        {
            // When offline, the method returns without any message, so the click appears to do
            // nothing.
            if (!HttpHelper.CheckInternetConnection())
                return;

            // A new window and a new view model are created on every click, so no registration
            // state carries over from one dialog to the next.
            IRISRegisterWin win = new IRISRegisterWin();

            var vm = new IRISRegisterViewModel();

            win.DataContext = vm;

            // Owning the dialog by the main view keeps it over that window. ShowDialog blocks this
            // handler until the dialog closes.
            win.Owner = ViewModelLocator.MainViewInstance;

            win.ShowDialog();
        }

         
        private void Update(object obj)
        {
            // Same silent early return as Register when the connection check fails.
            if (!HttpHelper.CheckInternetConnection())
                return;

            // WindowInteropHelper turns the main WPF window into its native handle, which the
            // update service takes as a parameter.
            var handle = new WindowInteropHelper(ViewModelLocator.MainViewInstance).Handle;

            // The update service is resolved from IocContainer on each click rather than stored in
            // a field.
            IocContainer.Resolve<IUpdateSoftware>().CheckAutoUpdate(handle, false);
             
        }
    }
}
