/*
 * Shows a WiFi strength icon by making exactly one of five named elements visible, chosen by the
 * SingnalState dependency property. The same mapping is applied in two places: the Loaded handler
 * applies the value present when the control loads, and the property-changed callback applies
 * every later change. IsSelected is a plain bool dependency property with no callback, and nothing
 * in this code reacts to it.
 */
using System.Windows;
using System.Windows.Controls;
using VisualizerTool.Enums;

namespace VisualizerTool.UserControls
{
    /// <summary>
    /// SignalControl.xaml 的交互逻辑
    /// </summary>
    public partial class SignalControl : UserControl
    {
        /// <summary>
        /// Registered without metadata, so its default is false and setting it runs no code here.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(SignalControl));
        /// <summary>
        /// The registered name is "SingnalState", matching the wrapper property rather than this
        /// field, and that name is what XAML and bindings resolve. With no default given, the value
        /// starts at Full (0); the callback runs only on a change, so a control left at Full gets
        /// its icons from the Loaded handler alone.
        /// </summary>
        public static readonly DependencyProperty SignalStateProperty =
            DependencyProperty.Register("SingnalState", typeof(SingnalEnum), typeof(SignalControl),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(SignalStateChanged)));

        public SignalControl()
        {
            InitializeComponent();
            // Loaded applies the current value once the named elements exist, which is needed for
            // the default Full because that value never raises the change callback.
            this.Loaded += SignalControl_Loaded;
        }
        void SignalControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each case hides the other four icons so that only one is visible. An integer cast to
            // SingnalEnum outside 0–4 matches no case and leaves the visibilities as they were.
            switch (this.SingnalState)
            {
                case SingnalEnum.Full:
                    this.FullSignal.Visibility = Visibility.Visible;
                    this.ThreeSignal.Visibility = Visibility.Hidden;
                    this.TwoSignal.Visibility = Visibility.Hidden;
                    this.OneSignal.Visibility = Visibility.Hidden;
                    this.NoneSignal.Visibility = Visibility.Hidden;
                    break;
                case SingnalEnum.ThreeSignal:
                    this.FullSignal.Visibility = Visibility.Hidden;
                    this.ThreeSignal.Visibility = Visibility.Visible;
                    this.TwoSignal.Visibility = Visibility.Hidden;
                    this.OneSignal.Visibility = Visibility.Hidden;
                    this.NoneSignal.Visibility = Visibility.Hidden;
                    break;
                case SingnalEnum.TwoSignal:
                    this.FullSignal.Visibility = Visibility.Hidden;
                    this.ThreeSignal.Visibility = Visibility.Hidden;
                    this.TwoSignal.Visibility = Visibility.Visible;
                    this.OneSignal.Visibility = Visibility.Hidden;
                    this.NoneSignal.Visibility = Visibility.Hidden;
                    break;
                case SingnalEnum.OneSignal:
                    this.FullSignal.Visibility = Visibility.Hidden;
                    this.ThreeSignal.Visibility = Visibility.Hidden;
                    this.TwoSignal.Visibility = Visibility.Hidden;
                    this.OneSignal.Visibility = Visibility.Visible;
                    this.NoneSignal.Visibility = Visibility.Hidden;
                    break;
                case SingnalEnum.None:
                    this.FullSignal.Visibility = Visibility.Hidden;
                    this.ThreeSignal.Visibility = Visibility.Hidden;
                    this.TwoSignal.Visibility = Visibility.Hidden;
                    this.OneSignal.Visibility = Visibility.Hidden;
                    this.NoneSignal.Visibility = Visibility.Visible;
                    break;
            }
        }
       
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        /// <summary>
        /// The wrappers only call GetValue and SetValue. Bindings and styles bypass them, so any
        /// logic that reacts to a change belongs in the callback, not here.
        /// </summary>
        public SingnalEnum SingnalState
        {
            get { return (SingnalEnum)GetValue(SignalStateProperty); }
            set { SetValue(SignalStateProperty, value); }
        }
        /// <summary>
        /// Runs on every change of the value, including changes from bindings. Because the property
        /// is registered on SignalControl, d is the control itself. It uses the same mapping as the
        /// Loaded handler, so the two must be edited together. For example, setting TwoSignal shows
        /// TwoSignal and hides FullSignal, ThreeSignal, OneSignal and NoneSignal.
        /// </summary>
        static void SignalStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var value = (SingnalEnum)e.NewValue;
            var uc = d as SignalControl;
            switch (value)
            {
                case SingnalEnum.Full:
                    uc.FullSignal.Visibility = Visibility.Visible;
                    uc.ThreeSignal.Visibility = Visibility.Hidden;
                    uc.TwoSignal.Visibility = Visibility.Hidden;
                    uc.OneSignal.Visibility = Visibility.Hidden;
                    uc.NoneSignal.Visibility = Visibility.Hidden;
                    break;
                case SingnalEnum.ThreeSignal:
                    uc.FullSignal.Visibility = Visibility.Hidden;
                    uc.ThreeSignal.Visibility = Visibility.Visible;
                    uc.TwoSignal.Visibility = Visibility.Hidden;
                    uc.OneSignal.Visibility = Visibility.Hidden;
                    uc.NoneSignal.Visibility = Visibility.Hidden;
                    break;
                case SingnalEnum.TwoSignal:
                    uc.FullSignal.Visibility = Visibility.Hidden;
                    uc.ThreeSignal.Visibility = Visibility.Hidden;
                    uc.TwoSignal.Visibility = Visibility.Visible;
                    uc.OneSignal.Visibility = Visibility.Hidden;
                    uc.NoneSignal.Visibility = Visibility.Hidden;
                    break;
                case SingnalEnum.OneSignal:
                    uc.FullSignal.Visibility = Visibility.Hidden;
                    uc.ThreeSignal.Visibility = Visibility.Hidden;
                    uc.TwoSignal.Visibility = Visibility.Hidden;
                    uc.OneSignal.Visibility = Visibility.Visible;
                    uc.NoneSignal.Visibility = Visibility.Hidden;
                    break;
                case SingnalEnum.None:
                    uc.FullSignal.Visibility = Visibility.Hidden;
                    uc.ThreeSignal.Visibility = Visibility.Hidden;
                    uc.TwoSignal.Visibility = Visibility.Hidden;
                    uc.OneSignal.Visibility = Visibility.Hidden;
                    uc.NoneSignal.Visibility = Visibility.Visible;
                    break;
            }
        }
    }
}
