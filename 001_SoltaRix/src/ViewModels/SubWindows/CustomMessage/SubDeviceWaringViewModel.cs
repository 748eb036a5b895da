/*
 * Device warning dialog model with a cancel-button visibility, collapsed by default, and two
 * horizontal alignments, centred by default, as bindable properties. It fills the inherited
 * confirm, title and content texts from the language dictionary.
 */
using SoltaRix.Enums;
using SoltaRix.Models.SubWindows;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Collections.Generic;

namespace SoltaRix.ViewModels.SubWindows.CustomMessage
{
    public class SubDeviceWaringViewModel : BaseWaringViewModel
    {
        #region Property

        private Visibility cancelVisibility = Visibility.Collapsed;

        public Visibility CancelVisibility
        {
            get { return cancelVisibility; }
            set
            {
                cancelVisibility = value; RaisePropertyChanged("CancelVisibility");
            }
        }

        /// <summary>
        /// Both alignments start at Center; changing either raises PropertyChanged so a bound view
        /// can lay itself out again.
        /// </summary>
        private HorizontalAlignment gridHorizontalAlignment = HorizontalAlignment.Center;
        public HorizontalAlignment GridHorizontalAlignment
        {
            get { return gridHorizontalAlignment; }
            set
            {
                gridHorizontalAlignment = value; RaisePropertyChanged("GridHorizontalAlignment");
            }
        }


        private HorizontalAlignment confirmBtnHorizontalAlignment = HorizontalAlignment.Center;

        public HorizontalAlignment ConfirmBtnHorizontalAlignment
        {
            get { return confirmBtnHorizontalAlignment; }
            set { confirmBtnHorizontalAlignment = value; RaisePropertyChanged("ConfirmBtnHorizontalAlignment"); }
        }
        #endregion

        /// <summary>
        /// Keys are read with the indexer, so a dictionary missing any of the three throws
        /// KeyNotFoundException and leaves the later texts unset.
        /// </summary>
        protected override void RegisterExtendGlobal(Dictionary<string, string> dic)
        {
            ConfirmClear = dic["Key_Common_Confirm"];
            WaringText = dic["Key_SubDeviceWaring_Title"];
            WaringContent = dic["Key_SubDeviceWaring_Content"];
        }
    }
}
