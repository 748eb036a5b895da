/*
 * Switches tooltips for the path label and both path buttons, from the saved navigation setting at
 * load and from tooltip-change events afterwards.
 */
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// FolderView.xaml 的交互逻辑
    /// </summary>
    public partial class FolderView : UserControl
    {
        public FolderView()
        {
            InitializeComponent();

        }


        // 加载
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            // Lets tooltip toggles published elsewhere through the shared aggregator reach this
            // panel.
            EventAggregator<ToolTipsChangeEventArg>.Instance.Event += ToolTipsChanged;


            var data = LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");// 控制上下页等导航条工具提示

            // Applies the saved value right away instead of waiting for an event; the sender can
            // be null because the handler never reads it.
            ToolTipsChanged(null, new ToolTipsChangeEventArg() { IsEnabled = data });

        }

        // 处理二级菜单工具提示事件
        private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
        {
            this.lbPath.SetValue(ToolTipService.IsEnabledProperty, arg2.IsEnabled);
            this.btnOpenPath.SetValue(ToolTipService.IsEnabledProperty, arg2.IsEnabled);
            this.btnSwitchPath.SetValue(ToolTipService.IsEnabledProperty, arg2.IsEnabled);

        }
    }
}
