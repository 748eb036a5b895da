using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Input;

namespace VisualizerTool
{
    /// <summary>
    /// Wi-Fi list window: joins the camera hotspot or the router, driven by MainViewModel. Loading
    /// the window starts the scan (WinLoadedCommand), and a double click on a network joins it
    /// (SSIDMouseLeftButtonDownCommand); both commands take the window as parameter.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            this.DataContext = new MainViewModel();
            this.Loaded += MainWindow_Loaded;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ((MainViewModel)this.DataContext).WinLoadedCommand.Execute(new EventCommandParameter { Sender = sender, EventArgs = e, Parameter = this });
        }

        /// <summary>
        /// Each press is handed on; the command acts on the second press of a double click.
        /// </summary>
        private void SSID_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ((MainViewModel)this.DataContext).SSIDMouseLeftButtonDownCommand.Execute(new EventCommandParameter { Sender = sender, EventArgs = e, Parameter = this });
        }
    }
}
