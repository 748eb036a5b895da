/*
 * Three calls in this order: BeforeShowDialog, then ShowDialog with a Window, then
 * AfterShowDialog.
 */
using System.Windows;

namespace SoltaRix.Services
{
    interface ISubWindowShowDialog
    {
        void BeforeShowDialog();
        void ShowDialog(Window win);
        void AfterShowDialog();
    }
}
