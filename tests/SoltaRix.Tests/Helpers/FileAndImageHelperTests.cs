/*
 * Tests file, image and geometry helpers against expected sizes, pixels and numbers. Each test
 * writes into its own temporary folder, which the class makes in its constructor and deletes in
 * Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Helpers.Record;
using Xunit;

namespace SoltaRix.Tests.Helpers
{
    public class FileAndImageHelperTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the Guid gives every test a separate folder
        /// and same-named files such as src.png never collide.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "SoltaRixHelperTests", Guid.NewGuid().ToString("N"));

        public FileAndImageHelperTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FileIsOccupiedOnlyWhileAnotherStreamHoldsIt()
        {
            string path = Path.Combine(folder, "locked.txt");
            File.WriteAllText(path, "x");
            // FileShare.None makes any other open of the file fail while this stream lives, which
            // is what the helper should report as occupied.
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.True(FileIsLockedHelper.IsFileOccupied(path));
            }
            // Once the using block has disposed the stream, the lock is gone and the same path
            // must read as free.
            Assert.False(FileIsLockedHelper.IsFileOccupied(path));
        }

        [Fact]
        public void CutImageWritesTheRegionOfTheRectangle()
        {
            string src = Path.Combine(folder, "src.png");
            string dst = Path.Combine(folder, "dst.jpg");
            using (Bitmap bitmap = new Bitmap(40, 20))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The left half is red and the right half blue, so a cut starting at x = 20 should
                // hold only blue.
                g.FillRectangle(Brushes.Red, 0, 0, 20, 20);
                g.FillRectangle(Brushes.Blue, 20, 0, 20, 20);
                bitmap.Save(src, ImageFormat.Png);
            }

            BitmapHelper.CutImage(src, dst, new System.Windows.Int32Rect(20, 0, 16, 20));

            using (Bitmap cut = new Bitmap(dst))
            {
                Assert.Equal(new Size(16, 20), cut.Size);
                Color middle = cut.GetPixel(8, 10);
                // A threshold rather than an exact Color.Blue leaves room for colour drift in the
                // written .jpg file.
                Assert.True(middle.B > 200 && middle.R < 60, middle.ToString());
            }
        }

        [Fact]
        public void CutImageClipsTheRectangleToThePicture()
        {
            string src = Path.Combine(folder, "src.png");
            string dst = Path.Combine(folder, "dst.jpg");
            using (Bitmap bitmap = new Bitmap(40, 20))
            {
                bitmap.Save(src, ImageFormat.Png);
            }

            // The rectangle runs past the 40x20 picture, so it should be clipped: width 40 − 30 =
            // 10 and height 20 − 5 = 15.
            BitmapHelper.CutImage(src, dst, new System.Windows.Int32Rect(30, 5, 100, 100));

            using (Bitmap cut = new Bitmap(dst))
            {
                Assert.Equal(new Size(10, 15), cut.Size);
            }
        }

        [Fact]
        public void ThumbnailSizeFitsTheBoxKeepingProportions()
        {
            // Both cases keep the aspect ratio: 4000x2000 divided by 20 gives 200x100, and
            // 300x1200 divided by 6 gives 50x200.
            Assert.Equal(new Size(200, 100), FitScreenSizeHelper.FitMethod(4000, 2000));
            Assert.Equal(new Size(50, 200), FitScreenSizeHelper.FitMethod(300, 1200));
        }

        [Fact]
        public void ThumbnailSizeOfASmallPictureIsItsOwn()
        {
            Assert.Equal(new Size(120, 80), FitScreenSizeHelper.FitMethod(120, 80));
        }

        [Fact]
        public void RotatedCentreLandsInTheMiddleOfTheRotatedPicture()
        {
            // 100x50 turned by 30 degrees needs a 111.6x93.3 box; its centre is (55.8, 46.6).
            double x = 50, y = 25;
            PointHelper.RotatePoint(30, ref x, ref y, 100, 50);
            // The expected values are the whole-number parts of the centre (55.8, 46.6), so the
            // helper should drop the fractions.
            Assert.Equal(55, x);
            Assert.Equal(46, y);
        }

        [Fact]
        public void I420FrameComesOutRedGreenBlueLikeTheOtherFormats()
        {
            // 2x2 I420: four Y of 128, then one U of 128 and one V of 228, a reddish grey.
            byte[] frame = { 128, 128, 128, 128, 128, 228 };
            int[] rgb = YuvToRGB.I420ToRGB(frame, 2, 2);
            Assert.Equal(new[] { 255, 56, 128 }, new[] { rgb[0], rgb[1], rgb[2] });
        }
    }
}
