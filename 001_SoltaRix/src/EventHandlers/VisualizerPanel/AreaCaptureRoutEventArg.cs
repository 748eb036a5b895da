using System.Windows;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Carries the region chosen for an area capture. It travels as the EventArgs of a command
    /// parameter, so it is a routed event argument.
    /// </summary>
    public class AreaCaptureRoutEventArg : RoutedEventArgs
    {
        public Int32Rect Rect { get; set; }
    }
}
