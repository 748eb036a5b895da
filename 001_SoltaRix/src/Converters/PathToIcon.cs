/*
 * Builds a small thumbnail for a path on the calling thread and caches it by path in
 * ThreadResourseDic. Convert returns a plain object for a null path or special page keys, a
 * default picture icon for missing files, and the cached image on a hit; otherwise it creates,
 * caches and returns a new thumbnail while copying image data onto the FileModel. DeleteValue
 * drops a cache entry so the next conversion rebuilds it, and GetInstance returns the instance
 * stored in application resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoltaRix.Consts;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.TempFile;
using LanleVel.Log;

namespace SoltaRix.Converters
{
    [ValueConversion(typeof(string), typeof(ImageSource))]
    public class PathToIcon : IMultiValueConverter
    {
        /// <summary>
        ///     链接数据后台线程
        /// </summary>
        private BackgroundWorker loadImageThread;

        /// <summary>
        /// Public cache of finished thumbnails; a hit returns the same BitmapImage instance each
        /// time.
        /// </summary>
        public Dictionary<string, ImageSource> ThreadResourseDic = new Dictionary<string, ImageSource>();

        private List<string> threadResourseFileList = new List<string>();

        private static PathToIcon pathToIconConverter;

        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values[0] == null)
                    return new object();

                var path = values[0].ToString();
                FileModel file = null;
                // The FileModel is optional; with a single bound value the thumbnail is still
                // built and only the model updates are skipped.
                if (values.Length > 1)
                    file = values[1] as FileModel;

                if (path == ShopConsts.MergePageTypeA || path == ShopConsts.MergePageTypeB || path == ShopConsts.BookCover)
                    return new object();
                if (string.IsNullOrEmpty(path) ||
                    !File.Exists(path))
                {
                    if (file == null)
                        return new WriteableBitmap(FileTypeHelper.LoadDefaultThumbnail(FileTypeEnum.Picture) as BitmapSource);
                    // Type 1 models fall back to the shared image from FileToIconConverter.
                    if (file.ModelType == 1)
                        return FileToIconConverter.SrcImageSouce;
                    return new WriteableBitmap(FileTypeHelper.LoadDefaultThumbnail(FileTypeEnum.Picture) as BitmapSource);
                }

                if (ThreadResourseDic.ContainsKey(path))
                {
                    return ThreadResourseDic[path];
                }

                // The helper's result is opened as an image file, and that path is stored on the
                // model as ProcessThumbnailImage; the sizes below come from this image, not from
                // the original.
                var temp = ImageProcessHelper.IntPtrConvertImageSource(path,200,200);
                using (Image img = Image.FromFile(temp))
                {
                    var thumbnailWidth = 0;
                    var thumbnailHeight = 0;

                    // Images wider than 1.2 to 1 are fitted to width 120 and the rest to height
                    // 100, using integer division: 1600x900 gives 120x67 and 800x1000 gives
                    // 80x100.
                    if ((double)img.Width / img.Height > 1.2)
                    {
                        thumbnailWidth = 120;
                        thumbnailHeight = (img.Height * 120) / img.Width;
                    }
                    else
                    {
                        thumbnailHeight = 100;
                        thumbnailWidth = (img.Width * 100) / img.Height;
                    }
                    if (file != null)
                    {
                        file.Width = img.Width;
                        file.Height = img.Height;
                        file.ProcessThumbnailImage = temp;
                    }

                    var thumbnailImage = img.GetThumbnailImage(thumbnailWidth, thumbnailHeight, () => false, new IntPtr());

                    using (MemoryStream ms = new MemoryStream())
                    {
                        thumbnailImage.Save(ms, ImageFormat.Png);

                        BitmapImage bmpImage = new BitmapImage();
                        bmpImage.BeginInit();
                        bmpImage.StreamSource = ms;
                        // Decoding fixes the width at 100 and keeps the aspect ratio, and OnLoad
                        // reads the stream fully during EndInit so the stream can be disposed on
                        // return.
                        bmpImage.DecodePixelWidth = 100;
                        bmpImage.CacheOption = BitmapCacheOption.OnLoad;
                        bmpImage.EndInit();

                        thumbnailImage.Dispose();
                        ThreadResourseDic.Add(path, bmpImage);
                        return bmpImage;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and the binding receives null.
                LogHelper.LogError(e);
                return null;
            }
        }

        /// <summary>
        /// Caches the resource keyed PathToIcon so callers clear the same cache the bindings read.
        /// </summary>
        public static PathToIcon GetInstance()
        {
            if (pathToIconConverter == null)
                pathToIconConverter =
                    (PathToIcon)Application.Current.FindResource("PathToIcon");
            return pathToIconConverter;
        }

        public void DeleteValue(string path)
        {
            if (!string.IsNullOrEmpty(path) && ThreadResourseDic.ContainsKey(path))
                ThreadResourseDic.Remove(path);
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
