/*
 * Provides a check box that opens a popup of colour choices and keeps the popup's radio buttons in
 * step with the ThickColor string. A change to ThickColor runs UpdateElements, and so does opening
 * the popup. UpdateElements looks up the six colour buttons in the applied template and checks the
 * one whose hex string matches. Closing the popup clears IsChecked. The remaining properties
 * supply background images for the normal, disabled and hover looks, a checked image, the popup
 * placement and a border brush.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.Controls.CustomControls
{
    /// <summary>
    /// ThickColorSetBox.xaml 的交互逻辑
    /// </summary>
    public partial class ThickColorSetBox : CheckBox
    {
        #region 样式
        /// <summary>
        /// Setters and bindings in XAML refer to the registered name BackGroudSource, not to the
        /// field name BackSourceProperty. The same holds for the other BackGroud properties.
        /// </summary>
        public ImageSource BackGroudSource
        {
            get { return (ImageSource)this.GetValue(BackSourceProperty); }
            set { this.SetValue(BackSourceProperty, value); }
        }
        public static readonly DependencyProperty BackSourceProperty = DependencyProperty.Register("BackGroudSource", typeof(ImageSource), typeof(ThickColorSetBox), new FrameworkPropertyMetadata(null));

        public ImageSource BackGroudDisabledSource
        {
            get { return (ImageSource)this.GetValue(BackDisabledSourceProperty); }
            set { this.SetValue(BackDisabledSourceProperty, value); }
        }
        public static readonly DependencyProperty BackDisabledSourceProperty = DependencyProperty.Register("BackGroudDisabledSource", typeof(ImageSource), typeof(ThickColorSetBox), new FrameworkPropertyMetadata(null));

        public ImageSource BackGroudHoverSource
        {
            get { return (ImageSource)this.GetValue(BackHoverSourceProperty); }
            set { this.SetValue(BackHoverSourceProperty, value); }
        }
        public static readonly DependencyProperty BackHoverSourceProperty = DependencyProperty.Register("BackGroudHoverSource", typeof(ImageSource), typeof(ThickColorSetBox), new FrameworkPropertyMetadata(null));

        public ImageSource CheckedSource
        {
            get { return (ImageSource)this.GetValue(CheckedSourceProperty); }
            set { this.SetValue(CheckedSourceProperty, value); }
        }
        public static readonly DependencyProperty CheckedSourceProperty = DependencyProperty.Register("CheckedSource", typeof(ImageSource), typeof(ThickColorSetBox), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Registered without metadata, so it holds the default PlacementMode value until it is
        /// set.
        /// </summary>
        public PlacementMode PopPlacement
        {
            get { return (PlacementMode)this.GetValue(PopPlacementPropety); }
            set { this.SetValue(PopPlacementPropety, value); }
        }
        public static readonly DependencyProperty PopPlacementPropety = DependencyProperty.Register("PopPlacement", typeof(PlacementMode), typeof(ThickColorSetBox));

        /// <summary>
        /// Accepts only a SolidColorBrush. It starts as null.
        /// </summary>
        public SolidColorBrush BorderBackBrush
        {
            get { return (SolidColorBrush)this.GetValue(BorderBackBrushPropety); }
            set { this.SetValue(BorderBackBrushPropety, value); }
        }
        public static readonly DependencyProperty BorderBackBrushPropety = DependencyProperty.Register("BorderBackBrush", typeof(SolidColorBrush), typeof(ThickColorSetBox));
        #endregion

        #region 颜色
        /// <summary>
        /// Expected as an upper-case #RRGGBB string. UpdateElements compares exactly, so "#ff0000"
        /// or "#FFFF0000" selects no button. The default null also selects none.
        /// </summary>
        public string ThickColor
        {
            get { return (string)this.GetValue(ThickColorProperty); }
            set { this.SetValue(ThickColorProperty, value); }
        }
        /// <summary>
        /// Every change of ThickColor, including one made through a binding, reaches UpdateElements
        /// through this callback. Setting the value it already holds does not call it.
        /// </summary>
        public static readonly DependencyProperty ThickColorProperty = DependencyProperty.Register("ThickColor", typeof(string), typeof(ThickColorSetBox), new FrameworkPropertyMetadata(new PropertyChangedCallback(ColorChangedCallback))); private static void ColorChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ThickColorSetBox).UpdateElements();
        }
        #endregion

        #region 构造
        public ThickColorSetBox()
        {
            InitializeComponent();
        }
        #endregion

        #region 边框颜色
        /// <summary>
        /// The buttons are looked up on each call rather than kept in fields, so a replaced
        /// template is picked up the next time this runs.
        /// </summary>
        private void UpdateElements()
        {
            if (this.Template == null) return;
            RadioButton BlackBtn = this.Template.FindName("BlackBtn", this) as RadioButton;
            RadioButton WhiteBtn = this.Template.FindName("WhiteBtn", this) as RadioButton;
            RadioButton RedBtn = this.Template.FindName("RedBtn", this) as RadioButton;
            RadioButton YellowBtn = this.Template.FindName("YellowBtn", this) as RadioButton;
            RadioButton GreenBtn = this.Template.FindName("GreenBtn", this) as RadioButton;
            RadioButton BlueBtn = this.Template.FindName("BlueBtn", this) as RadioButton;

            // Only the matched button is set. Nothing is unchecked here, and a button the
            // template does not hold yet is skipped.
            if (ThickColor == "#000000" && BlackBtn != null) BlackBtn.IsChecked = true;
            if (ThickColor == "#FFFFFF" && WhiteBtn != null) WhiteBtn.IsChecked = true;
            if (ThickColor == "#FF0000" && RedBtn != null) RedBtn.IsChecked = true;
            if (ThickColor == "#FFFF00" && YellowBtn != null) YellowBtn.IsChecked = true;
            if (ThickColor == "#00FF00" && GreenBtn != null) GreenBtn.IsChecked = true;
            if (ThickColor == "#0000FF" && BlueBtn != null) BlueBtn.IsChecked = true;
        }
        #endregion

        #region 触摸及鼠标驱动支持
        private void UC_TouchDown(object sender, TouchEventArgs e)
        {
        }

        private void UC_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Pop_Closed(object sender, EventArgs e)
        {
            // Unchecks the box whenever the popup closes, whatever closed it.
            this.IsChecked = false;
        }

        private void Pop_Opened(object sender, EventArgs e)
        {
            // Re-syncs the buttons on open. A ThickColor change made before the template was
            // applied was dropped by the early return in UpdateElements.
            UpdateElements();
        }
        #endregion
    }
}
