/*
 * Opens two localized dialogs. The first is a processing window, created through the view model
 * locator and returned to the caller with ShowInTaskbar turned off. The second is a modal save
 * confirmation whose IsOk value is returned after it closes.
 */
using System.Windows;
using SoltaRix.ViewModels.BookEditWindows;
using SoltaRix.Views.BookEditWindows;
using SoltaRix.ViewModels;
using SoltaRix.Views;
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.Helpers
{
    public class OCRShowDialogHelper
    {
        public static Window ShowProcessWarn()
        {
            var text = LanguageHelper.CurrentPackage;
            // The window's text comes from the current language package; the window object is
            // returned so the caller can control it.
            var window = ViewModelLocator.GetInstance().ProcessWindow.CreateOnlyProcessWindow(text["BEPROCESSINGKEY"], null, true);
            window.ShowInTaskbar = false;
            return window;
        }

        public static bool ShowSaveAlert()
        {
            var model = new BookEditSaveAlertViewModel();
            var text = LanguageHelper.CurrentPackage;
            model.ContentText = text["BOOKSAVEOPERATIONKEY"];
            model.WarnningText = text["CLEARWARINGKEY"];
            model.CancelText = text["Key_Common_Cancel"];
            model.SaveText = text["BENOKKEY"];
            var window = new BookSaveConfirmWindow()
            {
                DataContext = model,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            // ShowDialog blocks until the window closes; the result is read from the window's IsOk
            // property, not from ShowDialog's return value.
            window.ShowDialog();

            return window.IsOk;
        }
    }
}
