/*
 * An editable book item that, once loaded, follows the shared tooltip on/off setting. It applies
 * the stored value first and then updates on every toggle event.
 */
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// CustomBookEditItem.xaml 的交互逻辑
    /// </summary>
    public partial class CustomBookEditItem : UserControl
    {
        public CustomBookEditItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Subscribes before applying the saved value, so later toggles still arrive. The direct
        /// call sets the starting state.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            EventAggregator<ToolTipsChangeEventArg>.Instance.Event += ToolTipsChanged;
            var isenabled = LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
            ToolTipsChanged(null, new ToolTipsChangeEventArg { IsEnabled = isenabled });
        }

        /// <summary>
        /// Called with a null sender from UserControl_Loaded, so arg1 must stay unused.
        /// </summary>
        private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
        {
            ToolTipService.SetIsEnabled(this, arg2.IsEnabled);
        }
    }
}
