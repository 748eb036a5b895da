/*
 * Code-behind for a user control that only loads its XAML-defined content when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.Controls;
using SoltaRix.Models;
using LanleVel.Log;

namespace SoltaRix.Views.NavigationBar
{
    public partial class VisitorView : UserControl
    {
        public VisitorView()
        {
            InitializeComponent();
        }
    }

    
}
