/*
 * Backs a warning dialog with a "don't show again" check box. Its labels come from the language
 * package. Confirm copies the check box value into RecogTheadSvc.Instance and saves it under
 * Key_TTSWaring_IsNoPopNextTime before closing. Closing through WinCloseCommand saves nothing, and
 * MouseLeftButtonDown lets the window be dragged.
 */
#region 01  By  20180130  语音助手提示
using SoltaRix.Services;
using SoltaRix.Views.SubWindows;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace SoltaRix.ViewModels.SubWindows
{
    public class TTSWaringViewModel : BaseViewModel
    {
        private string checkBoxText;

        /// <summary>
        /// 不再提示
        /// </summary>
        public string CheckBoxText
        {
            get { return checkBoxText; }
            set
            {
                checkBoxText = value;
                RaisePropertyChanged("CheckBoxText");
            }
        }

        private string stepsText;

        /// <summary>
        /// 有任何而问题
        /// </summary>
        public string StepsText
        {
            get { return stepsText; }
            set
            {
                stepsText = value;
                RaisePropertyChanged("StepsText");
            }
        }

        private string ttsWaringContent;

        /// <summary>
        /// 语音助手提示内容
        /// </summary>
        public string TTSWaringContent
        {
            get { return ttsWaringContent; }
            set
            {
                ttsWaringContent = value;
                RaisePropertyChanged("TTSWaringContent");
            }
        }

        /// <summary>
        /// Bound to the check box. Only Confirm reads it, so its value is lost if the dialog is
        /// closed any other way.
        /// </summary>
        private bool isNoPopNextTime;

        /// <summary>
        /// 不再提示
        /// </summary>
        public bool IsNoPopNextTime
        {
            get { return isNoPopNextTime; }
            set
            {
                isNoPopNextTime = value;
                RaisePropertyChanged("IsNoPopNextTime");
            }
        }

        /// <summary>
        /// 鼠标左键按下并拖动
        /// </summary>
        public ICommand MouseLeftButtonDownCommand { get; set; }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public ICommand WinCloseCommand { get; set; }

        /// <summary>
        /// 确定按钮
        /// </summary>
        public ICommand ConfirmCommand { get; set; }


        protected override void InitializedAttribute()
        {

        }

        protected override void InitializedCommand()
        {
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(MouseLeftButtonDown);
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(WinClose);
            // Confirm receives the window itself as its parameter. The other two commands receive
            // an EventCommandParameter wrapping it.
            ConfirmCommand = new DelegateCommand<object>(Confirm);
        }

        protected override void RegisterLanguageHandle()
        {
            var curPackage = LanleVel.MVVM.Framework.LanguageHelper.CurrentModel.Package;

            TTSWaringContent = curPackage["Key_TTSWaring_Content"];
            StepsText = curPackage["Key_TTSWaring_StepsText"];
            CheckBoxText = curPackage["Key_TTSWaring_CheckBoxText"];
            // Title is inherited from BaseViewModel.
            Title= curPackage["Key_TTSWarin_Title"];
        }

        #region 命令

        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="obj"></param>
        private void Confirm(object obj)
        {
            var view =obj as Window;
            if (view==null)
            {
                return;
            }
            // Updates the running service first, so the choice applies at once, then stores it in
            // the last settings under its own key.
            RecogTheadSvc.Instance.IsTTSWaringNoPop = IsNoPopNextTime;
            Helpers.LastSettingHelper.WriteValue("Key_TTSWaring_IsNoPopNextTime", IsNoPopNextTime);
            view.Close();
        }
       
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="parameter"></param>
        private void WinClose(EventCommandParameter parameter)
        {
            // Closes without touching IsNoPopNextTime or the stored setting.
            var view =parameter.Parameter as Window;
            if (view == null)
            {
                return;
            }
            view.Close();
        }

       /// <summary>
       /// 鼠标左键按下并移动
       /// </summary>
       /// <param name="parameter"></param>
        private void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            var view =parameter.Parameter as Window;
            if (view == null)
            {
                return;
            }
            // DragMove needs the left button to be pressed. Binding this to the left-button-down
            // event meets that condition.
            view.DragMove();
        }

        #endregion
    }
}
#endregion
