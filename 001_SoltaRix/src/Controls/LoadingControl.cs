using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Turning arc shown while the video loads. Callers show it through Visibility; it turns once
    /// and then hides itself, so nothing of it stays over the picture.
    /// </summary>
    public class LoadingControl : UserControl
    {
        private readonly RotateTransform rotate = new RotateTransform();
        private AnimationClock turning;

        public LoadingControl()
        {
            Content = new Path
            {
                Data = Geometry.Parse("M 20,2 A 18,18 0 1 1 2,20"),
                Width = 40,
                Height = 40,
                Stroke = Brushes.Gray,
                StrokeThickness = 3,
                StrokeStartLineCap = PenLineCap.Round,
                StrokeEndLineCap = PenLineCap.Round,
                RenderTransformOrigin = new Point(0.5, 0.5),
                RenderTransform = rotate,
            };
            IsVisibleChanged += LoadingControl_IsVisibleChanged;
        }

        private void LoadingControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // A clock taken off the property may still complete; only the current one hides.
                turning = new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1)).CreateClock();
                turning.Completed += (s, a) => { if (s == turning) Visibility = Visibility.Hidden; };
                rotate.ApplyAnimationClock(RotateTransform.AngleProperty, turning);
            }
            else
            {
                // A null clock stops the turning, so a hidden control costs nothing.
                turning = null;
                rotate.ApplyAnimationClock(RotateTransform.AngleProperty, null);
            }
        }
    }
}
