using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Round close mark: a circle with a cross, sized by the caller through Width and Height. The
    /// owner handles the click.
    /// </summary>
    public class CloseEllapse : Grid
    {
        public CloseEllapse()
        {
            Cursor = Cursors.Hand;
            Children.Add(new Ellipse { Fill = Brushes.White, Stroke = Brushes.Red, StrokeThickness = 1 });
            Children.Add(new Path
            {
                Data = Geometry.Parse("M 0,0 L 1,1 M 1,0 L 0,1"),
                Stretch = Stretch.Fill,
                Stroke = Brushes.Red,
                StrokeThickness = 1.5,
                Margin = new Thickness(3),
            });
        }
    }
}
