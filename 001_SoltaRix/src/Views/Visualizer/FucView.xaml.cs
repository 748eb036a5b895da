/*
 * Code-behind for a WPF user control; everything it displays is declared in its XAML.
 */
using System.Windows;

using System.Windows.Controls;








using SoltaRix.Helpers;

using SoltaRix.ViewModels;


using SoltaRix.Controls;

using System.Windows.Threading;


using SoltaRix.ViewModels.Visualizer;



namespace SoltaRix.Views.Visualizer
{
    /// <summary>

    /// FucView.xaml 的交互逻辑

    /// </summary>

    public partial class FucView : System.Windows.Controls.UserControl

    {

        public FucView()

        {

            // Builds the visual tree from the XAML markup.
            InitializeComponent();
        }

    }

}
