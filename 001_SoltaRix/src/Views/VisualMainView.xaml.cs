/*
 * Backs a WPF user control whose layout and content are declared in its XAML markup; this
 * code-behind adds nothing beyond loading it.
 */
using System.Windows;

using System.Windows.Controls;







using System.Windows.Media.Animation;







using SoltaRix.ViewModels.Visualizer;

using SoltaRix.Controls;

using SoltaRix.Helpers;

using SoltaRix.ViewModels;

using System.Windows.Interop;




using SoltaRix.Models;

using SoltaRix.Models.Visualizer;


using System.Speech.Synthesis;



namespace SoltaRix.Views

{
    /// <summary>

    /// VisualMainView.xaml 的交互逻辑

    /// </summary>

    public partial class VisualMainView : UserControl

    {

        public VisualMainView()

        {

            // Loads the markup and connects named elements, so any code touching them must run
            // after this call.
            InitializeComponent();
        }

    }

}
