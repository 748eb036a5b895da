using System.Windows;

using System.Windows.Controls;







using System.Windows.Controls.Primitives;

using SoltaRix.Helpers;

using SoltaRix.ViewModels;


using SoltaRix.ViewModels.Visualizer;



namespace SoltaRix.Views.Visualizer
{
    /// <summary>

    /// InstallView.xaml 的交互逻辑

    /// </summary>

    public partial class InstallView : Window

    {

        /// <summary>
        /// Install window, bound to the InstallViewModel its opener sets.
        /// </summary>
        public InstallView()

        {

            // Must run before the window is shown or its named element Win is used.
            InitializeComponent();

        }

    }

}
