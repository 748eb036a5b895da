/*
 * A radio button whose template carries twelve images, three inner radio buttons and a popup, and
 * which displays the pen state held in the PenState dependency property. A PenState change
 * switches the images at once if the control is already loaded. Otherwise UC_Loaded applies
 * whatever state is current. UC_MouseEnter checks the inner button that matches PenState, and
 * UC_Click opens the popup named pop. The image sources, popup placement, border brush, vertical
 * offset and disappearing-time values are held as dependency properties with no logic of their own
 * in this class.
 */
using SoltaRix.Models.Visualizer;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.Controls
{
    /// <summary>
    /// PenStateSetBox.xaml 的交互逻辑
    /// </summary>
    public partial class PenStateSetBox : RadioButton
    {
        public PenStateSetBox()
        {
            InitializeComponent();
        }

        #region DP

        /// <summary>
        /// Registered under the name BackGroudSource, and XAML and bindings use that registered
        /// name rather than the field name. Like the other three image properties, it defaults to
        /// null.
        /// </summary>
        public static readonly DependencyProperty BackSourceProperty =
            DependencyProperty.Register("BackGroudSource", typeof(ImageSource), typeof(PenStateSetBox), new FrameworkPropertyMetadata(null));

        public ImageSource BackGroudSource
        {
            get { return (ImageSource)GetValue(BackSourceProperty); }
            set { SetValue(BackSourceProperty, value); }
        }

        public static readonly DependencyProperty BackDisabledSourceProperty =
                DependencyProperty.Register("BackGroudDisabledSource", typeof(ImageSource), typeof(PenStateSetBox), new FrameworkPropertyMetadata(null));

        public ImageSource BackGroudDisabledSource
        {
            get { return (ImageSource)GetValue(BackDisabledSourceProperty); }
            set { SetValue(BackDisabledSourceProperty, value); }
        }

        public static readonly DependencyProperty BackHoverSourceProperty =
                DependencyProperty.Register("BackGroudHoverSource", typeof(ImageSource), typeof(PenStateSetBox), new FrameworkPropertyMetadata(null));

        public ImageSource BackGroudHoverSource
        {
            get { return (ImageSource)GetValue(BackHoverSourceProperty); }
            set { SetValue(BackHoverSourceProperty, value); }
        }
        public static readonly DependencyProperty CheckedSourceProperty =
              DependencyProperty.Register("CheckedSource", typeof(ImageSource), typeof(PenStateSetBox), new FrameworkPropertyMetadata(null));

        public ImageSource CheckedSource
        {
            get { return (ImageSource)GetValue(CheckedSourceProperty); }
            set { SetValue(CheckedSourceProperty, value); }
        }


        /// <summary>
        /// Registered without metadata, so it defaults to PlacementMode.Absolute, the enum's zero
        /// value. VerticalOffset below likewise defaults to 0.0, and BorderBackBrush defaults to
        /// null.
        /// </summary>
        public static readonly DependencyProperty PopPlacementPropety =
               DependencyProperty.Register("PopPlacement", typeof(PlacementMode), typeof(PenStateSetBox));

        public PlacementMode PopPlacement
        {
            get { return (PlacementMode)GetValue(PopPlacementPropety); }
            set { SetValue(PopPlacementPropety, value); }
        }

        public static readonly DependencyProperty BorderBackBrushPropety =
                  DependencyProperty.Register("BorderBackBrush", typeof(SolidColorBrush), typeof(PenStateSetBox));

        public SolidColorBrush BorderBackBrush
        {
            get { return (SolidColorBrush)GetValue(BorderBackBrushPropety); }
            set { SetValue(BorderBackBrushPropety, value); }
        }


        public static readonly DependencyProperty VerticalOffsetProperty =
                 DependencyProperty.Register("VerticalOffset", typeof(double), typeof(PenStateSetBox));

        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        /// <summary>
        /// Holds the collection object itself. Replacing the collection raises a property change
        /// here, while adding or removing items notifies only through the collection's own events.
        /// </summary>
        public static readonly DependencyProperty DisappearTimeModelsProperty =
              DependencyProperty.Register("DisappearTimeModels", typeof(System.Collections.ObjectModel.ObservableCollection<DisappearinTimeModel>), typeof(PenStateSetBox));

        public System.Collections.ObjectModel.ObservableCollection<DisappearinTimeModel> DisappearTimeModels
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<DisappearinTimeModel>)GetValue(DisappearTimeModelsProperty); }
            set { SetValue(DisappearTimeModelsProperty, value); }
        }
        public static readonly DependencyProperty CurDisappearinTimeProperty =
             DependencyProperty.Register("CurDisappearinTime", typeof(DisappearinTimeModel), typeof(PenStateSetBox));

        public DisappearinTimeModel CurDisappearinTime
        {
            get { return (DisappearinTimeModel)GetValue(CurDisappearinTimeProperty); }
            set { SetValue(CurDisappearinTimeProperty, value); }
        }

        /// <summary>
        /// The metadata supplies only a change callback, so the default is the enum's zero value.
        /// WPF calls PenStateChanged only when the new value differs from the old one, so setting
        /// the same state again redraws nothing.
        /// </summary>
        public static readonly DependencyProperty PenStateProperty =
              DependencyProperty.Register("PenState", typeof(SoltaRix.Enums.VP.PenStateEnum), typeof(PenStateSetBox), new PropertyMetadata(PenStateChanged));

        public SoltaRix.Enums.VP.PenStateEnum PenState
        {
            get { return (SoltaRix.Enums.VP.PenStateEnum)GetValue(PenStateProperty); }
            set { SetValue(PenStateProperty, value); }
        }

        #endregion


        /// <summary>
        /// The callback belongs to this class's property, so the sender is a PenStateSetBox. Before
        /// loading, the change is not drawn here, and UC_Loaded later draws whatever PenState holds
        /// at that point.
        /// </summary>
        private static void PenStateChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            var uc = (s as PenStateSetBox);
            if (uc.IsLoaded)
                uc.SetImageVisible((SoltaRix.Enums.VP.PenStateEnum)e.NewValue);
        }

        /// <summary>
        /// In each of four image families, shows exactly one of three variants and collapses the
        /// other two. The second letter of an image name picks the variant: SmoothPen shows NS, HS,
        /// CS and DS; HighLightPen shows NL, HL, CL and DL; DisaperingInk shows NI, HI, CI and DI.
        /// A state that matches none of the three cases leaves all twelve visibilities as they
        /// were.
        /// </summary>
        public void SetImageVisible(SoltaRix.Enums.VP.PenStateEnum state)
        {
            // Template.FindName searches only the applied template. All twelve images must exist
            // there, because a missing name gives null and the assignment below throws
            // NullReferenceException. A collapsed box (the whiteboard panel starts collapsed) has
            // no template applied yet, so it is applied here first.
            this.ApplyTemplate();
            var ns_Img = this.Template.FindName("NS", this) as Image;
            var nl_Img = this.Template.FindName("NL", this) as Image;
            var ni_Img = this.Template.FindName("NI", this) as Image;

            var hs_Img = this.Template.FindName("HS", this) as Image;
            var hi_Img = this.Template.FindName("HI", this) as Image;
            var hl_Img = this.Template.FindName("HL", this) as Image;

            var cs_Img = this.Template.FindName("CS", this) as Image;
            var cl_Img = this.Template.FindName("CL", this) as Image;
            var ci_Img = this.Template.FindName("CI", this) as Image;

            var ds_Img = this.Template.FindName("DS", this) as Image;
            var dl_Img = this.Template.FindName("DL", this) as Image;
            var di_Img = this.Template.FindName("DI", this) as Image;

            switch (state)
            {
                case SoltaRix.Enums.VP.PenStateEnum.SmoothPen:
                    ns_Img.Visibility = Visibility.Visible;
                    nl_Img.Visibility = Visibility.Collapsed;
                    ni_Img.Visibility = Visibility.Collapsed;

                    hs_Img.Visibility = Visibility.Visible;
                    hl_Img.Visibility = Visibility.Collapsed;
                    hi_Img.Visibility = Visibility.Collapsed;

                    cs_Img.Visibility = Visibility.Visible;
                    cl_Img.Visibility = Visibility.Collapsed;
                    ci_Img.Visibility = Visibility.Collapsed;

                    ds_Img.Visibility = Visibility.Visible;
                    dl_Img.Visibility = Visibility.Collapsed;
                    di_Img.Visibility = Visibility.Collapsed;
                    break;
                case SoltaRix.Enums.VP.PenStateEnum.HighLightPen:
                    ns_Img.Visibility = Visibility.Collapsed;
                    nl_Img.Visibility = Visibility.Visible;
                    ni_Img.Visibility = Visibility.Collapsed;

                    hs_Img.Visibility = Visibility.Collapsed;
                    hl_Img.Visibility = Visibility.Visible;
                    hi_Img.Visibility = Visibility.Collapsed;

                    cs_Img.Visibility = Visibility.Collapsed;
                    cl_Img.Visibility = Visibility.Visible;
                    ci_Img.Visibility = Visibility.Collapsed;

                    ds_Img.Visibility = Visibility.Collapsed;
                    dl_Img.Visibility = Visibility.Visible;
                    di_Img.Visibility = Visibility.Collapsed;
                    break;
                case SoltaRix.Enums.VP.PenStateEnum.DisaperingInk:
                    ns_Img.Visibility = Visibility.Collapsed;
                    nl_Img.Visibility = Visibility.Collapsed;
                    ni_Img.Visibility = Visibility.Visible;

                    hs_Img.Visibility = Visibility.Collapsed;
                    hl_Img.Visibility = Visibility.Collapsed;
                    hi_Img.Visibility = Visibility.Visible;

                    cs_Img.Visibility = Visibility.Collapsed;
                    cl_Img.Visibility = Visibility.Collapsed;
                    ci_Img.Visibility = Visibility.Visible;

                    ds_Img.Visibility = Visibility.Collapsed;
                    dl_Img.Visibility = Visibility.Collapsed;
                    di_Img.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Checks the inner button for the current PenState: DisappearingBtn, HighlighterBtn or
        /// SmoothBtn. It only ever sets IsChecked to true and never clears a button. Only the
        /// button for the matching case is dereferenced, so a name absent from the template throws
        /// only while that state is current. A state matching no case checks nothing.
        /// </summary>
        private void UpdateElements()
        {
            var st_Btn = this.Template.FindName("SmoothBtn", this) as RightContentRadioBtn;
            var hl_Btn = this.Template.FindName("HighlighterBtn", this) as RightContentRadioBtn;
            var di_Btn = this.Template.FindName("DisappearingBtn", this) as RightContentRadioBtn;

            switch (PenState)
            {
                case SoltaRix.Enums.VP.PenStateEnum.DisaperingInk:
                    di_Btn.IsChecked = true;
                    break;
                case SoltaRix.Enums.VP.PenStateEnum.HighLightPen:
                    hl_Btn.IsChecked = true;
                    break;
                case SoltaRix.Enums.VP.PenStateEnum.SmoothPen:
                    st_Btn.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Catches up on any PenState change that PenStateChanged skipped because the control was
        /// not yet loaded.
        /// </summary>
        private void UC_Loaded(object sender, RoutedEventArgs e)
        {
            this.SetImageVisible(this.PenState);
        }

        /// <summary>
        /// Syncs the popup's buttons with PenState each time the pointer enters, so the popup shows
        /// the current state when it is next opened.
        /// </summary>
        private void UC_MouseEnter(object sender, MouseEventArgs e)
        {
            this.UpdateElements();
        }

        /// <summary>
        /// Sets IsOpen to true and nothing else, so a click never closes the popup. Because the
        /// control is a RadioButton, the same click also checks it.
        /// </summary>
        private void UC_Click(object sender, RoutedEventArgs e)
        {
            var pop = this.Template.FindName("pop", this) as Popup;
            pop.IsOpen = true;
        }


        
    }

}
