using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Toolbar button placed before the others, used as the close button of the full-screen toolbars.
    /// </summary>
    public class ToolBarButtonBefore : Button
    {
    }
}
