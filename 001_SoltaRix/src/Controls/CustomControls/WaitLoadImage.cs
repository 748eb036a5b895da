/*
 * Defines an Image that resolves its ImagePath to an ImageSource cached in PathToIcon's shared
 * dictionary. An empty path or the merge-page markers "A" and "B" clear the image. A path already
 * in the cache is shown at once. Otherwise a background task checks the cache up to three times, a
 * second apart, and assigns the image on the UI thread if it appears. Exceptions from either
 * branch are logged rather than rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LanleVel.Log;
using SoltaRix.Consts;
using SoltaRix.Converters;
using System.Threading.Tasks;
using SoltaRix.Helpers;

namespace SoltaRix.Controls.CustomControls
{
    public class WaitLoadImage : Image
    {
        public string ImagePath
        {
            get
            {
                return (string)GetValue(ImagePathProperty);
            }
            set
            {
                SetValue(ImagePathProperty, value);
            }
        }

        public static readonly DependencyProperty ImagePathProperty =
            DependencyProperty.Register("ImagePath",
            typeof(string),
            typeof(WaitLoadImage),
            new PropertyMetadata(string.Empty,
            new PropertyChangedCallback(ImagePathChanged)));
        private static void ImagePathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var imageControl = d as WaitLoadImage;
                if (imageControl == null)
                {
                    return;
                }
                LogHelper.LogInfo("waitLoadImage:" + imageControl.ImagePath);
                // These three cases mean there is no image to show, so the previous image is
                // cleared rather than left in place.
                if (string.IsNullOrEmpty(imageControl.ImagePath)
                    || imageControl.ImagePath == ShopConsts.MergePageTypeA
                    || imageControl.ImagePath == ShopConsts.MergePageTypeB)
                {
                    imageControl.Source = null;
                    return;
                }

                // Only lookups happen here; something outside this control must add the entries,
                // keyed by the same path string.
                var dic =PathToIcon.GetInstance().ThreadResourseDic;
                if (dic.ContainsKey(imageControl.ImagePath))
                {
                    imageControl.Source = dic[imageControl.ImagePath];
                }
                else
                {
                    // The waiting runs on a task so that Thread.Sleep does not block the UI
                    // thread.
                    Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                // There are at most three checks after one-second sleeps, so about
                                // three seconds in all before the task gives up and leaves Source
                                // unchanged.
                                for (var i = 0; i < 3; i++)
                                {
                                    var isFind = false;
                                    System.Threading.Thread.Sleep(1000);
                                    // The check is queued to the UI thread because Source belongs
                                    // to a UI element. ImagePath is re-read there, so a path
                                    // changed during the wait is the one looked up.
                                    ApplicationHelper.BeginInvoke(() =>
                                        {
                                            if (!string.IsNullOrEmpty(imageControl.ImagePath)
                                                && dic.ContainsKey(imageControl.ImagePath))
                                            {
                                                imageControl.Source = dic[imageControl.ImagePath];
                                                isFind = true;
                                            }
                                        });
                                    if (isFind)
                                    {
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Only the stack trace is logged here, while the outer handler
                                // logs the whole exception.
                                LogHelper.LogError(ex.StackTrace);
                            }
                        });
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
    }
}
