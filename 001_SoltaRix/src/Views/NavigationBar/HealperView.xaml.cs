/*
 * Code-behind for a user control with eight image buttons. After loading the XAML layout, it swaps
 * each button's normal, hover and pressed images for application-wide resources when the product
 * name in App.SoftwareModel contains the marker text checked below. For any other product name,
 * the images set in XAML stay untouched. The swap happens once, in the constructor, so a later
 * change of product name has no effect on a control already built.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SoltaRix.Views.NavigationBar
{
    /// <summary>
    /// HealperView.xaml 的交互逻辑
    /// </summary>
    public partial class HealperView : UserControl
    {
        public HealperView()
        {
            // Must come first: the named button fields are only assigned by InitializeComponent,
            // so touching them earlier would throw a NullReferenceException.
            InitializeComponent();

            // Contains is case-sensitive and matches anywhere in the name, so any product name
            // containing this exact text gets the alternative image set.
            if (App.SoftwareModel.Soft_Name.Contains("JalviFen"))
            {
                // Each lookup uses the application's resource dictionary, which returns null for a
                // missing key, and the as cast yields null for a non-image value, so a typo leaves
                // the button without an image rather than throwing.
                this.GettingBtn.Source = Application.Current.Resources["Getting_started_normal"] as ImageSource;
                this.GettingBtn.HoverSource = Application.Current.Resources["Getting_started_over"] as ImageSource;
                this.GettingBtn.PressSource = Application.Current.Resources["Getting_started_pressed"] as ImageSource;

                this.KnowleageBtn.Source = Application.Current.Resources["Knowledge_base_normal"] as ImageSource;
                this.KnowleageBtn.HoverSource = Application.Current.Resources["Knowledge_base_over"] as ImageSource;
                this.KnowleageBtn.PressSource = Application.Current.Resources["Knowledge_base_pressed"] as ImageSource;

                this.ProductBtn.Source = Application.Current.Resources["Product_support_normal"] as ImageSource;
                this.ProductBtn.HoverSource = Application.Current.Resources["Product_support_over"] as ImageSource;
                this.ProductBtn.PressSource = Application.Current.Resources["Product_support_pressed"] as ImageSource;

                this.UserBtn.Source = Application.Current.Resources["User_guide_normal"] as ImageSource;
                this.UserBtn.HoverSource = Application.Current.Resources["User_guide_over"] as ImageSource;
                this.UserBtn.PressSource = Application.Current.Resources["User_guide_pressed"] as ImageSource;

                this.AskBtn.Source = Application.Current.Resources["Ask_a_question_normal"] as ImageSource;
                this.AskBtn.HoverSource = Application.Current.Resources["Ask_a_question_over"] as ImageSource;
                this.AskBtn.PressSource = Application.Current.Resources["Ask_a_question_pressed"] as ImageSource;

                this.RegisterBtn.Source = Application.Current.Resources["Register_normal"] as ImageSource;
                this.RegisterBtn.HoverSource = Application.Current.Resources["Register_over"] as ImageSource;
                this.RegisterBtn.PressSource = Application.Current.Resources["Register_pressed"] as ImageSource;

                this.OnlineBtn.Source = Application.Current.Resources["Online_Store_normal"] as ImageSource;
                this.OnlineBtn.HoverSource = Application.Current.Resources["Online_Store_over"] as ImageSource;
                this.OnlineBtn.PressSource = Application.Current.Resources["Online_Store_pressed"] as ImageSource;

                this.UpdateBtn.Source = Application.Current.Resources["Search_for_updates_normal"] as ImageSource;
                this.UpdateBtn.HoverSource = Application.Current.Resources["Search_for_updates_over"] as ImageSource;
                this.UpdateBtn.PressSource = Application.Current.Resources["Search_for_updates_pressed"] as ImageSource;
            }
        }
    }
}
