using System.Collections.Generic;
using System.Windows.Input;
using LanleVel.MVVM.Framework;
using SoltaRix.ViewModels.Services.SubWindows;

namespace SoltaRix.ViewModels.SubWindows.CustomMessage
{
    /// <summary>
    /// Base of the warning dialogs (WarningDialog): a title, a message, and confirm and cancel
    /// buttons that close the window given as the command parameter.
    /// </summary>
    public class BaseWaringViewModel : BaseViewModel
    {
        /// <summary>
        /// The answer to the last warning: true only when it was closed by confirm; a new
        /// WarningDialog starts at false. Read after ShowDialog returns; one answer is held at a time.
        /// </summary>
        public static bool ConfirmClick;

        private string waringText;
        private string waringContent;
        private string confirmClear;

        public string WaringText
        {
            get { return waringText; }
            set { waringText = value; RaisePropertyChanged("WaringText"); }
        }

        public string WaringContent
        {
            get { return waringContent; }
            set { waringContent = value; RaisePropertyChanged("WaringContent"); }
        }

        /// <summary>
        /// The confirm button's text.
        /// </summary>
        public string ConfirmClear
        {
            get { return confirmClear; }
            set { confirmClear = value; RaisePropertyChanged("ConfirmClear"); }
        }

        public ICommand ConfirmCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        protected override void InitializedCommand()
        {
            ConfirmCommand = new DelegateCommand<EventCommandParameter>(MessageWaringViewModelService.Confirm);
            CancelCommand = new DelegateCommand<EventCommandParameter>(MessageWaringViewModelService.Cancel);
        }

        /// <summary>
        /// The confirm text and the title of the current language; a key the package lacks
        /// leaves its text as it is.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            var package = LanguageHelper.CurrentPackage;
            ConfirmClear = Text(package, "Key_Common_Confirm", ConfirmClear);
            WaringText = Text(package, "CLEARWARINGKEY", WaringText);
        }

        protected static string Text(Dictionary<string, string> package, string key, string fallback)
        {
            string text;
            return package != null && package.TryGetValue(key, out text) ? text : fallback;
        }
    }
}
