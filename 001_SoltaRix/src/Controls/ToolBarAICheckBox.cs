using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Toolbar toggle of the BelsaNex view; the view checks and unchecks it to open and close the menu.
    /// </summary>
    public class ToolBarAICheckBox : CheckBox
    {
    }
}
