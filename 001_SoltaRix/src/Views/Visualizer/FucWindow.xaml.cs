/*
 * Code-behind for a WPF window whose content and layout come from its XAML.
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

    /// FucWindow.xaml 的交互逻辑

    /// </summary>

    public partial class FucWindow : Window

    {

        public FucWindow()

        {

            // Loads that markup into the window.
            InitializeComponent();

        }

    }

}
