/*
 * Provides a check box that lets the user pick a grid split layout and announces the choice as a
 * bubbling routed event. Radio buttons whose Checked events reach RadioButton_Checked map their
 * own name to an on flag, an index and a cell count. OnGridLinesChanged stores the index and count
 * in Index and Num, then raises GridLinesChangedEvent with the same three values. Bindings on
 * Index and Num and handlers further up the tree therefore see one consistent layout. The four
 * image properties carry artwork for the normal, hover, pressed and disabled looks.
 */
using SoltaRix.EventHandlers.VisualizerPanel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// SplitLineBox.xaml 的交互逻辑
    /// </summary>
    public partial class SplitLineBox : CheckBox
    {
        #region SplitLineBox
        public SplitLineBox()
        {
            InitializeComponent();
        }
        #endregion
        #region Properties & Fields

        #region 效果图依赖属性
        /// <summary>
        /// Image for the normal look. Like the other three image properties it defaults to null, so
        /// no image is shown until one is set.
        /// </summary>
        public ImageSource Source
        {
            get { return (ImageSource)this.GetValue(SourceProperty); }
            set { this.SetValue(SourceProperty, value); }
        }
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(SplitLineBox), new FrameworkPropertyMetadata(null));

        public ImageSource HoverSource
        {
            get { return (ImageSource)this.GetValue(HoverSourceProperty); }
            set { this.SetValue(HoverSourceProperty, value); }
        }
        public static readonly DependencyProperty HoverSourceProperty = DependencyProperty.Register("HoverSource", typeof(ImageSource), typeof(SplitLineBox), new FrameworkPropertyMetadata(null));

        public ImageSource PressSource
        {
            get { return (ImageSource)this.GetValue(PressSourceProperty); }
            set { this.SetValue(PressSourceProperty, value); }
        }
        public static readonly DependencyProperty PressSourceProperty = DependencyProperty.Register("PressSource", typeof(ImageSource), typeof(SplitLineBox), new FrameworkPropertyMetadata(null));

        public ImageSource DisabledSource
        {
            get { return (ImageSource)this.GetValue(DisabledSourceProperty); }
            set { this.SetValue(DisabledSourceProperty, value); }
        }
        public static readonly DependencyProperty DisabledSourceProperty = DependencyProperty.Register("DisabledSource", typeof(ImageSource), typeof(SplitLineBox), new FrameworkPropertyMetadata(null));
        #endregion

        #region 数量/样式
        /// <summary>
        /// Cell count of the chosen layout. It is registered without metadata, so it starts at 0,
        /// which matches the values NoneBtn reports.
        /// </summary>
        public int Num
        {
            get { return (int)this.GetValue(NumProperty); }
            set { this.SetValue(NumProperty, value); }
        }
        public static readonly DependencyProperty NumProperty = DependencyProperty.Register("Num", typeof(int), typeof(SplitLineBox));

        /// <summary>
        /// Layout code of the chosen layout: 0 for none, 1 for horizontal, 2 for vertical, or the
        /// number of cells per side for the square grids.
        /// </summary>
        public int Index
        {
            get { return (int)this.GetValue(IndexProperty); }
            set { this.SetValue(IndexProperty, value); }
        }
        public static readonly DependencyProperty IndexProperty = DependencyProperty.Register("Index", typeof(int), typeof(SplitLineBox));
        #endregion

        #region 变化事件
        /// <summary>
        /// 属性变化事件定义路由事件的注册
        /// </summary>
        public static readonly RoutedEvent GridLinesChangedEvent = EventManager.RegisterRoutedEvent("GridLinesChangedHandle", RoutingStrategy.Bubble,
            typeof(SplitGridNumChangedEventArg), typeof(SplitLineBox));

        /// <summary>
        /// 声明并定义扩展事件
        /// </summary>
        public event RoutedEventHandler GridLinesChangedHandle
        {
            // Handlers added here receive a SplitGridNumChangedEventArg carrying IsOpen, Index and
            // Num.
            add { this.AddHandler(GridLinesChangedEvent, value); }
            remove { this.RemoveHandler(GridLinesChangedEvent, value); }
        }

        /// <summary>
        /// 事件触发
        /// </summary>
        public void OnGridLinesChanged(bool isOpen, int index, int num)
        {
            // Index and Num are set before the event is raised, so a handler that reads the
            // sender's properties already sees the new layout.
            this.Index = index;
            this.Num = num;

            SplitGridNumChangedEventArg newEventArgs = new SplitGridNumChangedEventArg { IsOpen = isOpen, Index=index,Num=num };
            // RaiseEvent needs RoutedEvent set on the args. Source is set to this so the bubbling
            // event reports this box as its origin.
            newEventArgs.RoutedEvent = SplitLineBox.GridLinesChangedEvent;
            newEventArgs.Source = this;
            this.RaiseEvent(newEventArgs);
        }
        #endregion
        #endregion

        #region private
        /// <summary>
        /// Translates the name of the checked radio button into a layout. For ThreeBtn the call is
        /// OnGridLinesChanged(true, 3, 9): index 3 is the number of cells per side and 9 = 3 × 3 is
        /// the cell count. EightBtn gives 8 and 64 the same way. Horizontal and vertical both
        /// report one cell and differ only by index.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Nothing is raised while this box is unchecked. IsChecked is read through Value, so
            // it must be true or false here, not null.
            if (this.IsChecked.Value)
            {
                // A name outside the eight listed raises no event and leaves Index and Num as they
                // were.
                string str = rb.Name.ToString();
                if (str == "NoneBtn") OnGridLinesChanged(false, 0, 0);
                if (str == "HorizontalBtn") OnGridLinesChanged(true, 1, 1);
                if (str == "VerticalBtn") OnGridLinesChanged(true, 2, 1);
                if (str == "ThreeBtn") OnGridLinesChanged(true, 3, 9);
                if (str == "FourBtn") OnGridLinesChanged(true, 4, 16);
                if (str == "EightBtn") OnGridLinesChanged(true, 8, 64);
                if (str == "SixteenBtn") OnGridLinesChanged(true, 16, 256);
                if (str == "ThirtyTwoBtn") OnGridLinesChanged(true, 32, 1024);
            }
        }
        #endregion
    }
}
