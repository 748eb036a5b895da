/*
 * Code-behind for a WPF window with no logic of its own; its content is declared in XAML.
 */
using System.Windows;

using System.Windows.Controls;







using System.Windows.Controls.Primitives;

using SoltaRix.Helpers;

using SoltaRix.ViewModels;


using SoltaRix.ViewModels.Visualizer;



namespace SoltaRix.Views.Visualizer
{
    /// <summary>

    /// SetDeviceSSIDView.xaml 的交互逻辑

    /// </summary>

    public partial class SetDeviceSSIDView : Window

    {

        public SetDeviceSSIDView()

        {

            // Loads the window's XAML markup.
            InitializeComponent();

        }

    }

}
