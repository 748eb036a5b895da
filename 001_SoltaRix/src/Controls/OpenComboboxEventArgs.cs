/*
 * Routed event arguments that add one settable IsOpen flag.
 */
using System.Windows;
namespace SoltaRix.Controls
{
    public class OpenComboboxEventArgs : RoutedEventArgs
    {
        public bool IsOpen { get; set; }
    }
}
