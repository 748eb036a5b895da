/*
 * Supplies shared preview images for file types, loaded once from pack URIs in the ShopResource
 * assembly. The static constructor runs before the first use of any property and fills all nine;
 * the public setters let any caller replace an image for every later reader.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SoltaRix.OCR.Consts
{
    public static class OCRDefaultThumbnails
    {
        /// <summary>
        /// If any BitmapImage here throws, the type fails to initialize and every later access to
        /// it throws TypeInitializationException.
        /// </summary>
        static OCRDefaultThumbnails()
        {
            // These images are not frozen here, so they belong to the thread that first touches
            // this class and other threads cannot use them.
            PictureThumbnail =
                new BitmapImage(new Uri(@"pack://application:,,,/ShopResource;component/Images/FilePreview/picture.png"));
            ExcelThumbnail =
                new BitmapImage(new Uri(@"pack://application:,,,/ShopResource;component/Images/FilePreview/excel.png"));
            PDFThumbnail =
                new BitmapImage(new Uri(@"pack://application:,,,/ShopResource;component/Images/FilePreview/pdf.png"));
            PPTThumbnail =
                new BitmapImage(new Uri(@"pack://application:,,,/ShopResource;component/Images/FilePreview/ppt.png"));
            VideoThumbnail =
                new BitmapImage(new Uri(@"pack://application:,,,/ShopResource;component/Images/FilePreview/video.png"));
            WordThumbnail =
                new BitmapImage(new Uri(@"pack://application:,,,/ShopResource;component/Images/FilePreview/word.png"));
            TextThumbnail =
                new BitmapImage(new Uri(@"pack://application:,,,/ShopResource;component/Images/FilePreview/text.png"));
            ErrorThumbnail =
                           new BitmapImage(new Uri(@"pack://application:,,,/ShopResource;component/Images/FilePreview/error.png"));
            // The EPub image is a .jpg; the others are .png.
            EPubThumbnail =
                new BitmapImage(new Uri(@"pack://application:,,,/ShopResource;component/Images/FilePreview/epub.jpg"));
        }

        public static ImageSource PictureThumbnail { get; set; }

        public static ImageSource EPubThumbnail { get; set; }

        public static ImageSource TextThumbnail { get; set; }

        public static ImageSource ExcelThumbnail { get; set; }

        public static ImageSource PDFThumbnail { get; set; }

        public static ImageSource PPTThumbnail { get; set; }

        public static ImageSource VideoThumbnail { get; set; }

        public static ImageSource WordThumbnail { get; set; }

        public static ImageSource ErrorThumbnail { get; set; }
    }
}
