/*
 * Code-behind for the full-screen window; it only loads its markup-defined content in the
 * constructor and has no behaviour of its own here.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using SoltaRix.Controls;
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using LanleVel.Controls.Transforms;
using LanleVel.Controls.Transforms.Controllers;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Views
{
    /// <summary>
    /// FullScreenWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FullScreenWindow
    {
        public FullScreenWindow()
        {
            InitializeComponent();
        }
    }
}
