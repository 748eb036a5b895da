/*
 * Settings dialog that, on load, subscribes to tooltip-change events and turns tooltips on or off
 * for three menu buttons. The saved navigation tooltip setting is read and passed through the same
 * handler, so the first state and later changes follow one path.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// 全局设置对话框
    /// </summary>
    public partial class SettingsDialog
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SettingsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 当窗口加载事件
        /// </summary>
        private void Win_Loaded(object sender, RoutedEventArgs e)
        {
            EventAggregator<ToolTipsChangeEventArg>.Instance.Event += ToolTipsChanged;
            var isEnabled = LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
            // Calling the handler directly with the stored value applies the setting as soon as
            // the window loads, without waiting for an event to be published.
            ToolTipsChanged(null, new ToolTipsChangeEventArg() { IsEnabled = isEnabled});
        }

        /// <summary>
        /// 子导航栏、视频截图界面视图按钮的提示块是否启动
        /// </summary>
        private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
        {
            ToolTipService.SetIsEnabled(this.rbAllMenu, arg2.IsEnabled);
            ToolTipService.SetIsEnabled(this.rbNavigationMenu, arg2.IsEnabled);
            ToolTipService.SetIsEnabled(this.rbHotKeyMenu, arg2.IsEnabled);
        }
    }
}
