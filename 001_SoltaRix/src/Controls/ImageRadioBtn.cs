using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Radio button of the white-board panels (show and hide).
    /// </summary>
    public class ImageRadioBtn : RadioButton
    {
    }
}
