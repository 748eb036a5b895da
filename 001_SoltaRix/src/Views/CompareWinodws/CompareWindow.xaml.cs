/*
 * Code-behind for a compare window whose constructor only loads its XAML markup; the class defines
 * no other behavior.
 */
using SoltaRix.Views.SubWindows;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.CompareWinodws
{
    /// <summary>
    /// CompareWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CompareWindow : Window
    {
        public CompareWindow()
        {
            InitializeComponent();
        }
    }
}
