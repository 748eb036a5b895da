/*
 * Holds the texts of the message that closes by itself and the choice of rows it shows. Each
 * setter raises a change notice so the bound view updates. The loaded and cancel commands pass
 * their event parameter to InfoViewModelService.
 */
using System.Windows.Input;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums.SubWindows;
using SoltaRix.ViewModels.Services.SubWindows;

namespace SoltaRix.ViewModels.SubWindows.CustomMessage
{
    /// <summary>
    /// The message that closes by itself (AutoClosedDialog). AutoCloseType says which of its rows
    /// show: the warning (type and title), the info, or both.
    /// </summary>
    public class AutoCloseViewModel : BaseViewModel
    {
        private AutoCloseEnum autoCloseType;
        private string warnType;
        private string warnTitle;
        private string warnInfo;

        public AutoCloseEnum AutoCloseType
        {
            get { return autoCloseType; }
            // The notice names the property as a string, so renaming a property means changing its
            // literal too, or bindings stop updating.
            set { autoCloseType = value; RaisePropertyChanged("AutoCloseType"); }
        }

        public string WarnType
        {
            get { return warnType; }
            set { warnType = value; RaisePropertyChanged("WarnType"); }
        }

        public string WarnTitle
        {
            get { return warnTitle; }
            set { warnTitle = value; RaisePropertyChanged("WarnTitle"); }
        }

        public string WarnInfo
        {
            get { return warnInfo; }
            set { warnInfo = value; RaisePropertyChanged("WarnInfo"); }
        }

        public ICommand LoadedCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// Both commands take an EventCommandParameter, and a static handler in
        /// InfoViewModelService does the work of each.
        /// </summary>
        protected override void InitializedCommand()
        {
            LoadedCommand = new DelegateCommand<EventCommandParameter>(InfoViewModelService.LoadedCommand);
            CancelCommand = new DelegateCommand<EventCommandParameter>(InfoViewModelService.CancelCommand);
        }
    }
}
