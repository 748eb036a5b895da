/*
 * Loads the file-type preview icons from image resources in the ShopResource assembly, addressed
 * by pack URIs, and exposes each as a static ImageSource. All ten properties are assigned in the
 * static constructor, so every icon is loaded once, before any property is first read. The setters
 * are public, so any code can swap an icon for the whole process.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SoltaRix.Consts
{
    public static class DefaultThumbnails
    {
        /// <summary>
        /// A static constructor runs once per application domain, before the first access to any
        /// member. A reader therefore always sees an assigned image unless code has since set the
        /// property to something else.
        /// </summary>
        static DefaultThumbnails()
        {
            PictureThumbnail = new BitmapImage(new Uri("pack://application:,,,/ShopResource;component/Images/FilePreview/picture.png"));
            ExcelThumbnail = new BitmapImage(new Uri("pack://application:,,,/ShopResource;component/Images/FilePreview/excel.png"));
            PDFThumbnail = new BitmapImage(new Uri("pack://application:,,,/ShopResource;component/Images/FilePreview/pdf.png"));
            PPTThumbnail = new BitmapImage(new Uri("pack://application:,,,/ShopResource;component/Images/FilePreview/ppt.png"));
            VideoThumbnail = new BitmapImage(new Uri("pack://application:,,,/ShopResource;component/Images/FilePreview/video.png"));
            WordThumbnail = new BitmapImage(new Uri("pack://application:,,,/ShopResource;component/Images/FilePreview/word.png"));
            TextThumbnail = new BitmapImage(new Uri("pack://application:,,,/ShopResource;component/Images/FilePreview/text.png"));
            ErrorThumbnail = new BitmapImage(new Uri("pack://application:,,,/ShopResource;component/Images/FilePreview/error.png"));
            // Only this icon points to a .jpg resource; the other nine use .png.
            EPubThumbnail = new BitmapImage(new Uri("pack://application:,,,/ShopResource;component/Images/FilePreview/epub.jpg"));
            MP3Thumbnail = new BitmapImage(new Uri("pack://application:,,,/ShopResource;component/Images/FilePreview/mp3.png"));
        }


        /// <summary>
        /// This is a plain auto-property on a static class. Assigning it replaces the icon for
        /// every caller that reads it afterwards, but images already handed out are not changed.
        /// </summary>
        public static ImageSource MP3Thumbnail
        {
            get;
            set;
        }

        public static ImageSource PictureThumbnail
        {
            get;
            set;
        }

        public static ImageSource EPubThumbnail
        {
            get;
            set;
        }

        public static ImageSource TextThumbnail
        {
            get;
            set;
        }

        public static ImageSource ExcelThumbnail
        {
            get;
            set;
        }

        public static ImageSource PDFThumbnail
        {
            get;
            set;
        }

        public static ImageSource PPTThumbnail
        {
            get;
            set;
        }

        public static ImageSource VideoThumbnail
        {
            get;
            set;
        }

        public static ImageSource WordThumbnail
        {
            get;
            set;
        }

        public static ImageSource ErrorThumbnail
        {
            get;
            set;
        }


    }
}
