using System.Windows;
using VisualizerTool.Enums;

namespace VisualizerTool
{
    /// <summary>
    /// Start window: the user picks how the camera is connected. USB needs no search, so the main
    /// program is told at once (window message with 0, the number the main program uses for a
    /// wired device); AP and STA store the mode in App.WifiMode and open the Wi-Fi window.
    /// </summary>
    public partial class SelectTypeWin : Window
    {
        public SelectTypeWin()
        {
            InitializeComponent();
        }

        private void USBBtn_Click(object sender, RoutedEventArgs e)
        {
            MessageHelper.SendMessage(App.MainAppWindowName, 0, "");
            this.Close();
        }

        private void APBtn_Click(object sender, RoutedEventArgs e)
        {
            OpenMainWindow(WifiMode.AP);
        }

        private void STABtn_Click(object sender, RoutedEventArgs e)
        {
            OpenMainWindow(WifiMode.STA);
        }

        private void OpenMainWindow(WifiMode mode)
        {
            App.WifiMode = mode;
            new MainWindow().Show();
            this.Close();
        }
    }
}
