/*
 * Produces thumbnails for file entries in a WPF multi-binding, returning a default type icon at
 * once and loading real picture thumbnails later on a background worker. Convert records each
 * path's FileModel in iconDic, and GetWriteableBitmap puts a placeholder for each picture in
 * threadResourseDic and queues the path in threadResourseFileList. The worker takes queued paths
 * one at a time, builds the thumbnail on the UI thread through the dispatcher, replaces the cache
 * entry and raises PropertyChanged for Path on the model, so the binding converts again and
 * receives the cached image. DeleteValue and UpdateImageCache act on the instance returned by
 * GetInstance, which is the one stored in application resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.TempFile;
using LanleVel.Log;

namespace SoltaRix.Converters
{
    public class FileToIconConverter : IMultiValueConverter
    {
        #region # 字段

        public static ImageSource SubSrcImageSource;
        /// <summary>
        /// Shared image returned for models whose ModelType is 1 when the path is empty or while a
        /// picture thumbnail is still loading.
        /// </summary>
        public static ImageSource SrcImageSouce { get; private set; }

        private static bool isSetting { get; set; }

        /// <summary>
        /// Replaces SrcImageSouce only when isSetting is false; otherwise the new image is dropped
        /// and only a log line is written.
        /// </summary>
        public static void SetSrcImageSouce(ImageSource image)
        {
            if (!isSetting)
            {
                isSetting = true;
                SrcImageSouce = image;
                isSetting = false;
            }
            else
            {
                LogHelper.LogInfo("SetSrcImageSouce is Bus");
            }
        }

        #endregion

        /// <summary>
        ///     链接数据后台线程
        /// </summary>
        private BackgroundWorker loadImageThread;

        /// <summary>
        ///     进入方法查询符合要求的bool值。防止双击点击删除图片时进入方法抛出错误
        /// </summary>
        public static bool IsDeleteing;

        /// <summary>
        /// Instance cached by GetInstance.
        /// </summary>
        private static FileToIconConverter fileToIconConverter;

        /// <summary>
        /// Queue of picture paths waiting for the worker; Convert and the worker both lock on the
        /// list itself when changing it.
        /// </summary>
        private List<string> threadResourseFileList = new List<string>();

        /// <summary>
        /// Thumbnail cache keyed by path: it holds the default icon until the worker stores the
        /// real thumbnail under the same key.
        /// </summary>
        private Dictionary<string, ImageSource> threadResourseDic = new Dictionary<string, ImageSource>();

        /// <summary>
        /// FileModel for each path seen by Convert; the first model added for a path is kept, and
        /// the worker removes the entry once that path's thumbnail has been scheduled.
        /// </summary>
        private Dictionary<string, FileModel> iconDic = new Dictionary<string, FileModel>();

        /// <summary>
        /// values[0] is the file path and values[1] its FileModel; without a model nothing is
        /// shown.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var path = values[0] as string;
            var fileModel = values[1] as FileModel;
            if (fileModel == null)
                return null;

            //没有参数，显示缺省图
            if (string.IsNullOrEmpty(path))
            {
                // Type 1 models get the shared SrcImageSouce; any other model gets a copy of the
                // default picture icon.
                if (fileModel.ModelType == 1)
                    return SrcImageSouce;

                return new WriteableBitmap(FileTypeHelper.LoadDefaultThumbnail(FileTypeEnum.Picture) as BitmapSource);
            }

            // The model must be in iconDic before GetWriteableBitmap runs, because it reads the
            // model by path.
            AddValueToIconDir(path, fileModel);
            return GetWriteableBitmap(path, fileModel);
        }

        private void AddValueToIconDir(string path, FileModel fileModel)
        {
            lock (iconDic)
            {
                if (!iconDic.ContainsKey(path))
                    iconDic.Add(path, fileModel);
            }
        }

        private ImageSource GetWriteableBitmap(string path, FileModel fileModel)
        {
            //获取资源字典的缩略图
            if (!threadResourseDic.ContainsKey(path))
            {
                // Only the first conversion of a picture path reaches this point; non-picture
                // paths are never cached, so their type is checked again on every conversion.
                var type = FileTypeHelper.CheckFileType(path);
                // IsImage is set on the model stored in iconDic, which may be an earlier model for
                // the same path.
                iconDic[path].IsImage = type == FileTypeEnum.Picture;

                var bitmap = new WriteableBitmap(FileTypeHelper.LoadDefaultThumbnail(type) as BitmapSource);
                //另外加载线程加载加载真实图片
                if (iconDic[path].IsImage)
                {
                    lock (threadResourseFileList)
                    {
                        // The placeholder is cached before the path is queued, so repeated
                        // conversions return it until the worker replaces it.
                        threadResourseDic.Add(path, bitmap);
                        threadResourseFileList.Add(path);
                    }

                    StartBackgroundWorker();
                    // While the thumbnail loads, type 1 models show SrcImageSouce instead of the
                    // type icon.
                    if (fileModel.ModelType != 1)
                        return bitmap;
                    else return SrcImageSouce;
                }
                else // 设置缺省图
                {
                    return bitmap;
                }
            }

            // An existing entry, whether placeholder or finished thumbnail, is returned as a new
            // WriteableBitmap copied from it, not as the cached object itself.
            return new WriteableBitmap(threadResourseDic[path] as BitmapSource);
        }

        /// <summary>
        /// Creates the worker on first use and restarts it only when it has stopped; DoWork keeps
        /// looping after each path, so later calls normally find it busy and only the newly queued
        /// path matters.
        /// </summary>
        private void StartBackgroundWorker()
        {
            if (loadImageThread == null)
            {
                loadImageThread = new BackgroundWorker();
                loadImageThread.DoWork += LoadImageThread_DoWork;
                loadImageThread.WorkerSupportsCancellation = true;
                loadImageThread.RunWorkerAsync();
            }
            else
            {
                if (!loadImageThread.IsBusy)
                    loadImageThread.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Polls the queue every 500 ms and pauses while IsDeleteing is true; handled paths
        /// continue without the sleep, so a backlog drains back to back. A failure on one path is
        /// logged and the loop moves on.
        /// </summary>
        private void LoadImageThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                if (threadResourseFileList.Count > 0 && !IsDeleteing)
                {
                    var waitHandlePath = string.Empty;
                    lock (threadResourseFileList)
                    {
                        // Paths are handled in the order they were queued.
                        waitHandlePath = threadResourseFileList[0];
                        threadResourseFileList.Remove(waitHandlePath);
                    }

                    var file = iconDic[waitHandlePath];
                    Image srcImage = null, thumbnailImage = null;
                    try
                    {
                        // A missing file is dropped from the queue with no thumbnail, leaving the
                        // default icon in the cache.
                        if (string.IsNullOrEmpty(waitHandlePath) || !File.Exists(waitHandlePath))
                            continue;


                        var path = waitHandlePath;
                        srcImage = new Bitmap(path);
                        int width, height;
                        using (var fs = FileHelper.ReadFileOpen(path))
                        {
                            // An empty file leaves the loop through break, which ends DoWork; the
                            // next StartBackgroundWorker call starts it again.
                            if (fs.Length == 0)
                                break;

                            // The original width and height are read from a separate stream so
                            // FitScreenSizeHelper.FitMethod can size the thumbnail from them.
                            var img = Image.FromStream(fs);
                            width = img.Width;
                            height = img.Height;
                            fs.Dispose();
                            img.Dispose();
                        }

                        var size = FitScreenSizeHelper.FitMethod(width, height);
                        // The abort callback and callback data are required by GetThumbnailImage
                        // but are not used here.
                        thumbnailImage = srcImage.GetThumbnailImage(size.Width, size.Height, () => false, new IntPtr());

                        // The BitmapImage is built on the UI thread so the cached ImageSource
                        // belongs to the thread that renders it; BeginInvoke does not wait, so the
                        // worker goes on while this runs.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            //缩略图转为ImageSource并加载
                            using (var ms = new MemoryStream())
                            {
                                thumbnailImage.Save(ms, ImageFormat.Png);
                                var bmpImage = new BitmapImage();
                                bmpImage.BeginInit();
                                bmpImage.StreamSource = ms;
                                // Only the width is fixed at 80 pixels, so decoding keeps the
                                // aspect ratio; OnLoad reads the whole stream during EndInit,
                                // which lets the stream be disposed right after.
                                bmpImage.DecodePixelWidth = 80;
                                bmpImage.CacheOption = BitmapCacheOption.OnLoad;
                                bmpImage.EndInit();

                                threadResourseDic[waitHandlePath] = bmpImage;
                                thumbnailImage.Dispose();
                                srcImage.Dispose();
                                ms.Dispose();
                            }

                            // Raising Path makes the binding call Convert again, which now finds
                            // the real thumbnail in threadResourseDic.
                            file.RaisePropertyChanged("Path");
                        }));


                        lock (iconDic)
                        {
                            // Removal runs right after scheduling, possibly before the UI
                            // callback; the callback uses the captured model, not iconDic.
                            iconDic.Remove(waitHandlePath);
                        }
                        continue;
                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogError(ex);
                        continue;
                    }
                }

                Thread.Sleep(500);
            }
        }

        public static void UpdateValue(string name)
        {
        }

        public static void UpdateKey(string name, string newName)
        {
        }

        /// <summary>
        /// Takes the converter from application resources under the key FileToIconConverter and
        /// caches it, so callers work on the same caches the bindings use.
        /// </summary>
        public static FileToIconConverter GetInstance()
        {
            if (fileToIconConverter == null)
                fileToIconConverter = (FileToIconConverter)Application.Current.FindResource("FileToIconConverter");
            return fileToIconConverter;
        }

        /// <summary>
        /// Clears the path from the model map, the queue and the cache, so a later conversion
        /// starts over with a placeholder.
        /// </summary>
        public void DeleteValue(string name)
        {
            if (string.IsNullOrEmpty(name))
                return;

            if (iconDic.ContainsKey(name))
                iconDic.Remove(name);
            if (threadResourseFileList.Contains(name))
                threadResourseFileList.Remove(name);
            if (threadResourseDic.ContainsKey(name))
                threadResourseDic.Remove(name);
        }

        /// <summary>
        /// Rebuilds one thumbnail synchronously; any failure, including a path with no model in
        /// iconDic, is logged instead of thrown.
        /// </summary>
        public void UpdateImageCache(string imagePath)
        {
            try
            {
                LoadingImage(imagePath);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        private void LoadingImage(string imagePath)
        {
            int height, width;
            var file = iconDic[imagePath];
            var srcImage = new Bitmap(imagePath);
            var sizeLong = 0L;
            using (var fs = FileHelper.ReadFileOpen(imagePath))
            {
                sizeLong = fs.Length;
                // An empty file returns early and leaves the cache and the model unchanged.
                if (sizeLong == 0)
                    return;

                var img = Image.FromStream(fs);
                width = img.Width;
                height = img.Height;
            }

            var size = FitScreenSizeHelper.FitMethod(width, height);
            var thumbnailImage = srcImage.GetThumbnailImage(size.Width, size.Height, () => false, new IntPtr());

            // Invoke blocks until the UI thread has stored the thumbnail and updated the model's
            // dimensions, size and description.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                //缩略图转为ImageSource并加载
                using (var ms = new MemoryStream())
                {
                    thumbnailImage.Save(ms, ImageFormat.Png);
                    var bmpImage = new BitmapImage();
                    bmpImage.BeginInit();
                    bmpImage.StreamSource = ms;
                    bmpImage.DecodePixelWidth = 80;
                    bmpImage.CacheOption = BitmapCacheOption.OnLoad;
                    bmpImage.EndInit();

                    threadResourseDic[imagePath] = bmpImage;
                    thumbnailImage.Dispose();
                    srcImage.Dispose();
                }

                file.RaisePropertyChanged("Path");
                file.Height = height;
                file.Width = width;
                file.Size = sizeLong;
                file.SetFileDescription();
            }));
        }

        /// <summary>
        /// Conversion back is not supported.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
