using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Toggle of the white-board panel that opens the white-border state choices.
    /// </summary>
    public class WhiteBorderStatePopBox : CheckBox
    {
    }
}
