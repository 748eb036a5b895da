/*
 * An image control that reads a file fully into memory and shows it from a memory stream it keeps
 * on the instance. Changing ImagePath clears the current picture and then loads the new file. Any
 * failure is logged and leaves the image blank. Setting IsDispose to true releases the stream,
 * zeroes the buffer, clears the source and, when the parent is a Grid, takes the control out of
 * that Grid.
 */
using LanleVel.Log;
using System;
using System.Drawing;
using System.IO;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoltaRix.Helpers;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// CustomImage
    /// </summary>
    public class CustomImage : System.Windows.Controls.Image, IDisposable
    {

        public System.IO.MemoryStream stream;
        public byte[] data;

        public bool IsDispose
        {
            get { return (bool)GetValue(IsDisposeProperty); }
            set { SetValue(IsDisposeProperty, value); }
        }

        public static readonly DependencyProperty IsDisposeProperty =
            DependencyProperty.Register("IsDispose", typeof(bool), typeof(CustomImage), new PropertyMetadata(false, IsDisposeChanged));

        /// <summary>
        /// Only a change to true acts. Setting the property back to false leaves the control as it
        /// is.
        /// </summary>
        private static void IsDisposeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CustomImage thisImage = d as CustomImage;
            if (thisImage == null)
            {
                return;
            }
            if ((bool)e.NewValue)
            {
                thisImage.Dispose();
                // Removal happens only when the direct parent is a Grid. Under any other container
                // the control stays in the tree with an empty source.
                Grid parentGrid = thisImage.Parent as Grid;
                if (parentGrid != null)
                {
                    parentGrid.Children.Remove(thisImage);
                }
            }
        }

        public string ImagePath
        {
            get { return (string)GetValue(ImagePathProperty); }
            set { SetValue(ImagePathProperty, value); }
        }

        public static readonly DependencyProperty ImagePathProperty =
            DependencyProperty.Register("ImagePath", typeof(string), typeof(CustomImage), new PropertyMetadata(string.Empty, ImagePathChanged));

        /// <summary>
        /// The old source is cleared before any check, so a null, missing or unreadable path leaves
        /// the control blank rather than showing the previous picture.
        /// </summary>
        private static void ImagePathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                CustomImage thisImage = d as CustomImage;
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
                if (!File.Exists(str))
                {
                    return;
                }
                var fileinfo = new FileInfo(str);
                if (thisImage.data == null || thisImage.data.Length != fileinfo.Length)
                {
                    thisImage.data = new byte[fileinfo.Length];
                }
                thisImage.data = File.ReadAllBytes(str);
                ImageSourceConverter src = new ImageSourceConverter();
                // The previous stream is disposed before it is replaced, so each instance holds at
                // most one open stream.
                thisImage.stream?.Dispose();
                thisImage.stream = new MemoryStream(thisImage.data);
                BitmapFrame image = src.ConvertFrom(thisImage.stream) as BitmapFrame;
                thisImage.Source = image;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, and Source stays null from the earlier
                // reset.
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// The byte buffer is zeroed in place rather than released, and the stream field still
        /// points to the disposed stream afterwards.
        /// </summary>
        public void Dispose()
        {
            if (stream != null)
            {
                stream.Dispose();
            }
            if (data != null)
            {
                Array.Clear(data, 0, data.Length);
            }
            Source = null;

            User32Helper.ClearMemory();
        }
    }
}
