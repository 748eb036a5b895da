/*
 * Code-behind for a folder view control that only loads its markup-defined content in the
 * constructor and adds no behaviour here.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.Controls;
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.ViewModels;
using LanleVel.Log;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Views
{
    /// <summary>
    /// FullFolderView.xaml 的交互逻辑
    /// </summary>
    public partial class FullFolderView : UserControl
    {
        public FullFolderView()
        {
            InitializeComponent();
        }
    }
}
