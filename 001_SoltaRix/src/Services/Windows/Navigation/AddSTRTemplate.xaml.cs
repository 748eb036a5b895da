using SoltaRix.Consts;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Export;
using System.Windows;

namespace SoltaRix.Services.Windows.Navigation
{
    /// <summary>
    /// Asks for the authorisation code under which the user's own STR templates are fetched.
    /// Confirming with a code stores it in STRExportSvc.Instance.AuthCode and ends the dialog with
    /// true; the caller then fetches the templates and saves the code.
    /// </summary>
    public partial class AddSTRTemplate : Window
    {
        public AddSTRTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts from the code in use, or else the saved one.
        /// </summary>
        private void Win_Loaded(object sender, RoutedEventArgs e)
        {
            string code = STRExportSvc.Instance.AuthCode;
            if (string.IsNullOrEmpty(code))
            {
                code = LastSettingHelper.ReadValue<string>("STR_AuthCode");
            }
            AuthCodeTb.Text = code ?? string.Empty;
            ConfirmBtn.Content = LanguageSetHelper.GetLanguage(GenericKey.Key_Common_Confirm);
            CancelBtn.Content = LanguageSetHelper.GetLanguage(GenericKey.Key_Common_Cancel);
            AuthCodeTb.Focus();
        }

        /// <summary>
        /// An empty code leaves the dialog open.
        /// </summary>
        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            string code = AuthCodeTb.Text.Trim();
            if (string.IsNullOrEmpty(code))
            {
                return;
            }
            STRExportSvc.Instance.AuthCode = code;
            DialogResult = true;
        }
    }
}
