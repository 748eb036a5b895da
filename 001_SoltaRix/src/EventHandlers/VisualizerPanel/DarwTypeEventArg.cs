using SoltaRix.Enums;
using System;
using System.Windows.Media;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The drawing tool chosen on the toolbar with its colour, size and text style. Senders fill
    /// only the values their tool needs; the rest keep their defaults.
    /// </summary>
    public class DarwTypeEventArg : EventArgs
    {
        public DrawTypeEnum DrawType { get; set; }
        public SolidColorBrush DrawColor { get; set; }
        public double DrawSize { get; set; }
        public int DisappearTime { get; set; }
        public FontFamily CurFontFamily { get; set; }
        public bool IsBold { get; set; }
        public bool IsItalics { get; set; }
        public bool IsUnderLine { get; set; }
    }
}
