using System.Windows;

namespace SoltaRix.Services.SubWindows
{
    /// <summary>
    /// The JPG quality setting: whether the settings dialog shows it, and the quality it gives.
    /// </summary>
    public interface IJPGCompression
    {
        Visibility GetJPGCompressionSetting();

        /// <summary>
        /// JPEG quality, 1 to 100.
        /// </summary>
        int GetJPGCompressionValue();
    }
}
