/*
 * Defines the text-only counterpart of UrlAccessControl: a user control with a single WarnText
 * property. Changing that property makes its text block show the localized warning string for the
 * current language, not the assigned value.
 */
using System.Windows;
using System.Windows.Controls;

using LanleVel.MVVM.Framework;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// UrlAccessTextControl.xaml 的交互逻辑
    /// </summary>
    public partial class UrlAccessTextControl : UserControl
    {
        #region "依存属性"

        public string WarnText
        {
            get
            {
                return (string)GetValue(WarnTextProperty);
            }
            set
            {
                SetValue(WarnTextProperty, value);
            }
        }
        public static readonly DependencyProperty WarnTextProperty =
            DependencyProperty.Register("WarnText",
            typeof(string),
            typeof(UrlAccessTextControl),
            new PropertyMetadata("",new PropertyChangedCallback(WarnTextChanged)));
        /// <summary>
        /// This runs only when the value differs from the old one, starting from the "" default.
        /// Reassigning the same value does not refresh the text after a language switch.
        /// </summary>
        private static void WarnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UrlAccessTextControl).WarnTextBlock.Text = LanguageHelper.CurrentPackage["Key_VideoView_WarnText"];
        }
        #endregion

        public UrlAccessTextControl()
        {
            InitializeComponent();
        }
    }
}
