/*
 * Exposes normal and disabled images, plus hover and press colours as SolidColorBrush properties,
 * all of them settable.
 */
using System.Windows.Media;

namespace SoltaRix.Services
{
    public interface IHoverSourceBrush
    {
        ImageSource Source { get; set; }
        ImageSource DisabledSource { get; set; }
        SolidColorBrush HoverSource { get; set; }
        SolidColorBrush PressSource { get; set; }
    }
}
