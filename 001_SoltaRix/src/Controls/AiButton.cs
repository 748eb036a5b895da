using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Page button of PageSelector; the selector clears its Command when disposed.
    /// </summary>
    public class AiButton : Button
    {
    }
}
