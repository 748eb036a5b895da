/*
 * User control whose constructor loads its XAML layout, and whose Navigated handler passes the
 * browser element to AdvertViewModelService.SetSilent with true after each navigation.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.ViewModels.Services.NavigationBar;

namespace SoltaRix.Views.NavigationBar
{
    /// <summary>
    /// AdvertWin.xaml 的交互逻辑
    /// </summary>
    public partial class AdvertWin : UserControl
    {
        public AdvertWin()
        {
            InitializeComponent();
        }

        private void Browser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            AdvertViewModelService.SetSilent(this.browser, true);
        }
    }
}
