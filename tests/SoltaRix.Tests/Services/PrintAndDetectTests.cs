/*
 * Checks FitInto, which places a picture inside a page rectangle in its own proportions, and
 * DesktopDetectResult.Parse, which turns detector XML into four-point rectangles.
 */
using System.Drawing;
using SoltaRix.Services.Windows.Print;
using SoltaRix.ViewModels.Services.Visualizer;
using Xunit;

namespace SoltaRix.Tests.Services
{
    public class PrintAndDetectTests
    {
        [Fact]
        public void PrintedPictureFillsThePageInItsProportionsCentred()
        {
            // 400x200 scales by 0.5 to 200x100; the spare height of 100 splits evenly, so y = 20 +
            // 50 = 70.
            RectangleF target = WindowsPrintForNimoPrinter.FitInto(new SizeF(400, 200), new RectangleF(10, 20, 200, 200));
            Assert.Equal(new RectangleF(10, 70, 200, 100), target);
        }

        [Fact]
        public void DetectorResultGivesOneRectangleForEveryEightNumbers()
        {
            string xml = "<rects><rect>10,20 110,20 110,220 10,220</rect><rect>1 2 3</rect></rects>";
            var rects = DesktopDetectResult.Parse(xml);
            Assert.Single(rects);
            Assert.Equal(110, rects[0].Points[2].X);
            Assert.Equal(220, rects[0].Points[2].Y);
        }
    }
}
