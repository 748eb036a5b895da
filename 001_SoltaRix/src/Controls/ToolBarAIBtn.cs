using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Toolbar button of the BelsaNex view (quit).
    /// </summary>
    public class ToolBarAIBtn : Button
    {
    }
}
