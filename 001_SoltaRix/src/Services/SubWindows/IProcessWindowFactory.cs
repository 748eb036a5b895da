/*
 * Declares the variants of the progress window a caller can open, each with an owner window and
 * the text to show, along with the calls that change that window's text, page and value while it
 * is open.
 */
using System;
using System.Windows;

namespace SoltaRix.Services.SubWindows
{
    /// <summary>
    /// Creates the progress window and updates the one created last.
    /// </summary>
    public interface IProcessWindowFactory
    {
        Window CreateOnlyProcessWindow(string showText, Window pWindow, Boolean isShowProPos);

        /// <summary>
        /// This variant also takes a count, and the next one keeps the cancel action.
        /// </summary>
        Window CreateProcessOCRWindow(string showText, Window ownerWindow, string processText, Action cancelAction, Boolean isIndeterminate, int count);

        Window CreateProcessWindow(string showText, Window ownerWindow, string processText, Action cancelAction, Boolean isIndeterminate);

        Window CreateProcessWindowNoCancel(string showText, Window ownerWindow, string processText);

        /// <summary>
        /// These calls need a window opened by a Create method first.
        /// </summary>
        void UpdateContentText(string progress);

        void UpdatePageText(string value);

        void UpdaetProcessValue(double processValue);
    }
}
