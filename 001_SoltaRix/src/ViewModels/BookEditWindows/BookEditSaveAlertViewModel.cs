/*
 * Backs the save prompt for a book edit. Four label strings raise change notifications for
 * binding, and two commands close the BookSaveConfirmWindow passed as their parameter. Save sets
 * the window's IsOk to true and cancel sets it to false. Only after the window is closed does each
 * command raise its own event, OnSave or OnCancel, so a subscriber can react to the choice without
 * holding the window. Both events are optional: with no subscriber, the window still closes and
 * IsOk still carries the result.
 */
using SoltaRix.Models.CustomCommand;
using SoltaRix.Views.BookEditWindows;
using LanleVel.MVVM.Framework;
using System.Windows.Input;

namespace SoltaRix.ViewModels.BookEditWindows
{
    /// <summary>
    /// Save success confirm ViewModel.
    /// </summary>
    public class BookEditSaveAlertViewModel : ObservableObject
    {
        #region Field

        /// <summary>
        /// 警告框的标题
        /// </summary>
        private string warnningText;

        /// <summary>
        /// 警告框的内容
        /// </summary>
        private string contentText;

        /// <summary>
        /// 不保存
        /// </summary>
        private string cancelText;

        /// <summary>
        /// 保存
        /// </summary>
        private string saveText;

        #endregion Field

        #region Event

        /// <summary>
        /// Invoked with no arguments by the save command once the window has been closed, so
        /// subscribers learn only that save was chosen.
        /// </summary>
        public event SaveHandler OnSave;

        /// <summary>
        /// Counterpart of OnSave, raised with no arguments after the cancel command has closed the
        /// window.
        /// </summary>
        public event CancelHandler OnCancel;

        #endregion Event

        #region Property

        public string WarnningText
        {
            get
            {
                return this.warnningText;
            }
            set
            {
                this.warnningText = value;
                this.RaisePropertyChanged("WarnningText");
            }
        }

        public string ContentText
        {
            get
            {
                return this.contentText;
            }
            set
            {
                this.contentText = value;
                this.RaisePropertyChanged("ContentText");
            }
        }

        public string CancelText
        {
            get
            {
                return this.cancelText;
            }

            set
            {
                this.cancelText = value;
                this.RaisePropertyChanged("CancelText");
            }
        }

        public string SaveText
        {
            get
            {
                return this.saveText;
            }
            set
            {
                this.saveText = value;
                this.RaisePropertyChanged("SaveText");
            }
        }

        #endregion Property

        #region Constructor

        public BookEditSaveAlertViewModel()
        {
            // Both commands expect the BookSaveConfirmWindow itself as CommandParameter. Their
            // events fire only after that window's IsOk is set and Close has been called.
            this.SaveCommand = new BaseCommand(this.SaveExecuteMethod);
            this.CancelCommand = new BaseCommand(this.CancelExecuteMethod);
            
        }

        #endregion Constructor

        #region Command 

        /// <summary>
        /// 选择保存
        /// </summary>
        public ICommand SaveCommand { get; set; }

        /// <summary>
        /// 选择取消
        /// </summary>
        public ICommand CancelCommand { get; set; }

        #endregion Command

        #region Method

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="args"></param>
        private void SaveExecuteMethod(object args)
        {
            (args as BookSaveConfirmWindow).IsOk = true;
            (args as BookSaveConfirmWindow).Close();
            // The null check skips raising when nothing has subscribed. The window is already
            // closed at this point either way.
            if (this.OnSave != null)
            {
                this.OnSave();
            }
        }

        /// <summary>
        /// 不保存
        /// </summary>
        /// <param name="args"></param>
        private void CancelExecuteMethod(object args)
        {
            (args as BookSaveConfirmWindow).IsOk = false;
            (args as BookSaveConfirmWindow).Close();
            // Same order as save: IsOk false, then close, then notify any subscriber.
            if (this.OnCancel != null)
            {
                this.OnCancel();
            }
        }   
             
        #endregion Method
    }  
}
