using System.Windows;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Grid-line settings: Num is the number of cells (a square number), Index the grid style.
    /// Raised as a routed event by SplitLineBox.
    /// </summary>
    public class SplitGridNumChangedEventArg : RoutedEventArgs
    {
        public int Num { get; set; }
        public int Index { get; set; }
        public bool IsOpen { get; set; }
    }
}
