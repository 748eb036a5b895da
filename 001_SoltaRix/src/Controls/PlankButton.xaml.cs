/*
 * Implements a drawing-tool button that remembers a line weight and a color for each of four
 * tools: rectangle, straight line, arrow and pencil. When the pointer enters or a touch lands, it
 * preselects the matching weight and color radio buttons in its template. CanvasType picks which
 * remembered pair is shown, and it binds two-way by default, so a tool chosen here flows back to
 * the bound source. The mouse-enter and touch-down handlers each detach the other on first use.
 * The touch path also opens the popup named "pop" and checks this button. The four image-source
 * properties are plain stores with no callbacks.
 */
using SoltaRix.Enums;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.Controls
{
    /// <summary>
    /// 面包板按钮
    /// </summary>
    public partial class PlankButton : RadioButton
    {
        /// <summary>
        /// The registered name differs from this field's name; bindings and styles use the
        /// registered string, which matches the CLR wrapper below.
        /// </summary>
        public static readonly DependencyProperty BackSourceProperty = DependencyProperty.Register(
            "BackGroudSource", typeof(ImageSource), typeof(PlankButton),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty BackDisabledSourceProperty = DependencyProperty.Register(
            "BackGroudDisabledSource", typeof(ImageSource), typeof(PlankButton),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty BackHoverSourceProperty = DependencyProperty.Register(
            "BackGroudHoverSource", typeof(ImageSource), typeof(PlankButton),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty BackPressSourceProperty = DependencyProperty.Register(
            "BackGroudPressSource", typeof(ImageSource), typeof(PlankButton),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// BindsTwoWayByDefault lets a binding on CanvasType push the button's value back to its
        /// source without setting Mode=TwoWay in XAML.
        /// </summary>
        public static readonly DependencyProperty CanvasTypeProperty = DependencyProperty.Register(
            nameof(CanvasType), typeof(DrawTypeEnum), typeof(PlankButton),
            new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });

        /// <summary>
        /// None of the eight LastSetting properties has a default, so weights start at the
        /// VPLineWeight zero value and colors at null until they are set.
        /// </summary>
        public static readonly DependencyProperty LastSettingRectWeightProperty = DependencyProperty.Register(
          nameof(LastSettingRectWeight), typeof(VPLineWeight), typeof(PlankButton),
          new FrameworkPropertyMetadata());

        /// <summary>
        /// Colors are kept as strings and compared in UpdateElements against Brush.ToString() text
        /// such as "#FFFF0000", so they must use that exact uppercase #AARRGGBB form.
        /// </summary>
        public static readonly DependencyProperty LastSettingRectColorProperty = DependencyProperty.Register(
            nameof(LastSettingRectColor), typeof(string), typeof(PlankButton),
            new FrameworkPropertyMetadata());

        public static readonly DependencyProperty LastSettingLineWeightProperty = DependencyProperty.Register(
            nameof(LastSettingLineWeight), typeof(VPLineWeight), typeof(PlankButton),
            new FrameworkPropertyMetadata());

        public static readonly DependencyProperty LastSettingLineColorProperty = DependencyProperty.Register(
            nameof(LastSettingLineColor), typeof(string), typeof(PlankButton),
            new FrameworkPropertyMetadata());

        public static readonly DependencyProperty LastSettingArrowWeightProperty = DependencyProperty.Register(
            nameof(LastSettingArrowWeight), typeof(VPLineWeight), typeof(PlankButton),
            new FrameworkPropertyMetadata());

        public static readonly DependencyProperty LastSettingArrowColorProperty = DependencyProperty.Register(
            nameof(LastSettingArrowColor), typeof(string), typeof(PlankButton),
            new FrameworkPropertyMetadata());

        public static readonly DependencyProperty LastSettingPenWeightProperty = DependencyProperty.Register(
           nameof(LastSettingPenWeight), typeof(VPLineWeight), typeof(PlankButton),
           new FrameworkPropertyMetadata());

        public static readonly DependencyProperty LastSettingPenColorProperty = DependencyProperty.Register(
            nameof(LastSettingPenColor), typeof(string), typeof(PlankButton),
            new FrameworkPropertyMetadata());

        public PlankButton()
        {
            InitializeComponent();
        }

        public ImageSource BackGroudSource
        {
            get { return (ImageSource)GetValue(BackSourceProperty); }
            set { SetValue(BackSourceProperty, value); }
        }

        public ImageSource BackGroudDisabledSource
        {
            get { return (ImageSource)GetValue(BackDisabledSourceProperty); }
            set { SetValue(BackDisabledSourceProperty, value); }
        }

        public ImageSource BackGroudHoverSource
        {
            get { return (ImageSource)GetValue(BackHoverSourceProperty); }
            set { SetValue(BackHoverSourceProperty, value); }
        }

        public ImageSource BackGroudPressSource
        {
            get { return (ImageSource)GetValue(BackPressSourceProperty); }
            set { SetValue(BackPressSourceProperty, value); }
        }

        /// <summary>
        /// Selects which LastSetting weight and color pair UpdateElements reads.
        /// </summary>
        public DrawTypeEnum CanvasType
        {
            get { return (DrawTypeEnum)GetValue(CanvasTypeProperty); }
            set { SetValue(CanvasTypeProperty, value); }
        }

        public VPLineWeight LastSettingRectWeight
        {
            get
            {
                return (VPLineWeight)GetValue(LastSettingRectWeightProperty);
            }
            set
            {
                SetValue(LastSettingRectWeightProperty, value);
            }
        }

        public string LastSettingRectColor
        {
            get
            {
                return (string)GetValue(LastSettingRectColorProperty);
            }
            set
            {
                SetValue(LastSettingRectColorProperty, value);
            }
        }

        public VPLineWeight LastSettingLineWeight
        {
            get
            {
                return (VPLineWeight)GetValue(LastSettingLineWeightProperty);
            }
            set
            {
                SetValue(LastSettingLineWeightProperty, value);
            }
        }

        public string LastSettingLineColor
        {
            get
            {
                return (string)GetValue(LastSettingLineColorProperty);
            }
            set
            {
                SetValue(LastSettingLineColorProperty, value);
            }
        }

        public VPLineWeight LastSettingArrowWeight
        {
            get
            {
                return (VPLineWeight)GetValue(LastSettingArrowWeightProperty);
            }
            set
            {
                SetValue(LastSettingArrowWeightProperty, value);
            }
        }

        public string LastSettingArrowColor
        {
            get
            {
                return (string)GetValue(LastSettingArrowColorProperty);
            }
            set
            {
                SetValue(LastSettingArrowColorProperty, value);
            }
        }

        public VPLineWeight LastSettingPenWeight
        {
            get
            {
                return (VPLineWeight)GetValue(LastSettingPenWeightProperty);
            }
            set
            {
                SetValue(LastSettingPenWeightProperty, value);
            }
        }

        public string LastSettingPenColor
        {
            get
            {
                return (string)GetValue(LastSettingPenColorProperty);
            }
            set
            {
                SetValue(LastSettingPenColorProperty, value);
            }
        }

        /// <summary>
        /// Mouse path: drops the touch handler, so from now on only mouse entries refresh the
        /// popup's selection.
        /// </summary>
        private void UC_MouseEnter(object sender, MouseEventArgs e)
        {
            this.TouchDown -= UC_TouchDown;
            UpdateElements();
        }

        /// <summary>
        /// Requires the applied template to contain the three weight buttons and the five color
        /// buttons by these names; FindName returns null for any that is missing.
        /// </summary>
        private void UpdateElements()
        {
            var mini = Template.FindName("MiniBtn", this) as RadioButton;
            var mid = Template.FindName("MidBtn", this) as RadioButton;
            var max = Template.FindName("MaxBtn", this) as RadioButton;

            var red = Template.FindName("RedBtn", this) as RadioButton;
            var yellow = Template.FindName("YellowBtn", this) as RadioButton;
            var green = Template.FindName("GreenBtn", this) as RadioButton;
            var blue = Template.FindName("BlueBtn", this) as RadioButton;
            var black = Template.FindName("BlackBtn", this) as RadioButton;
            // Fallback when CanvasType is none of the four tools: the thinnest weight and the
            // string that Brushes.Red.ToString() produces, so the Min and Red buttons end up
            // checked.
            var lastWeith = VPLineWeight.Min;
            var lastColor = "#FFFF0000";

            // Example: CanvasType = Arrow with LastSettingArrowWeight = Max and
            // LastSettingArrowColor = "#FF0000FF" selects MaxBtn and, because that string equals
            // Brushes.Blue.ToString(), BlueBtn.
            switch (CanvasType)
            {
                case DrawTypeEnum.Rectangle:
                    lastWeith = LastSettingRectWeight;
                    lastColor = LastSettingRectColor;
                    break;
                case DrawTypeEnum.StraightLine:
                    lastWeith = LastSettingLineWeight;
                    lastColor = LastSettingLineColor;
                    break;
                case DrawTypeEnum.Arrow:
                    lastWeith = LastSettingArrowWeight;
                    lastColor = LastSettingArrowColor;
                    break;
                case DrawTypeEnum.Pencil:
                    lastWeith = LastSettingPenWeight;
                    lastColor = LastSettingPenColor;
                    break;
            }
            //线宽
            switch (lastWeith)
            {
                // A weight other than Min, Mid or Max checks no weight button.
                case VPLineWeight.Min:
                    mini.IsChecked = true;
                    break;
                case VPLineWeight.Mid:
                    mid.IsChecked = true;
                    break;
                case VPLineWeight.Max:
                    max.IsChecked = true;
                    break;
            }
            //颜色
            if (lastColor.Equals(Brushes.Red.ToString()))
            {
                // string.Equals is ordinal and case-sensitive, so "#ffff0000" would not select
                // red. The five brush strings all differ, so at most one of these independent
                // checks matches, and a color outside them checks no color button.
                red.IsChecked = true;
            }
            if (lastColor.Equals(Brushes.Yellow.ToString()))
            {
                yellow.IsChecked = true;
            }
            if (lastColor.Equals(Brushes.Green.ToString()))
            {
                // Brushes.Green is the darker "#FF008000", not "#FF00FF00", so only that exact
                // string selects this button.
                green.IsChecked = true;
            }
            if (lastColor.Equals(Brushes.Blue.ToString()))
            {
                blue.IsChecked = true;
            }
            if (lastColor.Equals(Brushes.Black.ToString()))
            {
                black.IsChecked = true;
            }
        }

        /// <summary>
        /// Touch path: drops the mouse handler, opens the popup itself, refreshes the selection and
        /// checks this radio button.
        /// </summary>
        private void UC_TouchDown(object sender, TouchEventArgs e)
        {
            this.MouseEnter -= UC_MouseEnter;
            var popup = Template.FindName("pop", this) as Popup;
            popup.IsOpen = true;
            UpdateElements();
            this.IsChecked = true;
        }
    }
}
