/*
 * Code-behind for the visualizer view, whose data context is the VisualizerViewModel taken from
 * the shared main view model. Its handlers do layout work that the bindings do not. They pin a
 * sub-camera control to the bottom-right corner of its canvas, reveal an inner folder grid on
 * hover, and create or remove an autofocus animation as a grid is shown or hidden.
 */
using System.Windows.Controls;
using SoltaRix.Controls;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.Visualizer;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.Views
{
    /// <summary>
    /// VisualizerView.xaml 的交互逻辑
    /// </summary>
    public partial class VisualizerView : UserControl
    {
        public VisualizerView()
        {
            InitializeComponent();
            VisualizerViewModel vm = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.VisualizerViewModel;
            DataContext = vm;
        }

        private void SBD_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Canvas cans = sender as Canvas;
            // The canvas's first child is assumed to be the sub-camera control.
            SubCameraContentControl cont = cans.Children[0] as SubCameraContentControl;
            // The top-left point is set so the control's far edge meets the canvas edge: an
            // 800-wide canvas and a 200-wide control give TopPointX 600.
            cont.TopPointX = cans.Width - cont.RealWidth;
            cont.TopPointY = cans.Height - cont.RealHeight;
        }

        private void SHFolderGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            // This only shows the grid; nothing in this file hides it again.
            InnerSHFolderGrid.Visibility = System.Windows.Visibility.Visible;
        }

        private void FousGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var grid = sender as Grid;
            // The branch tests the grid's own Visibility property, not the IsVisible value carried
            // by the event.
            if (grid.Visibility == System.Windows.Visibility.Visible)
            {
                var pGrid = grid.Parent as Grid;
                var gifImage = new GifImage();
                gifImage.Source = (string)Application.Current.Resources["AutoFocusGif"];
                // The gif is sized to the parent grid and then scaled to a quarter about its
                // centre, so a 400 by 300 parent shows it at about 100 by 75.
                gifImage.Width = pGrid.ActualWidth;
                gifImage.Height = pGrid.ActualHeight;
                gifImage.Stretch = Stretch.Uniform;
                gifImage.RenderTransformOrigin = new Point(0.5, 0.5);
                gifImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                gifImage.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                gifImage.RenderTransform = new ScaleTransform() { ScaleX = 0.25, ScaleY = 0.25 };
                grid.Children.Add(gifImage);
            }
            else
            {
                if (grid.Children.Count > 0)
                {
                    // Clearing on hide means each showing starts with a newly created animation.
                    grid.Children.Clear();
                }
            }
        }
    }
}
