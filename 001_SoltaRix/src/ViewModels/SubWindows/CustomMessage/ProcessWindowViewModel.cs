/*
 * Holds the bindable state of the progress dialog. Each setter stores its value and raises
 * PropertyChanged under the property's name on every assignment, even when the value is the same.
 * The loaded, cancel and closing events reach MessageViewModelService through commands built in
 * InitializedCommand, so the window's behaviour lives in that service. SetByTTS passes the
 * instance to MessageViewModelService.SwitchToNormal first and then sets its own fields, so its
 * values override whatever that call assigns to them.
 */
using System;
using System.Windows;
using System.Windows.Input;
using LanleVel.MVVM.Framework;
using SoltaRix.ViewModels.Services.SubWindows;

namespace SoltaRix.ViewModels.SubWindows.CustomMessage
{
    /// <summary>
    /// The progress window (ProcessWindow): a message, up to four progress bars with a page text
    /// each, and an optional cancel button. One instance is shared through the locator and set up
    /// by IProcessWindowFactory for each dialog.
    /// </summary>
    public class ProcessWindowViewModel : BaseViewModel
    {
        private string contentText;

        public string ContentText
        {
            get { return contentText; }
            // The string passed to RaisePropertyChanged must match the property name exactly or
            // bindings to it never update, so renaming any property here means renaming its string
            // too.
            set { contentText = value; RaisePropertyChanged("ContentText"); }
        }

        private string pageContent;

        public string PageContent
        {
            get { return pageContent; }
            set { pageContent = value; RaisePropertyChanged("PageContent"); }
        }

        private string secondPageContent;

        public string SecondPageContent
        {
            get { return secondPageContent; }
            set { secondPageContent = value; RaisePropertyChanged("SecondPageContent"); }
        }

        private string threePageContent;

        public string ThreePageContent
        {
            get { return threePageContent; }
            set { threePageContent = value; RaisePropertyChanged("ThreePageContent"); }
        }

        private string fourPageContent;

        public string FourPageContent
        {
            get { return fourPageContent; }
            set { fourPageContent = value; RaisePropertyChanged("FourPageContent"); }
        }

        private double progressValue;

        public double ProgressValue
        {
            get { return progressValue; }
            set { progressValue = value; RaisePropertyChanged("ProgressValue"); }
        }

        private double secondProgressValue;

        public double SecondProgressValue
        {
            get { return secondProgressValue; }
            set { secondProgressValue = value; RaisePropertyChanged("SecondProgressValue"); }
        }

        private double threeProgressValue;

        public double ThreeProgressValue
        {
            get { return threeProgressValue; }
            set { threeProgressValue = value; RaisePropertyChanged("ThreeProgressValue"); }
        }

        private double fourProgressValue;

        public double FourProgressValue
        {
            get { return fourProgressValue; }
            set { fourProgressValue = value; RaisePropertyChanged("FourProgressValue"); }
        }

        /// <summary>
        /// Left at Visibility.Visible, the enum's zero value, so the first bar shows on a new
        /// instance while bars two to four start collapsed.
        /// </summary>
        private Visibility progressVisibility;

        public Visibility ProgressVisibility
        {
            get { return progressVisibility; }
            set { progressVisibility = value; RaisePropertyChanged("ProgressVisibility"); }
        }

        private Visibility secondVisible = Visibility.Collapsed;

        public Visibility SecondVisible
        {
            get { return secondVisible; }
            set { secondVisible = value; RaisePropertyChanged("SecondVisible"); }
        }

        private Visibility threeVisible = Visibility.Collapsed;

        public Visibility ThreeVisible
        {
            get { return threeVisible; }
            set { threeVisible = value; RaisePropertyChanged("ThreeVisible"); }
        }

        private Visibility fourVisible = Visibility.Collapsed;

        public Visibility FourVisible
        {
            get { return fourVisible; }
            set { fourVisible = value; RaisePropertyChanged("FourVisible"); }
        }

        /// <summary>
        /// Also starts at Visibility.Visible, so the cancel button shows unless a caller hides it.
        /// </summary>
        private Visibility cancelVisibility;

        public Visibility CancelVisibility
        {
            get { return cancelVisibility; }
            set { cancelVisibility = value; RaisePropertyChanged("CancelVisibility"); }
        }

        /// <summary>
        /// Starts true, so the cancel button can be pressed as soon as it shows.
        /// </summary>
        private bool cancelIsEnabled = true;

        public bool CancelIsEnabled
        {
            get { return cancelIsEnabled; }
            set { cancelIsEnabled = value; RaisePropertyChanged("CancelIsEnabled"); }
        }

        private bool isShowProPos;

        public bool IsShowProPos
        {
            get { return isShowProPos; }
            set { isShowProPos = value; RaisePropertyChanged("IsShowProPos"); }
        }

        /// <summary>
        /// Run by the cancel button before the window closes; null when the job cannot be
        /// cancelled.
        /// </summary>
        public Action Cancel { get; set; }

        public ICommand LoadedCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand ClosingCommand { get; set; }

        /// <summary>
        /// The three command properties stay null until this runs; each passes its
        /// EventCommandParameter to the matching MessageViewModelService method.
        /// </summary>
        protected override void InitializedCommand()
        {
            LoadedCommand = new DelegateCommand<EventCommandParameter>(MessageViewModelService.LoadedCommand);
            CancelCommand = new DelegateCommand<EventCommandParameter>(MessageViewModelService.CancelCommand);
            ClosingCommand = new DelegateCommand<EventCommandParameter>(MessageViewModelService.Closing);
        }

        /// <summary>
        /// Turns the window to the speech pass of a text-to-speech export: one bar, started from
        /// zero and running without a known end, and the speech text of the language package as
        /// the message when it has one.
        /// </summary>
        public void SetByTTS()
        {
            // Runs before the assignments below, so the values set there are the ones left in
            // place.
            MessageViewModelService.SwitchToNormal(this);
            ProgressValue = 0;
            IsShowProPos = true;
            // Clears the first bar's page text left from an earlier use of the shared instance.
            PageContent = string.Empty;
            string text;
            // With no package loaded or no Key_TTS_WAVText entry, ContentText is left unchanged
            // and the window keeps whatever message it already had.
            if (LanguageHelper.CurrentPackage != null && LanguageHelper.CurrentPackage.TryGetValue("Key_TTS_WAVText", out text))
            {
                ContentText = text;
            }
        }
    }
}
