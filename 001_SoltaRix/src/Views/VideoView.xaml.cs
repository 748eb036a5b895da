/*
 * Code-behind for the video panel; its constructor only builds the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

using SoltaRix.Views.FullScreenWindows;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Views
{
    public partial class VideoView : UserControl
    {
        public VideoView()
        {
            InitializeComponent();


        }
    
    
    }

  }
