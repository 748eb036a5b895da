/*
 * Exposes a settable normal ImageSource and a HoverSource image as two properties.
 */
using System.Windows.Media;

namespace SoltaRix.Services
{
    public interface IHoverSource
    {
        ImageSource Source { get; set; }
        ImageSource HoverSource { get; set; }
    }
}
