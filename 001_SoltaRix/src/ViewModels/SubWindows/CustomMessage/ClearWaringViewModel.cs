/*
 * Extends the base warning view model with a warning visibility, a book-adjust-save visibility and
 * a save warning text. Each setter raises PropertyChanged under its own name so bound views
 * update.
 */
using LanleVel.MVVM.Framework;
using System.Collections.Generic;
using System.Windows;
using SoltaRix.Models;
using SoltaRix.Enums;
using SoltaRix.Views.SubWindows.CustomMessage;

namespace SoltaRix.ViewModels.SubWindows.CustomMessage
{
    public class ClearWaringViewModel : BaseWaringViewModel
    {
        /// <summary>
        /// Left at the enum default, Visibility.Visible, whereas BookAdjustSaveVisibility starts
        /// Collapsed.
        /// </summary>
        private Visibility waringVisibility;

        public Visibility WaringVisibility
        {
            get { return waringVisibility; }
            set { waringVisibility = value; RaisePropertyChanged("WaringVisibility"); }
        }

        private Visibility bookAdjustSaveVisibility = Visibility.Collapsed;

        public Visibility BookAdjustSaveVisibility
        {
            get { return bookAdjustSaveVisibility; }
            set { bookAdjustSaveVisibility = value; RaisePropertyChanged("BookAdjustSaveVisibility"); }
        }

        private string bookSaveWarning;

        public string BookSaveWarning
        {
            get { return bookSaveWarning; }
            set { bookSaveWarning = value; RaisePropertyChanged("BookSaveWarning"); }
        }

        /// <summary>
        /// These three overrides only defer to the base class and add nothing of their own.
        /// </summary>
        protected override void InitializedAttribute()
        {
            base.InitializedAttribute();
        }

        protected override void InitializedCommand()
        {
            base.InitializedCommand();
        }

        protected override void RegisterLanguageHandle()
        {
            base.RegisterLanguageHandle();
        }

        /// <summary>
        /// Takes nothing from the dictionary, unlike models that fill their texts here.
        /// </summary>
        protected override void RegisterExtendGlobal(Dictionary<string, string> dic)
        {

        }
    }
}
