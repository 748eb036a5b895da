using System.Windows;

namespace SoltaRix.Services.SubWindows
{
    public interface IAutoCloseDialogFactory
    {
        /// <summary>
        /// One argument: info; two: warn type and title; three: warn type, title and info.
        /// </summary>
        Window CreateAutoCloseWindow(params string[] args);
    }
}
