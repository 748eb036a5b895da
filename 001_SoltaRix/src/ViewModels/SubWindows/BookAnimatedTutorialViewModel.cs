/*
 * Supplies the bindable text and commands for the book animated tutorial window. The loaded,
 * closing and left-button-down events are passed as EventCommandParameter to static handlers on
 * BookAnimatedTutorialViewModelService, so none of those handlers is tied to this instance. Both
 * labels come from the current LanleVel language package. NotAutoOpenVideoIsEnabled starts true,
 * and nothing in this class changes it afterwards.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using SoltaRix.Helpers;
using SoltaRix.ViewModels.Services.SubWindows;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.SubWindows
{
    public class BookAnimatedTutorialViewModel : BaseViewModel
    {
        private string playVideoText;

        private bool notAutoOpenVideoIsEnabled = true;

        private string notAutoOpenVideo;

        #region 属性

        public ICommand WinLoadedCommand { get; set; }

        public ICommand WinCloseCommand { get; set; }

        public ICommand MouseLeftButtonDownCommand { get; set; }

        #endregion

        /// <summary>
        /// 播放按键
        /// </summary>
        public string PlayVideoText
        {
            get { return this.playVideoText; }
            // Raises PropertyChanged on every assignment, even when the text is unchanged. The two
            // setters below return early on equal values instead.
            set
            {
                this.playVideoText = value;
                this.RaisePropertyChanged("PlayVideoText");
            }
        }

        public bool NotAutoOpenVideoIsEnabled
        {
            get { return this.notAutoOpenVideoIsEnabled; }
            set
            {
                // Returning early stops a repeated equal assignment from notifying bindings again.
                if (this.notAutoOpenVideoIsEnabled == value)
                {
                    return;
                }

                this.notAutoOpenVideoIsEnabled = value;
                this.RaisePropertyChanged("NotAutoOpenVideoIsEnabled");
            }
        }

        /// <summary>
        /// 不自动打开
        /// </summary>
        public string NotAutoOpenVideo
        {
            get { return this.notAutoOpenVideo; }
            set
            {
                if (this.notAutoOpenVideo == value)
                {
                    return;
                }

                this.notAutoOpenVideo = value;
                this.RaisePropertyChanged("NotAutoOpenVideo");
            }
        }

        /// <summary>
        /// 属性
        /// </summary>
        protected override void InitializedAttribute()
        {

        }

        protected override void InitializedCommand()
        {
            // Closing is bound to WinClosing. All three handlers are static, so they share no
            // instance state with this view-model.
            this.WinLoadedCommand = new DelegateCommand<EventCommandParameter>(BookAnimatedTutorialViewModelService.WinLoaded);
            this.WinCloseCommand = new DelegateCommand<EventCommandParameter>(BookAnimatedTutorialViewModelService.WinClosing);
            this.MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(BookAnimatedTutorialViewModelService.MouseLeftButtonDown);
        }

        protected override void RegisterLanguageHandle()
        {
            Dictionary<string, string> lanPackage = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage;
            // The play label is optional. When the key is missing, PlayVideoText keeps its
            // previous value.
            if (lanPackage.ContainsKey("PLAYVIDEOTEXTKEY"))
            {
                this.PlayVideoText = lanPackage["PLAYVIDEOTEXTKEY"];
            }
			
            // This key is read without a ContainsKey check, so the package must contain it. A
            // missing entry throws KeyNotFoundException.
            this.NotAutoOpenVideo = lanPackage["Key_Book_VideoTeach"];
        }
    }
}
