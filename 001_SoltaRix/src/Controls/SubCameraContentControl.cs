using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Holder of the sub-camera picture on a Canvas. TopPointX and TopPointY are its top-left
    /// point on that Canvas; RealWidth and RealHeight are its size as shown, after its
    /// RenderTransform.
    /// </summary>
    public class SubCameraContentControl : ContentControl
    {
        public static readonly DependencyProperty TopPointXProperty =
            DependencyProperty.Register("TopPointX", typeof(double), typeof(SubCameraContentControl),
                new FrameworkPropertyMetadata(0.0, (d, e) => Canvas.SetLeft((UIElement)d, (double)e.NewValue)));

        public static readonly DependencyProperty TopPointYProperty =
            DependencyProperty.Register("TopPointY", typeof(double), typeof(SubCameraContentControl),
                new FrameworkPropertyMetadata(0.0, (d, e) => Canvas.SetTop((UIElement)d, (double)e.NewValue)));

        public double TopPointX
        {
            get { return (double)GetValue(TopPointXProperty); }
            set { SetValue(TopPointXProperty, value); }
        }

        public double TopPointY
        {
            get { return (double)GetValue(TopPointYProperty); }
            set { SetValue(TopPointYProperty, value); }
        }

        public double RealWidth
        {
            get { return RenderTransform.TransformBounds(new Rect(RenderSize)).Width; }
        }

        public double RealHeight
        {
            get { return RenderTransform.TransformBounds(new Rect(RenderSize)).Height; }
        }
    }
}
