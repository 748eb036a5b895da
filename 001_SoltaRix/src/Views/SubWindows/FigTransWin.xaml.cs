/*
 * Window that hosts a browser control. After each navigation, it asks a shared service to switch
 * that browser to silent mode.
 */
using System.Windows;
using System.Windows.Media.Animation;
using SoltaRix.ViewModels.Services.NavigationBar;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// FigTransWin.xaml 的交互逻辑
    /// </summary>
    public partial class FigTransWin : System.Windows.Window
    {
        public FigTransWin()
        {           
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every completed navigation, so silent mode is applied again each time a new page
        /// loads.
        /// </summary>
        private void Browser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            AdvertViewModelService.SetSilent(this.browser, true);
        }


    }
}
