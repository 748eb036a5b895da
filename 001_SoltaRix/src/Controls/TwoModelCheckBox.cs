using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Toggle between two modes (play and pause); callers reset IsChecked.
    /// </summary>
    public class TwoModelCheckBox : CheckBox
    {
    }
}
