using SoltaRix.ViewModels.NavigationBar;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// One tick of the timed capture of a navigation.
    /// </summary>
    public interface ITimingCapture
    {
        void TimingCapture(int curValue, int totalValue, BaseNavigationViewModel baseNavigation);
    }
}
