using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Tool choice of the white-board panel for area capture, in the same group as the select and
    /// pen tools.
    /// </summary>
    public class AreaCaptureSetBox : RadioButton
    {
    }
}
