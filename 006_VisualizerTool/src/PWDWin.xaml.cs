using System.Windows;

namespace VisualizerTool
{
    /// <summary>
    /// Asks for the password of the Wi-Fi network the user double-clicked. Confirming stores it
    /// in App.PWD and closes the dialog with true; closing it otherwise gives false.
    /// </summary>
    public partial class PWDWin : Window
    {
        public PWDWin()
        {
            InitializeComponent();
        }

        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            App.PWD = this.PwdBox.Password;
            this.DialogResult = true;
        }
    }
}
