/*
 * A Button that exposes four image slots and follows a shared tooltip on/off switch. On Loaded it
 * subscribes to ToolTipsChangeEventArg through the event aggregator, then reads the stored
 * Key_NavigationTooltipsEnabled value and applies it at once, so tooltips start in the saved state
 * and later follow each published change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.Controls
{
    /// <summary>
    /// Interaction logic for ImageButton.xaml
    /// </summary>
    public partial class ImageButton : Button
    {
        /// <summary>
        /// All four image properties default to null and have no change callback, so setting one
        /// only stores the value for bindings to read.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource),
            typeof(ImageButton), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty DisabledSourceProperty = DependencyProperty.Register("DisabledSource",
            typeof(ImageSource),
            typeof(ImageButton), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty HoverSourceProperty = DependencyProperty.Register("HoverSource",
            typeof(ImageSource),
            typeof(ImageButton), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty PressSourceProperty = DependencyProperty.Register("PressSource",
            typeof(ImageSource),
            typeof(ImageButton), new FrameworkPropertyMetadata(null));

        public ImageButton()
        {
            InitializeComponent();
        }

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public ImageSource DisabledSource
        {
            get { return (ImageSource)GetValue(DisabledSourceProperty); }
            set { SetValue(DisabledSourceProperty, value); }
        }

        public ImageSource HoverSource
        {
            get { return (ImageSource)GetValue(HoverSourceProperty); }
            set { SetValue(HoverSourceProperty, value); }
        }

        public ImageSource PressSource
        {
            get { return (ImageSource)GetValue(PressSourceProperty); }
            set { SetValue(PressSourceProperty, value); }
        }

        private void UC_Loaded(object sender, RoutedEventArgs e)
        {
             // Each Loaded adds another subscription and none is removed here; Loaded can fire
             // again when the button is re-added to a visual tree.
             EventAggregator<ToolTipsChangeEventArg>.Instance.Event += ToolTipsChanged;
            var enable = LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
            // Calls the handler directly with a null sender, which it ignores, to apply the stored
            // value without waiting for a published event.
            ToolTipsChanged(null,new ToolTipsChangeEventArg(){IsEnabled = enable});
        }

        private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
        {
            // Sets the attached ToolTipService.IsEnabled on this button, so its tooltip stays
            // assigned but is not shown while the flag is false.
            ToolTipService.SetIsEnabled(this,arg2.IsEnabled);
        }
    }
}
