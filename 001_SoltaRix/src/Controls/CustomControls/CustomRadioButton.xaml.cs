/*
 * Defines a radio button whose template can bind to four state images (normal, hover, disabled,
 * checked) and a corner radius, all stored as dependency properties. The two interfaces describe
 * those image sets for checkable controls and for hover-only controls; this class meets both with
 * one set of properties. When loaded, it subscribes to a shared tool-tip toggle event and applies
 * the last saved setting, so its tooltip follows a global preference.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using LanleVel.MVVM.Framework;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// This interface has every member of IHoverSource plus CheckedSource. A class that implements
    /// both therefore satisfies the shared members with single properties.
    /// </summary>
    public interface ICheckedSource
    {

        /// <summary>
        /// 正常时显示的图片
        /// </summary>
        ImageSource Source { get; set; }

        /// <summary>
        /// 鼠标放上去时显示的图片
        /// </summary>
        ImageSource HoverSource { get; set; }

        /// <summary>
        /// 禁用时的图标
        /// </summary>
        ImageSource DisabledSource { get; set; }

        /// <summary>
        /// 选中时显示的图片
        /// </summary>
        ImageSource CheckedSource { get; set; }
    }
    public interface IHoverSource
    {

        /// <summary>
        /// 正常时显示的图片
        /// </summary>
        ImageSource Source { get; set; }

        /// <summary>
        /// 鼠标放上去时显示的图片
        /// </summary>
        ImageSource HoverSource { get; set; }

        /// <summary>
        /// 禁用时的图标
        /// </summary>
        ImageSource DisabledSource { get; set; }
    }
    public partial class CustomRadioButton :RadioButton, ICheckedSource, IHoverSource
    {
        /// <summary>
        /// These wrappers only forward to GetValue and SetValue. WPF bindings and styles bypass
        /// them, so logic placed here would not run for XAML-set values.
        /// </summary>
        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
        public ImageSource HoverSource
        {
            get { return (ImageSource)GetValue(HoverSourceProperty); }
            set { SetValue(HoverSourceProperty, value); }
        }
        public ImageSource DisabledSource
        {
            get { return (ImageSource)GetValue(DisabledSourceProperty); }
            set { SetValue(DisabledSourceProperty, value); }
        }
        public ImageSource CheckedSource
        {
            get { return (ImageSource)GetValue(CheckedSourceProperty); }
            set { SetValue(CheckedSourceProperty, value); }
        }
        /// <summary>
        /// The string registered for this property is "Raduis". It must stay identical to the
        /// wrapper name, because XAML resolves the property by that string.
        /// </summary>
        public CornerRadius Raduis
        {
            get { return (CornerRadius)GetValue(RaduisProperty); }
            set { SetValue(RaduisProperty, value); }
        }
        public CustomRadioButton()
        {
            InitializeComponent();
        }
        /// <summary>
        /// All four images default to null, so a state with no assigned image shows nothing.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(CustomRadioButton), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty HoverSourceProperty = DependencyProperty.Register("HoverSource", typeof(ImageSource), typeof(CustomRadioButton), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty DisabledSourceProperty = DependencyProperty.Register("DisabledSource", typeof(ImageSource), typeof(CustomRadioButton), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty CheckedSourceProperty = DependencyProperty.Register("CheckedSource", typeof(ImageSource), typeof(CustomRadioButton), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// The default is CornerRadius(0), which gives square corners.
        /// </summary>
        public static readonly DependencyProperty RaduisProperty =
            DependencyProperty.Register("Raduis",
            typeof(CornerRadius),
            typeof(CustomRadioButton),
            new FrameworkPropertyMetadata(new CornerRadius(0)));

        private void UC_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler is subscribed before the stored value is applied. The button starts in
            // the saved state and then tracks later toggles.
            EventAggregator<EventHandlers.SubWindows.ToolTipsChangeEventArg>.Instance.Event += ToolTipsChanged;
            var b = Helpers.LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
            // A null sender is passed because ToolTipsChanged reads only the event argument.
            ToolTipsChanged(null, new EventHandlers.SubWindows.ToolTipsChangeEventArg() { IsEnabled = b });
        }
        private void ToolTipsChanged(object arg1,
            EventHandlers.SubWindows.ToolTipsChangeEventArg arg2)
        {
            // This turns only this button's tooltip on or off; the tooltip content itself stays
            // assigned.
            ToolTipService.SetIsEnabled(this, arg2.IsEnabled);
        }
    }
}
