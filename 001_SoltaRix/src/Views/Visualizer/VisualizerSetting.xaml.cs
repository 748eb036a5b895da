/*
 * Code-behind for a WPF window that only loads its XAML markup and adds no behavior.
 */
using System.Windows;

using System.Windows.Controls;







using SoltaRix.ViewModels;

using SoltaRix.Controls;

using SoltaRix.ViewModels.Visualizer;



namespace SoltaRix.Views.Visualizer
{
    /// <summary>

    /// VisualizerSetting.xaml 的交互逻辑

    /// </summary>

    public partial class VisualizerSetting : Window

    {

        public VisualizerSetting()

        {

            // Builds the declared element tree.
            InitializeComponent();

        }


    }

}
