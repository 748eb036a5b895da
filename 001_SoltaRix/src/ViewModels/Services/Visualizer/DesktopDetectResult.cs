using System.Collections.Generic;
using System.Text.RegularExpressions;
using SoltaRix.Helpers.CmImage;

namespace SoltaRix.ViewModels.Services.Visualizer
{
    /// <summary>
    /// The text the desktop detector (AlgorithmHelper.Desktop_detection) fills: XML that lists, for
    /// each rectangle found, its four corners as x and y in frame pixels.
    /// </summary>
    public static class DesktopDetectResult
    {
        /// <summary>
        /// Reads the numbers of the text in order, eight to a rectangle (x, y of the four corners);
        /// tags and a tail of fewer than eight numbers are ignored.
        /// </summary>
        public static List<MRectR> Parse(string rectXml)
        {
            var rects = new List<MRectR>();
            if (string.IsNullOrEmpty(rectXml))
            {
                return rects;
            }

            var numbers = new List<int>();
            foreach (Match match in Regex.Matches(rectXml.TrimEnd('\0'), @"-?\d+"))
            {
                int value;
                if (int.TryParse(match.Value, out value))
                {
                    numbers.Add(value);
                }
            }

            for (int i = 0; i + 8 <= numbers.Count; i += 8)
            {
                var rect = new MRectR { Angle = 0, Points = new MPoint[4] };
                for (int corner = 0; corner < 4; corner++)
                {
                    rect.Points[corner].X = numbers[i + corner * 2];
                    rect.Points[corner].Y = numbers[i + corner * 2 + 1];
                }
                rects.Add(rect);
            }
            return rects;
        }
    }
}
