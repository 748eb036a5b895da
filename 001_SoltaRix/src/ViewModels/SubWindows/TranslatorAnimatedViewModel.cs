/*
 * Backs a tutorial window that has a "don't open automatically" option. On close, and only while
 * the window is active, the option is taken from the window's DataContext. It is stored as text
 * under Key_IsShowTranslatorTutorial, and then the window is closed. Mouse-down attaches a handler
 * that drags the window while the left button is held.
 */
#region 快捷图文教程

using SoltaRix.Helpers;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Input;
using LanleVel.Log;
using SoltaRix.Services;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using NPOI.XSSF.UserModel;
using System.Windows.Media.TextFormatting;
using System.Xml.Serialization;

namespace SoltaRix.ViewModels.SubWindows
{
    public class TranslatorAnimatedViewModel : BaseViewModel
    {
        public TranslatorAnimatedViewModel()
        {
        }
        #region 绑定参数
        /// <summary>
        /// 窗体加载
        /// </summary>
        public ICommand WinLoadedCommand { get; set; }
        /// <summary>
        /// 窗体关闭
        /// </summary>
        public ICommand WinCloseCommand { get; set; }
        /// <summary>
        /// 鼠标左键按下并移动
        /// </summary>
        public ICommand MouseLeftButtonDownCommand { get; set; }
        #endregion

        #region 绑定属性
        /// <summary>
        /// 绑定播放小视频的文本
        /// </summary>
        private string playVideoText;
        public string PlayVideoText
        {
            get { return playVideoText; }
            set
            {
                playVideoText = value;
                RaisePropertyChanged("PlayVideoText");
            }
        }

        /// <summary>
        /// 不自动播放快捷图文教程
        /// </summary>
        private bool notAutoOpenVideoIsEnabled =true;
        /// <summary>
        /// 不自动播放快捷图文教程
        /// </summary>
        public bool NotAutoOpenVideoIsEnabled
        {
            get { return notAutoOpenVideoIsEnabled; }
            set
            {
                // An equal value returns early, so no PropertyChanged fires when nothing changes.
                // NotAutoOpenVideo below does the same.
                if (notAutoOpenVideoIsEnabled == value)
                {
                    return;
                }
                notAutoOpenVideoIsEnabled = value;
                RaisePropertyChanged("NotAutoOpenVideoIsEnabled");
            }
        }

        /// <summary>
        /// 不自动播放快捷图文教程
        /// </summary>
        private string notAutoOpenVideo;
        /// <summary>
        /// 不自动播放快捷图文教程
        /// </summary>
        public string NotAutoOpenVideo
        {
            get { return notAutoOpenVideo; }
            set
            {
                if (notAutoOpenVideo == value)
                {
                    return;
                }
                notAutoOpenVideo = value;
                RaisePropertyChanged("NotAutoOpenVideo");
            }
        }
        #endregion

        #region 重写父类方法
        /// <summary>
        /// 重写初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
        }
        /// <summary>
        /// 重写初始化绑定方法
        /// </summary>
        protected override void InitializedCommand()
        {
            this.WinCloseCommand = new DelegateCommand<EventCommandParameter>(WinClosing);
            this.MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(MouseLeftButtonDown);
        }
        /// <summary>
        /// 注册语言改变处理方法
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            var curPackage = LanguageHelper.CurrentPackage;
            // PLAYVIDEOTEXTKEY is optional; if it is missing, PlayVideoText keeps its previous
            // value. Key_Book_VideoTeach is read without this check.
            if (curPackage.ContainsKey("PLAYVIDEOTEXTKEY"))
            {
                PlayVideoText = curPackage["PLAYVIDEOTEXTKEY"];
            }
            NotAutoOpenVideo =curPackage["Key_Book_VideoTeach"];
        }
        #endregion

        #region 绑定事件
        /// <summary>
        /// 窗体关闭
        /// </summary>
        /// <param name="parameter"></param>
        public void WinClosing(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            if (win==null)
            {
                return;
            }
            // If the window is not active, the method returns early: nothing is saved and the
            // window stays open.
            if (!win.IsActive)
            {
                return;
            }
            // The setting is read from the window's own DataContext as a
            // TranslatorAnimatedViewModel, not from this instance. If the cast gives null,
            // nothing is saved but the window still closes.
            var viewModel =win.DataContext as TranslatorAnimatedViewModel;
            if (viewModel != null)
            {
                WriteLastSetting(viewModel.NotAutoOpenVideoIsEnabled);
            }
            win.Close();
        }

        /// <summary>
        /// Stores the inverse of the flag as text. True (do not auto-open) writes "0" and false
        /// writes "1". The parameter has the same name as the property and hides it inside this
        /// method.
        /// </summary>
        public void WriteLastSetting(bool NotAutoOpenVideoIsEnabled)
        {
            //下次自动打开视频教程
            if (NotAutoOpenVideoIsEnabled)
            {
                LastSettingHelper.WriteValue("Key_IsShowTranslatorTutorial", "0");
            }
            else
            {
                LastSettingHelper.WriteValue("Key_IsShowTranslatorTutorial", "1");
            }
        }
        /// <summary>
        /// 鼠标左键按下并移动
        /// </summary>
        /// <param name="parameter"></param>
        public void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            var view=parameter.Parameter as Window;
            // Dragging starts from MouseMove, not the click itself, and only while the left button
            // is held, because DragMove requires it to be pressed.
            view.MouseMove += (sender, e) =>
            {
                if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
                {
                    view.DragMove();
                }
            };
        }


        #endregion

    }
}


#endregion
