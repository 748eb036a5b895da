/*
 * Adds cropping options to the passed collection in place; nothing is returned.
 */
using System.Collections.ObjectModel;
using SoltaRix.Models.Navigation;

namespace SoltaRix.Services.Navigation
{
    public interface IOptionContent
    {
        void GetAutomaticDesktopCroppingByConfig(ObservableCollection<CroppingOptionModel> obc);
    }
}
