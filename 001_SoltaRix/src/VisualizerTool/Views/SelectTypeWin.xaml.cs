using SoltaRix.VisualizerTool.ViewModels;
using System.Windows;

namespace SoltaRix.VisualizerTool.Views
{
    /// <summary>
    /// Connection-type window (USB, AP or STA); the search itself is SelectTypeViewModel's, which
    /// keeps this window to close it once devices are found.
    /// </summary>
    public partial class SelectTypeWin : Window
    {
        public SelectTypeWin()
        {
            InitializeComponent();
            this.DataContext = new SelectTypeViewModel(this);
        }
    }
}
