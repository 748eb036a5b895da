/*
 * Backs a two-button save prompt. Four label strings raise change notifications for binding. The
 * two commands built in the constructor each close the window handed to them as the command
 * parameter. The save command leaves that window's IsOk true and the cancel command leaves it
 * false. IsOk is written before Close, so it already holds the choice when the window closes, and
 * nothing else is kept here.
 */
using System.Windows.Input;
using LanleVel.MVVM.Framework;
using SoltaRix.Models.CustomCommand;
using SoltaRix.Views.BookEditWindows;

namespace SoltaRix.ViewModels.BookEditWindows
{
    /// <summary>
    /// Holds no result of its own; the answer lives only in the window's IsOk. Both commands cast
    /// their parameter to BookSaveConfirmWindow and act on it, so the view has to pass that window
    /// itself as CommandParameter.
    /// </summary>
    public class BookAbortChangedViewModel: ObservableObject
    {
        #region Property
        /// <summary>
        /// 警告框的标题
        /// </summary>
        private string warnningText;
        public string WarnningText
        {
            get { return this.warnningText; }
            set
            {
                this.warnningText = value;
                this.RaisePropertyChanged("WarnningText");
            }
        }
        /// <summary>
        /// 警告框的内容
        /// </summary>
        private string contentText;
        public string ContentText
        {
            get { return this.contentText; }
            set
            {
                this.contentText = value;
                this.RaisePropertyChanged("ContentText");
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        private string cancelText;
        public string CancelText
        {
            get { return this.cancelText; }
            set
            {
                this.cancelText = value;
                this.RaisePropertyChanged("CancelText");
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        private string saveText;
        public string SaveText
        {
            get { return this.saveText; }
            set
            {
                this.saveText = value;
                this.RaisePropertyChanged("SaveText");
            }
        }
        #endregion

        #region Constructor
        public BookAbortChangedViewModel()
        {
            // Save is wired to YesExecuteMethod and cancel to NoExecuteMethod, each given only an
            // execute action. The command properties have public setters, so replacing one also
            // drops its set-IsOk-and-close behaviour.
            SaveCommand = new BaseCommand(YesExecuteMethod);
            CancelCommand = new BaseCommand(NoExecuteMethod);
        }
        #endregion

        #region Command
        /// <summary>
        /// 选择保存
        /// </summary>
        public ICommand SaveCommand { get; set; }
        /// <summary>
        /// 选择取消
        /// </summary>
        public ICommand CancelCommand { get; set; }
        #endregion

        #region Method
        /// <summary>
        /// 按下保存执行的方法
        /// </summary>
        /// <param name="args"></param>
        private void YesExecuteMethod(object args)
        {
            (args as BookSaveConfirmWindow).IsOk = true;
            (args as BookSaveConfirmWindow).Close();
        }
        /// <summary>
        /// 按下否执行的方法
        /// </summary>
        /// <param name="args"></param>
        private void NoExecuteMethod(object args)
        {
            (args as BookSaveConfirmWindow).IsOk = false;
            (args as BookSaveConfirmWindow).Close();
        }
        #endregion
    }
}
