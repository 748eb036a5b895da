/*
 * Switches tooltips for the front and back-cover checkboxes and four buttons together, using the
 * saved navigation-tooltip setting at load and any tooltip-change event published afterwards.
 */
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// TempFileView.xaml 的交互逻辑
    /// </summary>
    public partial class TempFileView : UserControl
    {
        public TempFileView()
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

            // Applies the saved value immediately instead of waiting for an event; null is passed
            // as sender because the handler ignores it.
            ToolTipsChanged(null, new ToolTipsChangeEventArg() { IsEnabled = data });

        }

        // 处理二级菜单工具提示事件
        private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
        {
            // Every control listed here receives the same flag in one pass.
            this.FrontCheckBox.SetValue(ToolTipService.IsEnabledProperty, arg2.IsEnabled);
            this.BackCoverCheckBox.SetValue(ToolTipService.IsEnabledProperty, arg2.IsEnabled);
            this.btnAll.SetValue(ToolTipService.IsEnabledProperty, arg2.IsEnabled);
            this.btnCapture.SetValue(ToolTipService.IsEnabledProperty, arg2.IsEnabled);
            this.btnClear.SetValue(ToolTipService.IsEnabledProperty, arg2.IsEnabled);
            this.btnNone.SetValue(ToolTipService.IsEnabledProperty, arg2.IsEnabled);


        }
    }
}
