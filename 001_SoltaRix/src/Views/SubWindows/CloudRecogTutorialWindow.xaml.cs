/*
 * WPF window that builds its XAML layout and exposes a nullable flag that callers can read after
 * the window closes.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;
using SoltaRix.ViewModels;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// CloudRecogTutorialWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CloudRecogTutorialWindow : Window
    {
        /// <summary>
        /// Starts as null, and nothing in this class assigns it.
        /// </summary>
        public bool? IsNotShowAgain { get; set; }

        public CloudRecogTutorialWindow()
        {
            InitializeComponent();
        }
    }
}
