using System.Windows.Controls;
using System.Windows.Media;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Grid that holds a picture placed on the ink canvas: the image at index 0 and its cropper at
    /// index 1, moved by its RenderTransform, with its outline stroke in Tag.
    /// </summary>
    public class ImageGrid : Grid
    {
        /// <summary>
        /// The picture before any crop, so that a new crop starts again from the full picture.
        /// Null when the picture was never cropped.
        /// </summary>
        public ImageSource OrignalSource { get; set; }

        /// <summary>
        /// Rotation of the picture in degrees, kept so that a rebuilt grid gets the same angle.
        /// </summary>
        public double CurAngle { get; set; }
    }
}
