using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Toolbar tool choice; the boxes that hold several of them check the one of the current tool.
    /// </summary>
    public class ToolBarAIRadioBtn : RadioButton
    {
    }
}
