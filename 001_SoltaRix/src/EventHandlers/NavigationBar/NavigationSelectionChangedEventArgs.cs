using SoltaRix.Enums;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.TempFile;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// The navigation left and the one selected, with the parameter models of the selected one.
    /// Senders fill only the parameters they have.
    /// </summary>
    public class NavigationSelectionChangedEventArgs : EventArgs
    {
        public NavigationEnum PreNavigation { get; set; }
        public NavigationEnum Navigation { get; set; }
        public NavigationEnum SelectedHotkeyNavigation { get; set; }
        public VideoParameterModel VideoParameter { get; set; }
        public NavigationParameterModel NavigationParameter { get; set; }
        public FolderParameterModel FolderParameter { get; set; }
        public ToolBarParameterModel ToolBarParameter { get; set; }
        public TempFileParameterModel TempFileParameter { get; set; }
    }
}
