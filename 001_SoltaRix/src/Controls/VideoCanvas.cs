using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Surface that holds the video picture and the layers drawn over it. It sizes itself to its
    /// content, so the Viewbox around it can scale the video.
    /// </summary>
    public class VideoCanvas : Grid
    {
    }
}
