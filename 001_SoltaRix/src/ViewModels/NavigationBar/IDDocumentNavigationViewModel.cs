/*
 * Sets Navigation to IDDocument before base initialization runs, then applies ID-specific model
 * setup and reader selection; commands get a Loaded handler added after all the base commands are
 * bound.
 */
using SoltaRix.Enums;
using SoltaRix.ViewModels.Services.NavigationBar;
using LanleVel.MVVM.Framework;
using System.Windows.Input;

namespace SoltaRix.ViewModels.NavigationBar
{
    public class IDDocumentNavigationViewModel : BaseIDDocumentNavigationViewModel
    {
        public ICommand LoadedCommand { get; set; }

        protected override void InitializedAttribute()
        {
            Navigation = NavigationEnum.IDDocument;
            base.InitializedAttribute();
            IDDocumentNavigationViewModelService.InitializedModel(this);
            IDDocumentNavigationViewModelService.ReaderSelected(this);
        }

        protected override void InitializedCommand()
        {
            base.InitializedCommand();
            LoadedCommand = new DelegateCommand<EventCommandParameter>(IDDocumentNavigationViewModelService.Loaded);
        }
    }
}
