using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Toolbar toggle for the curtain.
    /// </summary>
    public class CurTainBox : CheckBox
    {
    }
}
