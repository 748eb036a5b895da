/*
 * Draws a scrolling volume trace. Each time IsVolumeChange turns true, the inner AudioCanvas
 * shifts left by a thirtieth of the control's width, and a new vertical green line is added at the
 * right edge, centred on the middle and sized by Volumn. Volumn has no callback of its own and is
 * read only at that moment, so callers set Volumn first and then raise IsVolumeChange. WPF calls a
 * change callback only when the value actually changes, so the flag must go back to false before
 * the next sample. Turning IsRuning false removes every drawn line.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SoltaRix.Controls
{
    /// <summary>
    /// AudioPlot.xaml 的交互逻辑
    /// </summary>
    public partial class AudioPlot : Canvas
    {
        public AudioPlot()
        {
            InitializeComponent();

            // Both change callbacks cast RenderTransform to MatrixTransform, so it must be a
            // MatrixTransform before any property changes; the scroll offset is kept in its
            // matrix.
            AudioCanvas.RenderTransform = new MatrixTransform();
            BrushConverter bc = new BrushConverter();
            // Default stroke for new lines. The field is public, but each line takes the brush
            // when it is created, so replacing the field affects only lines added afterwards.
            lineStroke = (Brush)bc.ConvertFromString("#0AFF11");
        }

        //每个单位的高度
        public const double VUnit = 4;

        //线条颜色
        public Brush lineStroke;

        /// <summary>
        /// 依赖项，是否正在运行
        /// </summary>
        public static readonly DependencyProperty IsRuningProperty =
            DependencyProperty.Register("IsRuning", typeof(bool), typeof(AudioPlot),
                new FrameworkPropertyMetadata(false, IsRundingChanged));

        public static readonly DependencyProperty VolumnProperty =
            DependencyProperty.Register("Volumn", typeof(double), typeof(AudioPlot));

        public static readonly DependencyProperty IsVolumeChangeProperty =
            DependencyProperty.Register("IsVolumeChange", typeof(bool), typeof(AudioPlot),
                    new FrameworkPropertyMetadata(false, VolumnChanged));

        public bool IsRuning
        {
            get => (bool)GetValue(IsRuningProperty);
            set => SetValue(IsRuningProperty, value);
        }

        /// <summary>
        /// 是否正在运行更改时，清除原有数据
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void IsRundingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AudioPlot ap)
            {
                // Only the change to false clears; switching to true draws nothing by itself.
                if ((bool)e.NewValue == false)
                {
                    ap.AudioCanvas.Children.Clear();
                    var transformGroup = ap.AudioCanvas;
                    var matrix = ((MatrixTransform)transformGroup.RenderTransform).Matrix;
                    matrix.Translate(matrix.OffsetX, 0);
                    ((MatrixTransform)transformGroup.RenderTransform).Matrix = matrix;
                }
            }
        }

        public double Volumn
        {
            get => (double)GetValue(VolumnProperty);
            set => SetValue(VolumnProperty, value);
        }

        public bool IsVolumeChange
        {
            get => (bool)GetValue(IsVolumeChangeProperty);
            set => SetValue(IsVolumeChangeProperty, value);
        }

        private static void VolumnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AudioPlot ap)
            {
                // The drop back to false is ignored here; it only re-arms the property so that the
                // next true counts as a change.
                if ((bool)e.NewValue == true)
                {
                    var dealVolume = (double)ap.Volumn;

                    //线条位移
                    var transformGroup = ap.AudioCanvas;
                    var matrix = ((MatrixTransform)transformGroup.RenderTransform).Matrix;
                    matrix.Translate(-ap.ActualWidth / 30, 0);
                    ((MatrixTransform)transformGroup.RenderTransform).Matrix = matrix;

                    // Places the line in untransformed canvas coordinates so it lands just past
                    // the right edge after the shift: with width 300, after the first sample
                    // OffsetX is -10, so tagX = 0.1 + 10 + 300 = 310.1, drawn at 300.1.
                    double tagX = 0.1 - (ap.AudioCanvas.RenderTransform as MatrixTransform).Matrix.OffsetX + ap.ActualWidth;
                    //控件正中开始
                    var beginY = ap.ActualHeight / 2 - VUnit * (dealVolume / 2);
                    // Together with beginY, centres a line of length VUnit × volume on the middle:
                    // ActualHeight 100 and volume 10 give 50 ∓ 20, so the line runs from 30 to 70.
                    var endY = ap.ActualHeight / 2 + VUnit * (dealVolume / 2);
                    Line line = new Line();
                    line.Stroke = ap.lineStroke;
                    line.StrokeThickness = 1;
                    line.X1 = tagX;
                    line.Y1 = beginY;
                    line.X2 = tagX;
                    line.Y2 = endY;
                    ap.AudioCanvas.Children.Add(line);
                }
            }
        }
    }
}
