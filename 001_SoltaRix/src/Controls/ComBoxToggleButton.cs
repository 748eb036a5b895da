/*
 * Adds to ToggleButton the same bindable IsNoShowArrow flag, default false; the class itself never
 * reads it, so any visual effect comes from a template bound to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SoltaRix.Controls
{
    public class ComBoxToggleButton : ToggleButton
    {
        public static readonly DependencyProperty IsNoShowArrowProperty =
            DependencyProperty.Register(nameof(IsNoShowArrow), typeof(bool), typeof(ComBoxToggleButton));

        public bool IsNoShowArrow
        {
            get => (bool)GetValue(IsNoShowArrowProperty);
            set => SetValue(IsNoShowArrowProperty, value);
        }
    }
}
