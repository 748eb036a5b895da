using System.Windows;

namespace LanleVel.Controls.Transforms.Helpers
{
    public static class FitSizeHelper
    {
        /// <summary>
        /// The largest size with the content's aspect ratio that fits inside the container.
        /// </summary>
        public static Size FitSize(Size container, Size content)
        {
            double rate = System.Math.Min(container.Width / content.Width, container.Height / content.Height);
            return new Size(content.Width * rate, content.Height * rate);
        }
    }
}
