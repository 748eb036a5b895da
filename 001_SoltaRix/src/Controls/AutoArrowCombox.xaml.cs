/*
 * Adds to ComboBox a bindable IsNoShowArrow flag, default false; nothing in this class reads it,
 * so any effect comes from a style or template bound to it.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Controls
{
    public class AutoArrowCombox : ComboBox
    {
        public static readonly DependencyProperty IsNoShowArrowProperty =
            DependencyProperty.Register(nameof(IsNoShowArrow), typeof(bool), typeof(AutoArrowCombox));

        public bool IsNoShowArrow
        {
            get => (bool)GetValue(IsNoShowArrowProperty);
            set => SetValue(IsNoShowArrowProperty, value);
        }
    }
}
