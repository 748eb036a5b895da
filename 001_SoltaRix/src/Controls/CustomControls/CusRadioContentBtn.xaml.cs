/*
 * A radio button that holds four image sources for its normal, hover, disabled and checked states
 * as dependency properties, all defaulting to null; nothing in this class reads them, so they
 * matter only where the control's markup binds to them. When loaded, it subscribes to the app-wide
 * tooltip toggle event and then replays the saved tooltip setting through the same handler, so its
 * tooltips match the stored preference before any toggle is broadcast.
 */
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// CusRadioContentBtn.xaml 的交互逻辑
    /// </summary>
    public partial class CusRadioContentBtn : RadioButton
    {
        public CusRadioContentBtn()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 记录图标
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(CusRadioContentBtn),
                new FrameworkPropertyMetadata(null));
        public ImageSource Source {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// 记录悬停时的图标
        /// </summary>
        public static readonly DependencyProperty HoverSourceProperty =
            DependencyProperty.Register("HoverSource", typeof(ImageSource), typeof(CusRadioContentBtn),
                new FrameworkPropertyMetadata(null));
        public ImageSource HoverSource {
            get { return (ImageSource)GetValue(HoverSourceProperty); }
            set { SetValue(HoverSourceProperty, value); }
        }

        /// <summary>
        /// 记录禁用时的图标
        /// </summary>
        public static readonly DependencyProperty DisabledSourceProperty =
            DependencyProperty.Register("DisabledSource", typeof(ImageSource), typeof(CusRadioContentBtn),
                new FrameworkPropertyMetadata(null));
        public ImageSource DisabledSource {
            get { return (ImageSource)GetValue(DisabledSourceProperty); }
            set { SetValue(DisabledSourceProperty, value); }
        }

        /// <summary>
        /// 记录激活时的图标
        /// </summary>
        public static readonly DependencyProperty CheckedSourceProperty =
            DependencyProperty.Register("CheckedSource", typeof(ImageSource), typeof(CusRadioContentBtn),
                new FrameworkPropertyMetadata(null));
        public ImageSource CheckedSource {
            get { return (ImageSource)GetValue(CheckedSourceProperty); }
            set { SetValue(CheckedSourceProperty, value); }
        }

        /// <summary>
        /// The handler is attached before the saved value is applied, so a toggle broadcast after
        /// this point still reaches the control. The same handler then sets the starting state from
        /// the stored value.
        /// </summary>
        private void UC_Loaded(object sender, RoutedEventArgs e)
        {
            //订阅"快捷菜单显示开关"
            EventAggregator<ToolTipsChangeEventArg>.Instance.Event += ToolTipsChanged;
            // The key is the same one that the other custom controls here read, so one saved
            // preference drives the tooltips of all of them.
            var isenabled = LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
            ToolTipsChanged(null, new ToolTipsChangeEventArg { IsEnabled = isenabled });
        }

        /// <summary>
        /// The sender is not used, which is why UC_Loaded can pass null here.
        /// </summary>
        private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
        {
            // This only turns tooltip display on or off for this element; the tooltip content is
            // left as it is.
            ToolTipService.SetIsEnabled(this, arg2.IsEnabled);
        }
    }
}
