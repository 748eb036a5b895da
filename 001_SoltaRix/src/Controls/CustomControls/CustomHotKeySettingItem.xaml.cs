/*
 * A hotkey setting row that follows the shared tooltip on/off setting in the same way as the other
 * items. A left click on it also tells the shared hotkey settings view model that a hotkey is
 * being changed.
 */
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.SubWindows;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// CustomHotKeySettingItem.xaml 的交互逻辑
    /// </summary>
    public partial class CustomHotKeySettingItem : UserControl
    {
        public CustomHotKeySettingItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handler is subscribed before the stored flag is replayed through it, so the row
        /// starts in the saved tooltip state and still reacts to later toggles.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            EventAggregator<ToolTipsChangeEventArg>.Instance.Event += ToolTipsChanged;
            var isenabled = LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
            ToolTipsChanged(null, new ToolTipsChangeEventArg { IsEnabled = isenabled });
        }

        private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
        {
            ToolTipService.SetIsEnabled(this, arg2.IsEnabled);
        }

        /// <summary>
        /// The view model comes from the shared locator, so the flag set here is seen by everything
        /// that uses that same instance.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HotKeySettingViewModel hotkeyVm = ViewModelLocator.GetInstance().HotKeySettingViewModel;
            // If the locator has no view model yet, the click does nothing.
            if (hotkeyVm != null)
            {
                hotkeyVm.IsChangingHotKey = true;
            }
        }
    }
}
