/*
 * Backs a WPF user control whose content is declared in XAML; the constructor loads that markup,
 * and this code-behind keeps no other state.
 */
using System.Windows;

using System.Windows.Controls;













using SoltaRix.ViewModels.Visualizer;

using SoltaRix.Controls;

using SoltaRix.Helpers;

using SoltaRix.ViewModels;

using System.Windows.Interop;

using LanleVel.Controls.Transforms;





using SoltaRix.Models;

using SoltaRix.Models.Visualizer;





namespace SoltaRix.Views
{
    /// <summary>

    /// WhiteBorderPanel.xaml 的交互逻辑

    /// </summary>

    public partial class WhiteBorderPanel : UserControl

    {

        public WhiteBorderPanel()

        {

            // Must run before any named element is used.
            InitializeComponent();

        }

    }

}
