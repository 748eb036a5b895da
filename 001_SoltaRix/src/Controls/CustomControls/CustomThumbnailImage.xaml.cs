/*
 * An image control that shows a small PNG thumbnail of a file named by ImagePath. It scales the
 * picture into a box about 120 wide or 100 high, re-encodes it in memory and decodes it into a
 * BitmapImage. The source is cleared on every change. A null value, a missing file or any path
 * containing a comma leaves the control empty, and an exception is logged and swallowed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LanleVel.Log;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// CustomThumbnailImage
    /// </summary>
    public class CustomThumbnailImage : System.Windows.Controls.Image
    {

        public string ImagePath
        {
            get { return (string)GetValue(ImagePathProperty); }
            set { SetValue(ImagePathProperty, value); }
        }

        public static readonly DependencyProperty ImagePathProperty =
            DependencyProperty.Register("ImagePath", typeof(string), typeof(CustomThumbnailImage),
            new PropertyMetadata(string.Empty, ImagePathChanged));

        private static void ImagePathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                CustomThumbnailImage thisImage = d as CustomThumbnailImage;
                if (thisImage == null)
                {
                    return;
                }
                thisImage.Source = null;
                if (e.NewValue == null)
                {
                    return;
                }
                var str = e.NewValue.ToString();
                // A path containing a comma is treated as not loadable and skipped, so the control
                // stays blank.
                if (str.Contains(","))
                {
                    return;
                }
                if (!File.Exists(str))
                {
                    return;
                }
                using (System.Drawing.Image oldImage = System.Drawing.Image.FromFile(str))
                {
                    int width = 0;
                    int height = 0;
                    // Images wider than 1.2 times their height are fitted to a width of 120, and
                    // all others to a height of 100. For example, 1920x1080 (ratio 1.78) gives
                    // 120x67 from 1080*120/1920, and 800x1000 gives 80x100. Integer division
                    // truncates each result.
                    if ((((float)oldImage.Width) / ((float)oldImage.Height)) > 1.2)
                    {
                        width = 120;
                        height = oldImage.Height * 120 / oldImage.Width;
                    }
                    else
                    {
                        height = 100;
                        width = oldImage.Width * 100 / oldImage.Height;
                    }
                    System.Drawing.Image image = oldImage.GetThumbnailImage(width, height, new System.Drawing.Image.GetThumbnailImageAbort(() => false), IntPtr.Zero);
                    using (var img = new MemoryStream())
                    {
                        image.Save(img, System.Drawing.Imaging.ImageFormat.Png);
                        img.Position = 0;
                        BitmapImage bImg = new BitmapImage();
                        bImg.BeginInit();
                        bImg.StreamSource = img;
                        // The decode width is fixed at 100, so the 120-wide thumbnail is decoded
                        // 100 pixels wide. When only the width is set, the height is scaled to
                        // keep the aspect ratio.
                        bImg.DecodePixelWidth = 100;
                        // OnLoad reads all the pixels during EndInit, so the bitmap stays usable
                        // after the using block disposes the memory stream.
                        bImg.CacheOption = BitmapCacheOption.OnLoad;
                        bImg.EndInit();
                        thisImage.Source = bImg;
                        image.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        public void Dispose()
        {
        }

    }
}
