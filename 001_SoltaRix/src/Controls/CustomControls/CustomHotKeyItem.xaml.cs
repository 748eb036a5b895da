/*
 * A hotkey list item whose tooltips follow the shared tooltip on/off setting. The stored value is
 * applied once it has loaded, and later toggle events update it.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.Helpers;
using LanleVel.MVVM.Framework;
using System.Windows.Controls.Primitives;
using SoltaRix.EventHandlers.SubWindows;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// CustomHotKeyItem.xaml 的交互逻辑
    /// </summary>
    public partial class CustomHotKeyItem : UserControl
    {
        public CustomHotKeyItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The subscription comes first, and then the persisted flag is pushed through the same
        /// handler to set the starting tooltip state.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            EventAggregator<ToolTipsChangeEventArg>.Instance.Event += ToolTipsChanged;
            var isenabled = LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
            ToolTipsChanged(null, new ToolTipsChangeEventArg { IsEnabled = isenabled });
        }

        /// <summary>
        /// The sender is ignored, which lets UserControl_Loaded pass null.
        /// </summary>
        private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
        {
            ToolTipService.SetIsEnabled(this, arg2.IsEnabled);
        }
    }
}
