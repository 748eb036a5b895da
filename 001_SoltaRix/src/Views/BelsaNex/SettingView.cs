using System.Windows.Controls;

namespace SoltaRix.Views.BelsaNex
{
    /// <summary>
    /// Settings panel of the BelsaNex main view.
    /// </summary>
    public class SettingView : UserControl
    {
    }
}
