/*
 * Code-behind for a user control whose constructor only loads its XAML markup; the class adds no
 * behavior of its own.
 */
using SoltaRix.Controls;
using SoltaRix.EventHandlers.BookEdit;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SoltaRix.Views.BookEditWindows
{
    /// <summary>
    /// BookMessageViewer.xaml 的交互逻辑
    /// </summary>
    public partial class BookMessageViewer : UserControl
    {
        public BookMessageViewer()
        {
            InitializeComponent();
        }
    }
}
