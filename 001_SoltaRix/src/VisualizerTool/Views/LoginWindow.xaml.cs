using SoltaRix.VisualizerTool.ViewModels;
using System.Windows;

namespace SoltaRix.VisualizerTool.Views
{
    /// <summary>
    /// Login dialog of a network camera; its DataContext is a LoginViewModel set by the caller.
    /// The password box cannot be bound, so its text is handed to the view model on confirm.
    /// </summary>
    public partial class LoginWindow : Window
    {
        public LoginWindow()
        {
            InitializeComponent();
        }

        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as LoginViewModel)?.Confirm(this, this.PwdBox.Password);
        }
    }
}
