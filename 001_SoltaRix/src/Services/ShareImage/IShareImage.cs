using System.Collections.Generic;

namespace SoltaRix.Services.ShareImage
{
    /// <summary>
    /// Uploads pictures for sharing and shows the link as a QR code.
    /// </summary>
    public interface IShareImage
    {
        void OpenQrWindow();

        /// <summary>
        /// Returns the share link, or an empty string when the upload failed.
        /// </summary>
        string ShareImages(List<string> waitUploadImageList);

        string CreateQr(string linkAddreass);

        void CloseQrWindow();
    }
}
