using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Toolbar toggle for the magnifier.
    /// </summary>
    public class ToolBarMagnifierCheckBox : CheckBox
    {
    }
}
