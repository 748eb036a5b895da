using System.Windows.Controls;

namespace SoltaRix.Views.BelsaNex
{
    /// <summary>
    /// Small preview window of the BelsaNex main view.
    /// </summary>
    public class VideoPreviewer : UserControl
    {
    }
}
