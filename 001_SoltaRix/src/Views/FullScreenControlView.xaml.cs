/*
 * Code-behind for a full-screen toolbar control that turns button clicks into bubbling routed
 * events and exposes string dependency properties for button labels. The click handlers raise the
 * close and left-rotate events with this control as source, so a containing element subscribes
 * through WinClose or LeftRotateCommand instead of reaching into the control. On load it
 * subscribes to the shared tooltip-setting event and applies the saved setting once, enabling or
 * disabling tooltips on three named buttons.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Views
{
    /// <summary>
    /// FullScreenControlView.xaml 的交互逻辑
    /// </summary>
    public partial class FullScreenControlView
    {
        public FullScreenControlView()
        {
            InitializeComponent();
        }

        #region   关闭、旋转与缩放属性
        /// <summary>
        /// Bubble routing sends the event up from this control through its ancestors, so any
        /// containing element can handle it; the static field means registration happens once per
        /// type.
        /// </summary>
        public static readonly RoutedEvent WinCloseRoutedEvent = EventManager.RegisterRoutedEvent("WinClose", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FullScreenControlView));
        /// <summary>
        /// The CLR wrapper keeps handlers in the element's routed-event store instead of a delegate
        /// field, and this is what lets markup attach to WinClose.
        /// </summary>
        public event RoutedEventHandler WinClose
        {
            //为UserRoutedEvent路由事件进行注册
            add { this.AddHandler(WinCloseRoutedEvent, value); }
            remove { this.RemoveHandler(WinCloseRoutedEvent, value); }
        }

        /// <summary>
        /// The new args carry this control as Source, so handlers higher up can tell which toolbar
        /// raised the close request even after it has bubbled.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            //构造RoutedEventArgs的一个实例，并引发它
            RoutedEventArgs arg = new RoutedEventArgs(WinCloseRoutedEvent, this);
            this.RaiseEvent(arg);
        }

        /// <summary>
        /// Label text for the close button, held as a dependency property so it can be data-bound
        /// or styled; it stays null until a value is set.
        /// </summary>
        public static readonly DependencyProperty CloseTextProperty = DependencyProperty.Register("CloseText", typeof(string), typeof(FullScreenControlView), new UIPropertyMetadata(null));

        public string CloseText
        {
            set { this.SetValue(CloseTextProperty, value); }
            get { return (string)this.GetValue(CloseTextProperty); }
        }

        /// <summary>
        /// 左旋转
        /// </summary>
        public string LeftRotateText1 = "123";
        /// <summary>
        /// 视频左旋转  左旋转 用户自定义控件的路由事件
        /// </summary>
        public static readonly RoutedEvent LeftRotateEvent = EventManager.RegisterRoutedEvent("LeftRotateClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FullScreenControlView));
        /// <summary>
        /// Wraps LeftRotateEvent, which is registered as LeftRotateClick, so the CLR event name and
        /// the routed event name differ.
        /// </summary>
        public event RoutedEventHandler LeftRotateCommand
        {
            //为UserRoutedEvent路由事件进行注册
            add { this.AddHandler(LeftRotateEvent, value); }
            remove { this.RemoveHandler(LeftRotateEvent, value); }
        }

        /// <summary>
        /// Raises LeftRotateEvent with this control as Source; a handler that sets Handled stops it
        /// from bubbling further.
        /// </summary>
        private void LeftRotate_Click(object sender, RoutedEventArgs e)
        {
            //构造RoutedEventArgs的一个实例，并引发它
            RoutedEventArgs arg = new RoutedEventArgs(LeftRotateEvent, this);
            this.RaiseEvent(arg);
        }

        /// <summary>
        /// Bindable left-rotate label, separate from the plain LeftRotateText1 field, which is not
        /// a dependency property and cannot be a binding target.
        /// </summary>
        public static readonly DependencyProperty LeftRotateTextProperty = DependencyProperty.Register("LeftRotateText", typeof(string), typeof(FullScreenControlView), new UIPropertyMetadata(null));

        public string LeftRotateText
        {
            set { this.SetValue(LeftRotateTextProperty, value); }
            get { return (string)this.GetValue(LeftRotateTextProperty); }
        }

        /// <summary>
        /// The remaining label properties follow the same pattern: a string owned by this type with
        /// a null default.
        /// </summary>
        public static readonly DependencyProperty RightRotateTextProperty = DependencyProperty.Register("RightRotateText", typeof(string), typeof(FullScreenControlView), new UIPropertyMetadata(null));

        public string RightRotateText
        {
            set { this.SetValue(RightRotateTextProperty, value); }
            get { return (string)this.GetValue(RightRotateTextProperty); }
        }

        public static readonly DependencyProperty ZoomOutTextProperty = DependencyProperty.Register("ZoomOutText", typeof(string), typeof(FullScreenControlView), new UIPropertyMetadata(null));

        public string ZoomOutText
        {
            set { this.SetValue(ZoomOutTextProperty, value); }
            get { return (string)this.GetValue(ZoomOutTextProperty); }
        }

        public static readonly DependencyProperty ZoomInTextProperty = DependencyProperty.Register("ZoomInText", typeof(string), typeof(FullScreenControlView), new UIPropertyMetadata(null));

        public string ZoomInText
        {
            set { this.SetValue(ZoomInTextProperty, value); }
            get { return (string)this.GetValue(ZoomInTextProperty); }
        }

        public static readonly DependencyProperty OptimalTextProperty = DependencyProperty.Register("OptimalText", typeof(string), typeof(FullScreenControlView), new UIPropertyMetadata(null));

        public string OptimalText
        {
            set { this.SetValue(OptimalTextProperty, value); }
            get { return (string)this.GetValue(OptimalTextProperty); }
        }

        public static readonly DependencyProperty OriginalTextProperty = DependencyProperty.Register("OriginalText", typeof(string), typeof(FullScreenControlView), new UIPropertyMetadata(null));

        public string OriginalText
        {
            set { this.SetValue(OriginalTextProperty, value); }
            get { return (string)this.GetValue(OriginalTextProperty); }
        }



        public static readonly DependencyProperty FullScreenCommandTextProperty = DependencyProperty.Register("FullScreenCommandText", typeof(string), typeof(FullScreenControlView), new UIPropertyMetadata(null));

        public string FullScreenCommandText
        {
            set { this.SetValue(FullScreenCommandTextProperty, value); }
            get { return (string)this.GetValue(FullScreenCommandTextProperty); }
        }
        #endregion

        #region 工具提示开关相应事件

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribing before the setting is read means any change published after this point
            // also reaches the control.
            EventAggregator<ToolTipsChangeEventArg>.Instance.Event += ToolTipsChanged;
			// The saved value seeds the initial tooltip state, so it matches the last setting
			// before any change event arrives.
			bool enabled = LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
			// Reuses the change handler with a null sender, so the initial update and later
			// updates take the same path.
			ToolTipsChanged(null, new ToolTipsChangeEventArg { IsEnabled = enabled });
        }

		private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
		{
			// Applies the flag to these three named buttons only; other controls keep their own
			// tooltip setting.
			ToolTipService.SetIsEnabled(btnCapture, arg2.IsEnabled);
			ToolTipService.SetIsEnabled(btnStart, arg2.IsEnabled);
			ToolTipService.SetIsEnabled(btnStop, arg2.IsEnabled);
		}
		#endregion
	}
}
