/*
 * Two-pane splitter control that holds its split as a ratio in PercentRate, which defaults to 0.5.
 * After each drag of the grid splitter, the ratio is recomputed as the left pane's width over the
 * whole control's width. LineWidth sets the stroke thickness of the drawn line and sizes the back
 * border at eighteen times that value.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// VerticalSplitter.xaml 的交互逻辑
    /// </summary>
    public partial class VerticalSplitter : UserControl
    {
        public static readonly DependencyProperty PercentRateProperty = DependencyProperty.Register("PercentRate", typeof(double), typeof(VerticalSplitter), new PropertyMetadata(0.5, PercentRatePropertyChangedCallback));

        public double PercentRate
        {
            get { return (double)GetValue(PercentRateProperty); }
            set { this.SetValue(PercentRateProperty, value); }
        }

        private static void PercentRatePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var splitter = d as VerticalSplitter;
            double rate = (double)e.NewValue;

            // Values of 0 or less and 1 or more leave the callback at once; only values strictly
            // between 0 and 1 reach the write-back below.
            if(rate <=0 || rate>=1)
            {
                return;
            }

            splitter.PercentRate = (double)e.NewValue;
        }

        public static readonly DependencyProperty LineWidthProperty = DependencyProperty.Register("LineWidth", typeof(double), typeof(VerticalSplitter), new PropertyMetadata(0.0, new PropertyChangedCallback(LineWidthChanged)));

        public double LineWidth
        {
            get { return (double)GetValue(LineWidthProperty); }
            set { SetValue(LineWidthProperty, value); }
        }

        private static void LineWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var self = d as VerticalSplitter;
            if (self == null) return;
            self.Splitter.StrokeThickness = (double)e.NewValue;
            // Example: a LineWidth of 2 gives a stroke of 2 and a back border 36 wide.
            self.BackBorder.Width = (double)e.NewValue * 18.0;
        }

        public VerticalSplitter()
        {
            InitializeComponent();
        }

        private void GridSplitter_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // Example: a left pane 300 wide in a 1000-wide control gives a PercentRate of 0.3,
            // which then passes through the change callback.
            PercentRate = this.Left.ActualWidth / this.ActualWidth;
        }
    }
}
