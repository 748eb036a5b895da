/*
 * Processes one item by index from service data; PictureClassType defaults to 0.
 */
using SoltaRix.Models.Services;

namespace SoltaRix.Services.Navigation
{
    public interface INavigationImageProcess
    {
        void NavigationImageProcess(ServiceModel serviceModel, int index, int PictureClassType = 0);
    }
}
