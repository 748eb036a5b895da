/*
 * Shows a password prompt whose outcome the caller reads from DialogResult. Confirm sets it to
 * true and Cancel sets it to false, and each then closes the window. Once the window has loaded,
 * it sizes the main border and fills the title and button texts from the current language package.
 */
using SoltaRix.Consts;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows.CustomMessage
{
    /// <summary>
    /// PasswordWndow.xaml 的交互逻辑
    /// </summary>
    public partial class PasswordWndow : Window
    {
        #region---構造函數---
        public PasswordWndow()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(PasswordWndow_Loaded);
        }
        #endregion
 
        private void PasswordWndow_Loaded(object sender, RoutedEventArgs e)
        {
            // ActualWidth is only known after layout, which is why this runs in Loaded; an
            // 800-wide window, for example, gives a 400-wide border.
            MainBorder.Width = this.ActualWidth * 0.5;
 
            this.PasswordTitle.Text = LanguageHelper.CurrentPackage[GenericKey.Key_Password];
            this.CancelBtn.Content = LanguageHelper.CurrentPackage[GenericKey.Key_Common_Cancel];
            this.ConfirmBtn.Content = LanguageHelper.CurrentPackage[GenericKey.Key_Common_Confirm];
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

       
    }
}
