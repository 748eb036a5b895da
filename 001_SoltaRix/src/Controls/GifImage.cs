using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Image that plays an animated GIF, given by its path or URI in Source. The frames are
    /// composed at load and shown in a loop, each for its own delay.
    /// </summary>
    public class GifImage : Image
    {
        private string source;

        public new string Source
        {
            get { return source; }
            set
            {
                source = value;
                Play();
            }
        }

        private void Play()
        {
            BitmapDecoder decoder = BitmapDecoder.Create(new Uri(source, UriKind.RelativeOrAbsolute),
                BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            BitmapFrame first = decoder.Frames[0];
            int width = Convert.ToInt32(MetaValue(decoder.Metadata, "/logscrdesc/Width", first.PixelWidth));
            int height = Convert.ToInt32(MetaValue(decoder.Metadata, "/logscrdesc/Height", first.PixelHeight));

            ObjectAnimationUsingKeyFrames animation = new ObjectAnimationUsingKeyFrames();
            TimeSpan time = TimeSpan.Zero;
            BitmapSource previous = null;
            foreach (BitmapFrame frame in decoder.Frames)
            {
                BitmapMetadata meta = frame.Metadata as BitmapMetadata;
                double left = Convert.ToDouble(MetaValue(meta, "/imgdesc/Left", 0));
                double top = Convert.ToDouble(MetaValue(meta, "/imgdesc/Top", 0));
                // The delay is in hundredths of a second; 0 is shown as 0.1 s, as browsers do.
                int delay = Convert.ToInt32(MetaValue(meta, "/grctlext/Delay", 10));
                int disposal = Convert.ToInt32(MetaValue(meta, "/grctlext/Disposal", 0));

                // Each frame is drawn over the previous picture at its own offset, at 96 DPI so
                // one pixel is one unit.
                DrawingVisual visual = new DrawingVisual();
                using (DrawingContext context = visual.RenderOpen())
                {
                    if (previous != null)
                    {
                        context.DrawImage(previous, new Rect(0, 0, width, height));
                    }
                    context.DrawImage(frame, new Rect(left, top, frame.PixelWidth, frame.PixelHeight));
                }
                RenderTargetBitmap bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(visual);
                bitmap.Freeze();
                animation.KeyFrames.Add(new DiscreteObjectKeyFrame(bitmap, KeyTime.FromTimeSpan(time)));
                time += TimeSpan.FromMilliseconds((delay == 0 ? 10 : delay) * 10);

                // Disposal 2 clears the frame's area before the next one; 3 goes back to the
                // picture before it; otherwise the next frame is drawn over this one.
                if (disposal == 2)
                {
                    DrawingVisual cleared = new DrawingVisual();
                    using (DrawingContext context = cleared.RenderOpen())
                    {
                        if (previous != null)
                        {
                            context.PushClip(new CombinedGeometry(GeometryCombineMode.Exclude,
                                new RectangleGeometry(new Rect(0, 0, width, height)),
                                new RectangleGeometry(new Rect(left, top, frame.PixelWidth, frame.PixelHeight))));
                            context.DrawImage(previous, new Rect(0, 0, width, height));
                            context.Pop();
                        }
                    }
                    RenderTargetBitmap clearedBitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
                    clearedBitmap.Render(cleared);
                    clearedBitmap.Freeze();
                    previous = clearedBitmap;
                }
                else if (disposal != 3)
                {
                    previous = bitmap;
                }
            }
            animation.Duration = time;
            animation.RepeatBehavior = RepeatBehavior.Forever;
            BeginAnimation(Image.SourceProperty, animation);
        }

        private static object MetaValue(BitmapMetadata metadata, string query, object fallback)
        {
            if (metadata != null && metadata.ContainsQuery(query))
            {
                return metadata.GetQuery(query) ?? fallback;
            }
            return fallback;
        }
    }
}
