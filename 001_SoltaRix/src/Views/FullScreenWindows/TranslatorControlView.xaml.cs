using System.Windows;
using SoltaRix.Controls;

namespace SoltaRix.Views.FullScreenWindows
{
    /// <summary>
    /// TranslatorControlView.xaml 的交互逻辑
    /// </summary>
    public partial class TranslatorControlView
    {
        /// <summary>
        /// Loads the word list and the rotate, zoom, close and minimize buttons declared in XAML.
        /// </summary>
        public TranslatorControlView()
        {
            InitializeComponent();
        }

        

        /// <summary>
        /// CLR wrapper over CaptureTextProperty. Bindings and styles go straight to the dependency
        /// property, so put no extra logic in this getter or setter.
        /// </summary>
        public string CaptureText
        {
            get { return (string) GetValue(CaptureTextProperty); }
            set { SetValue(CaptureTextProperty, value); }
        }

        // Using a DependencyProperty as the backing store for CaptureText.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CaptureTextProperty =
            DependencyProperty.Register("CaptureText", typeof (string), typeof (TranslatorControlView));
    }
}
