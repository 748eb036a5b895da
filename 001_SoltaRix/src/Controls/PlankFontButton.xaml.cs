/*
 * A radio button opens a popup of font-size and font-colour choices and marks the stored choices
 * in it. UC_MouseEnter and UC_TouchDown both call UpdateElements, which reads
 * LastSettingFontWeight and LastSettingFontColor and checks the matching size and colour
 * RadioButtons found by name in the control template. Each handler detaches the other, so the
 * first kind of input used decides which handler keeps running. Touch also opens the popup named
 * "pop" and checks the button itself. The four image properties are only stored here; this code
 * never reads them.
 */
using SoltaRix.Enums;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.Controls
{
    /// <summary>
    /// PlankFontButton.xaml 的交互逻辑
    /// </summary>
    public partial class PlankFontButton : RadioButton
    {
        #region 依赖属性

        public static readonly DependencyProperty BackSourceProperty =
            DependencyProperty.Register("BackGroudSource", typeof(ImageSource), typeof(PlankFontButton),
            new FrameworkPropertyMetadata((ImageSource)null));

        /// <summary>
        /// 获取或设置图片资源
        /// </summary>
        public ImageSource BackGroudSource
        {
            get { return (ImageSource)GetValue(BackSourceProperty); }
            set { SetValue(BackSourceProperty, value); }
        }


        public static readonly DependencyProperty BackDisabledSourceProperty =
            DependencyProperty.Register("BackGroudDisabledSource", typeof(ImageSource), typeof(PlankFontButton),
            new FrameworkPropertyMetadata((ImageSource)null));

        /// <summary>
        /// 获取或设置图片资源
        /// </summary>
        public ImageSource BackGroudDisabledSource
        {
            get { return (ImageSource)GetValue(BackDisabledSourceProperty); }
            set { SetValue(BackDisabledSourceProperty, value); }
        }


        public static readonly DependencyProperty BackHoverSourceProperty =
            DependencyProperty.Register("BackGroudHoverSource", typeof(ImageSource), typeof(PlankFontButton),
            new FrameworkPropertyMetadata((ImageSource)null));

        /// <summary>
        /// 获取或设置图片资源
        /// </summary>
        public ImageSource BackGroudHoverSource
        {
            get { return (ImageSource)GetValue(BackHoverSourceProperty); }
            set { SetValue(BackHoverSourceProperty, value); }
        }


        public static readonly DependencyProperty BackPressSourceProperty =
            DependencyProperty.Register("BackGroudPressSource", typeof(ImageSource), typeof(PlankFontButton),
            new FrameworkPropertyMetadata((ImageSource)null));

        /// <summary>
        /// 获取或设置图片资源
        /// </summary>
        public ImageSource BackGroudPressSource
        {
            get { return (ImageSource)GetValue(BackPressSourceProperty); }
            set { SetValue(BackPressSourceProperty, value); }
        }

        /// <summary>
        /// No default value is given, so for this enum property WPF uses the enum's zero value
        /// until one is set, and UpdateElements marks whichever size button that value maps to.
        /// </summary>
        public static readonly DependencyProperty LastSettingFontWeightProperty =
            DependencyProperty.Register("LastSettingFontWeight", typeof(VPFontEnum), typeof(PlankFontButton),
            new FrameworkPropertyMetadata());

        /// <summary>
        /// 获取或设置字体大小
        /// </summary>
        public VPFontEnum LastSettingFontWeight
        {
            get { return (VPFontEnum)GetValue(LastSettingFontWeightProperty); }
            set { SetValue(LastSettingFontWeightProperty, value); }
        }

        /// <summary>
        /// Must hold the ToString() form of a WPF solid colour brush (for example Brushes.Red gives
        /// "#FFFF0000"), because UpdateElements compares strings exactly. While it is unset,
        /// UpdateElements treats the colour as red.
        /// </summary>
        public static readonly DependencyProperty LastSettingFontColorProperty =
            DependencyProperty.Register("LastSettingFontColor", typeof(string), typeof(PlankFontButton),
            new FrameworkPropertyMetadata());

        /// <summary>
        /// 获取或设置字体颜色
        /// </summary>
        public string LastSettingFontColor
        {
            get { return (string)GetValue(LastSettingFontColorProperty); }
            set { SetValue(LastSettingFontColorProperty, value); }
        }

        #endregion

        public PlankFontButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Mouse path: detaching UC_TouchDown means a later touch no longer opens the popup or
        /// checks the button from this code, and removing a handler that is not attached does
        /// nothing. Only the size and colour marks are refreshed here.
        /// </summary>
        private void UC_MouseEnter(object sender, MouseEventArgs e)
        {
            this.TouchDown -= UC_TouchDown;
            UpdateElements();
        }

        /// <summary>
        /// Syncs the popup's buttons with the stored settings. Nothing here sets a button to false,
        /// so clearing an earlier mark relies on how the template groups its RadioButtons.
        /// </summary>
        private void UpdateElements()
        {
            // The names must match x:Name values in this control's template, so the lookups only
            // find parts once that template has been applied.
            var mini = this.Template.FindName("MiniBtn", this) as RadioButton;
            var mid = this.Template.FindName("MidBtn", this) as RadioButton;
            var max = this.Template.FindName("MaxBtn", this) as RadioButton;

            var red = this.Template.FindName("RedBtn", this) as RadioButton;
            var yellow = this.Template.FindName("YellowBtn", this) as RadioButton;
            var green = this.Template.FindName("GreenBtn", this) as RadioButton;
            var blue = this.Template.FindName("BlueBtn", this) as RadioButton;
            var black = this.Template.FindName("BlackBtn", this) as RadioButton;

            // The locals shadow the properties. The weight default is replaced at once by the
            // property value, while the colour default is kept only when the property is null.
            VPFontEnum LastSettingFontWeight = VPFontEnum.Mini;
            string LastSettingFontColor = Brushes.Red.ToString();

            LastSettingFontWeight = this.LastSettingFontWeight;
            LastSettingFontColor = this.LastSettingFontColor ?? LastSettingFontColor;

            // A weight outside Mini, Mid and Max falls through and marks no size button.
            switch (LastSettingFontWeight)
            {
                case VPFontEnum.Mini:
                    mini.IsChecked = true;
                    break;
                case VPFontEnum.Mid:
                    mid.IsChecked = true;
                    break;
                case VPFontEnum.Max:
                    max.IsChecked = true;
                    break;
            }

            // The comparison is exact and case-sensitive, so "#ffff0000" would not match red. The
            // five colour strings differ, so at most one of these checks matches, and a colour
            // outside them marks nothing.
            if (LastSettingFontColor.Equals(Brushes.Red.ToString()))
            {
                red.IsChecked = true;
            }

            if (LastSettingFontColor.Equals(Brushes.Yellow.ToString()))
            {
                yellow.IsChecked = true;
            }

            if (LastSettingFontColor.Equals(Brushes.Green.ToString()))
            {
                green.IsChecked = true;
            }

            if (LastSettingFontColor.Equals(Brushes.Blue.ToString()))
            {
                blue.IsChecked = true;
            }

            if (LastSettingFontColor.Equals(Brushes.Black.ToString()))
            {
                black.IsChecked = true;
            }
        }

        /// <summary>
        /// Touch path: detaches UC_MouseEnter, opens the popup, refreshes its marks and then checks
        /// this button, which as a RadioButton can uncheck others in its group.
        /// </summary>
        private void UC_TouchDown(object sender, TouchEventArgs e)
        {
            this.MouseEnter -= UC_MouseEnter;
            var pop = this.Template.FindName("pop", this) as System.Windows.Controls.Primitives.Popup;
            pop.IsOpen = true;

            UpdateElements();

            this.IsChecked = true;
        }
    }
}
