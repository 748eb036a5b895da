using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Toolbar button (rotate, zoom, fit screen); its look comes from the toolbar style.
    /// </summary>
    public class ToolBarButton : Button
    {
    }
}
