/*
 * Pairs an image path with the book capture mode to apply to it.
 */
using SoltaRix.Enums.NavigationBar;

namespace SoltaRix.Models.NavigationBar
{
    /// <summary>
    ///     使用指定的方式图书的model
    /// </summary>
    public class BookWaitPorcessPageModel
    {
        public string ImagePath { get; set; }

        public BookCaptureModeEnum BookCaptureMode { get; set; }

    }
}
