/*
 * Code-behind for a WPF window; the constructor builds the layout from the XAML, and this class
 * defines no other members.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using SoltaRix.Models;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// IRISRegisterWin.xaml 的交互逻辑
    /// </summary>
    public partial class IRISRegisterWin : Window
    {
        public IRISRegisterWin()
        {
            InitializeComponent();
        }
    }
}
