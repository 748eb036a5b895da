using System.Windows;

namespace VisualizerTool
{
    /// <summary>
    /// Wi-Fi list window: joins the camera hotspot or the router, driven by its MainViewModel.
    /// Loading the window starts the scan, and a double click on a network joins it.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
