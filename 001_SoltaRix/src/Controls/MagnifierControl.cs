/*
 * Provides a Canvas-based magnifier whose position and zoom come from dependency properties.
 * Changing MagnifierLeft or MagnifierTop moves the lens path and its border ellipse on the canvas.
 * It also shifts the Viewbox of the path's VisualBrush fill to the same coordinate, so the lens
 * and the area it shows move together. Changing MagnifierScale rewrites the ScaleTransform at the
 * head of that brush's relative TransformGroup. All three callbacks work through the shared
 * magnifierBoder field and do nothing while it is null. Width, element and rotation are stored
 * without callbacks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SoltaRix.Controls
{
    public class MagnifierControl : Canvas
    {
        /// <summary>
        /// Lens shape whose Fill must be a VisualBrush; the change callbacks read and rewrite that
        /// brush, and the cast throws for any other brush type.
        /// </summary>
        protected Path magnifierBoder;
        /// <summary>
        /// Outline that the position callbacks keep at the same canvas Left and Top as the lens
        /// path.
        /// </summary>
        protected Ellipse borderEllipse;
        protected Point startMovePoint;
        protected Rectangle rectangle = new Rectangle();

        public MagnifierControl()
        {

        }

        /// <summary>
        /// Stored with a default of 300 and no change callback, so setting it does not resize
        /// anything in this class.
        /// </summary>
        public static readonly DependencyProperty MagifierWidthProperty = DependencyProperty.Register(
            "MagifierWidth", typeof(double), typeof(MagnifierControl),
            new PropertyMetadata(300.0));

        public static readonly DependencyProperty MagnifierElementProperty = DependencyProperty.Register(
            "MagnifierElement", typeof(FrameworkElement), typeof(MagnifierControl),
            new PropertyMetadata());

        public static readonly DependencyProperty RotateProperty = DependencyProperty.Register(
            "Rotate", typeof(double), typeof(MagnifierControl),
            new PropertyMetadata(0.0));

        /// <summary>
        /// 放大镜左侧象素值
        /// </summary>
        public static readonly DependencyProperty MagnifierLeftProperty = DependencyProperty.Register(
            "MagnifierLeft", typeof(double), typeof(MagnifierControl),
            new PropertyMetadata(10.0, MagnifierLeftPropertyChanged));

        /// <summary>
        /// 放大镜顶部象素值
        /// </summary>
        public static readonly DependencyProperty MagnifierTopProperty = DependencyProperty.Register(
            "MagnifierTop", typeof(double), typeof(MagnifierControl),
            new PropertyMetadata(100.0, MagnifierTopPropertyChanged));

        /// <summary>
        /// 放大倍数
        /// </summary>
        public static readonly DependencyProperty MagnifierScaleProperty = DependencyProperty.Register(
            "MagnifierScale", typeof(double), typeof(MagnifierControl),
            new PropertyMetadata(2.0, MagnifierScalePropertyChanged));

        /// <summary>
        /// 放大镜的尺寸
        /// </summary>
        public double MagifierWidth
        {
            get { return (double)GetValue(MagifierWidthProperty); }
            set { SetValue(MagifierWidthProperty, value); }
        }


        /// <summary>
        /// 放大镜放大的素材
        /// </summary>
        public FrameworkElement MagnifierElement
        {
            get { return (FrameworkElement)GetValue(MagnifierElementProperty); }
            set { SetValue(MagnifierElementProperty, value); }
        }

        /// <summary>
        /// 放大镜的旋转角度
        /// </summary>
        public double Rotate
        {
            get { return (double)GetValue(RotateProperty); }
            set { SetValue(RotateProperty, value); }
        }

        /// <summary>
        /// 放大镜左侧象素值
        /// </summary>
        public double MagnifierLeft
        {
            get { return (double)GetValue(MagnifierLeftProperty); }
            set { SetValue(MagnifierLeftProperty, value); }
        }
        /// <summary>
        /// 放大镜顶部象素值
        /// </summary>
        public double MagnifierTop
        {
            get { return (double)GetValue(MagnifierTopProperty); }

            set { SetValue(MagnifierTopProperty, value); }
        }
        /// <summary>
        /// 放大倍数
        /// </summary>
        public double MagnifierScale
        {
            get { return (double)GetValue(MagnifierScaleProperty); }

            set { SetValue(MagnifierScaleProperty, value); }
        }

        /// <summary>
        /// WPF does not run this callback for the default of 10, so the lens only moves once a
        /// value is actually set. Example: setting 120 places the path and ellipse at Canvas.Left
        /// 120 and sets the brush Viewbox X to 120, keeping its Y, width and height.
        /// </summary>
        private static void MagnifierLeftPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MagnifierControl me = d as MagnifierControl;
            if (me == null) return;
            double val = (double)e.NewValue;

            if (me.magnifierBoder == null) return;
            VisualBrush brush = (VisualBrush)me.magnifierBoder.Fill;
            // Rect is a struct, so the copy is edited and then assigned back to Viewbox; changing
            // the copy alone would leave the brush as it was.
            Rect viewPort = brush.Viewbox;

            Canvas.SetLeft(me.magnifierBoder, val);
            Canvas.SetLeft(me.borderEllipse, val);
            viewPort.X = val;
            brush.Viewbox = viewPort;
        }
        /// <summary>
        /// Same steps as the left callback but on the vertical axis; the default of 100 is likewise
        /// not applied by the callback.
        /// </summary>
        private static void MagnifierTopPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MagnifierControl me = d as MagnifierControl;
            if (me == null) return;
            if (me.magnifierBoder == null) return;

            double val = (double)e.NewValue;
            VisualBrush brush = (VisualBrush)me.magnifierBoder.Fill;
            Rect viewPort = brush.Viewbox;

            Canvas.SetTop(me.magnifierBoder, val);
            Canvas.SetTop(me.borderEllipse, val);
            viewPort.Y = val;
            brush.Viewbox = viewPort;
        }

        /// <summary>
        /// Zoom works only when the brush's RelativeTransform is a TransformGroup whose first child
        /// is a ScaleTransform; otherwise the new value is silently dropped. Both axes get the same
        /// factor, so a value of 3 gives ScaleX = ScaleY = 3 and the lens keeps its proportions.
        /// </summary>
        private static void MagnifierScalePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MagnifierControl me = d as MagnifierControl;
            if (me == null) return;

            if (me.magnifierBoder == null) return;
            double val = (double)e.NewValue;

            var group = ((VisualBrush)me.magnifierBoder.Fill).RelativeTransform as TransformGroup;
            if (group == null) return;
            var st = group.Children[0] as ScaleTransform;
            if (st == null)
                return;
            st.ScaleX = val;
            st.ScaleY = val;
        }
    }
}
