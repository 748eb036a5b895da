using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Toolbar toggle for the spotlight.
    /// </summary>
    public class SpotLightBox : CheckBox
    {
    }
}
