using System.Windows;

namespace VisualizerTool
{
    /// <summary>
    /// Wi-Fi list window: joins the camera hotspot or the router, driven by MainViewModel.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            this.DataContext = new MainViewModel();
        }
    }
}
