/*
 * Code-behind for a full-screen toolbar variant that turns close, minimize and capture button
 * clicks into bubbling routed events raised with this control as source. It also exposes bindable
 * label text for close and minimize. These routed events are owned by this type, so they are
 * separate from those of FullScreenControlView even where the names match.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Views
{
    /// <summary>
    /// VPFullScreenControlView.xaml 的交互逻辑
    /// </summary>
    public partial class VPFullScreenControlView
    {
        public VPFullScreenControlView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

		/// <summary>
		/// Sets only the capture button's tooltip, from the event argument's IsEnabled.
		/// </summary>
		private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
		{
			ToolTipService.SetIsEnabled(btnCapture, arg2.IsEnabled);
		}
        #region 控件关闭事件
        /// <summary>
        /// Registered with this type as owner, so it is a separate routed event from
        /// FullScreenControlView's WinClose despite the shared name; handlers for one do not
        /// receive the other.
        /// </summary>
        public static readonly RoutedEvent WinCloseRoutedEvent = EventManager.RegisterRoutedEvent("WinClose", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VPFullScreenControlView));
        public event RoutedEventHandler WinClose
        {
            //为UserRoutedEvent路由事件进行注册
            add { this.AddHandler(WinCloseRoutedEvent, value); }
            remove { this.RemoveHandler(WinCloseRoutedEvent, value); }
        }

        /// <summary>
        /// The args carry this control as Source, which lets an ancestor tell which control asked
        /// to close.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            //构造RoutedEventArgs的一个实例，并引发它
            RoutedEventArgs arg = new RoutedEventArgs(WinCloseRoutedEvent, this);
            this.RaiseEvent(arg);
        }

        public static readonly DependencyProperty CloseTextProperty = DependencyProperty.Register("CloseText", typeof(string), typeof(VPFullScreenControlView), new UIPropertyMetadata(null));

        public string CloseText
        {
            set { this.SetValue(CloseTextProperty, value); }
            get { return (string)this.GetValue(CloseTextProperty); }
        }
        #endregion

        #region 最小化事件
        /// <summary>
        /// Bubbles like WinClose and leaves the actual minimizing to whichever ancestor handles it.
        /// </summary>
        public static readonly RoutedEvent WinMiniRoutedEvent = EventManager.RegisterRoutedEvent("WinMini", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VPFullScreenControlView));
        public event RoutedEventHandler WinMini
        {
            //为UserRoutedEvent路由事件进行注册
            add { this.AddHandler(WinMiniRoutedEvent, value); }
            remove { this.RemoveHandler(WinMiniRoutedEvent, value); }
        }

        private void MiniButton_Click(object sender, RoutedEventArgs e)
        {
            //构造RoutedEventArgs的一个实例，并引发它
            RoutedEventArgs arg = new RoutedEventArgs(WinMiniRoutedEvent, this);
            this.RaiseEvent(arg);
        }

        /// <summary>
        /// Label text for the minimize button, null by default.
        /// </summary>
        public static readonly DependencyProperty MiniTextProperty = DependencyProperty.Register("MiniText", typeof(string), typeof(VPFullScreenControlView), new UIPropertyMetadata(null));

        public string MiniText
        {
            set { this.SetValue(MiniTextProperty, value); }
            get { return (string)this.GetValue(MiniTextProperty); }
        }
        #endregion

        #region 采集事件
        /// <summary>
        /// Bubbling capture request raised from the capture button, the same button whose tooltip
        /// ToolTipsChanged toggles.
        /// </summary>
        public static readonly RoutedEvent WinCaptureRoutedEvent = EventManager.RegisterRoutedEvent("WinCapture", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VPFullScreenControlView));
        public event RoutedEventHandler WinCapture
        {
            //为UserRoutedEvent路由事件进行注册
            add { this.AddHandler(WinCaptureRoutedEvent, value); }
            remove { this.RemoveHandler(WinCaptureRoutedEvent, value); }
        }

        private void btnCapture_Click(object sender, RoutedEventArgs e)
        {
            //构造RoutedEventArgs的一个实例，并引发它
            RoutedEventArgs arg = new RoutedEventArgs(WinCaptureRoutedEvent, this);
            this.RaiseEvent(arg);
        }
        #endregion
    }
}
