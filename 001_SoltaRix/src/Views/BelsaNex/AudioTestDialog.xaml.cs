using System.Windows;

namespace SoltaRix.Views.BelsaNex
{
    /// <summary>
    /// Audio test dialog. Its DataContext is an AudioTestViewModel, set by the caller; the Exit
    /// command gets this window as its parameter and closes it.
    /// </summary>
    public partial class AudioTestDialog : Window
    {
        public AudioTestDialog()
        {
            InitializeComponent();
        }
    }
}
