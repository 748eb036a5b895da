using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Toolbar toggle; callers read and reset IsChecked.
    /// </summary>
    public class ToolBarCheckBox : CheckBox
    {
    }
}
