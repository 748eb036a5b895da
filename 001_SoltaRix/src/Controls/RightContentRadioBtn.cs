using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Radio button with its content on the right, used for the pen choices of PenStateSetBox.
    /// </summary>
    public class RightContentRadioBtn : RadioButton
    {
    }
}
