using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using LanleVel.Log;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.FolderView;
using SoltaRix.Services.Print;

namespace SoltaRix.Services.Windows.Print
{
    /// <summary>
    /// Prints pictures on the system's default printer through System.Drawing.Printing, one picture
    /// a page, without a dialog (the printer a Nimo all-in-one is set up with). Only pictures can
    /// be printed this way.
    /// </summary>
    public class WindowsPrintForNimoPrinter : IPrint
    {
        public void CanPrint(FolderPreviewModel file)
        {
            file.IsPrint = IsPrintable(file.Path);
        }

        /// <summary>
        /// Files that are missing or not pictures are skipped; nothing is printed when none is
        /// left. A printer error is logged, not thrown, since the caller runs on a worker task.
        /// </summary>
        public void Print(List<string> filePaths)
        {
            List<string> pictures = (filePaths ?? new List<string>()).Where(p => IsPrintable(p) && File.Exists(p)).ToList();
            if (pictures.Count == 0)
            {
                return;
            }

            try
            {
                using (PrintDocument document = new PrintDocument())
                {
                    document.DocumentName = Path.GetFileName(pictures[0]);
                    int next = 0;
                    document.QueryPageSettings += (s, e) =>
                    {
                        // A picture wider than tall is printed on a landscape page.
                        using (Image image = Image.FromFile(pictures[next]))
                        {
                            e.PageSettings.Landscape = image.Width > image.Height;
                        }
                    };
                    document.PrintPage += (s, e) =>
                    {
                        using (Image image = Image.FromFile(pictures[next]))
                        {
                            RectangleF target = FitInto(new SizeF(image.Width, image.Height), e.MarginBounds);
                            e.Graphics.DrawImage(image, target);
                        }
                        next++;
                        e.HasMorePages = next < pictures.Count;
                    };
                    document.Print();
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        public static bool IsPrintable(string path)
        {
            return !string.IsNullOrEmpty(path) && FileTypeHelper.CheckFileType(path) == FileTypeEnum.Picture;
        }

        /// <summary>
        /// The largest rectangle of the picture's proportions that fits into the page's area,
        /// centred in it.
        /// </summary>
        public static RectangleF FitInto(SizeF picture, RectangleF area)
        {
            if (picture.Width <= 0 || picture.Height <= 0)
            {
                return area;
            }
            float scale = Math.Min(area.Width / picture.Width, area.Height / picture.Height);
            float width = picture.Width * scale;
            float height = picture.Height * scale;
            return new RectangleF(area.X + (area.Width - width) / 2, area.Y + (area.Height - height) / 2, width, height);
        }
    }
}
