/*
 * Code-behind for a window; its constructor only builds the content defined in its XAML.
 */
using SoltaRix.ViewModels.SubWindows;
using System.Windows;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// TTSWaringWin.xaml 的交互逻辑
    /// </summary>
    public partial class TTSWaringWin : Window
    {
        public TTSWaringWin()
        {
            InitializeComponent();
        }
    }
}
