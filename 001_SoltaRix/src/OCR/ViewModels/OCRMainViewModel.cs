/*
 * Holds the state of the main OCR window. It collects the folder, status bar, toolbar, image
 * preview and option view models from ViewModelLocator and exposes them for binding. It tracks
 * whether an image is present, whether work is in progress, the mouse-button state and the window
 * cursor. Its close, closing and left-button-up commands go to static methods of
 * OCRMainViewModelService. Image presence is not set by this class's own commands: it follows
 * OCRIsHaveImageEventArg events published through the event aggregator. The title and
 * closing-prompt strings are filled by the language part of the same class.
 */
using System.Windows.Input;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.ViewModels.Services;
using SoltaRix.ViewModels;
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.ViewModels
{
    /// <summary>
    /// 光学字符识别视图逻辑
    /// </summary>
    public partial class OCRMainViewModel : BaseViewModel
    {
        /// <summary>
        /// 当前是否有图片，没有图片，禁用保存，禁用全屏。禁用旋转和缩放
        /// </summary>
        private bool isHaveImage;

        /// <summary>
        /// 窗口标题
        /// </summary>
        private string title;

         /// <summary>
        /// 窗口标题Icon
        /// </summary>
        private string titleIcon;

        /// <summary>
        /// 是否正在处理
        /// </summary>
        private bool isProcessing;

        /// <summary>
        /// 工具栏视图逻辑
        /// </summary>
        private OCRToolBarViewModel oCRToolBarViewModel;

        /// <summary>
        /// 选项视图模型
        /// </summary>
        private OptionControlViewModel optionControlViewModel;

        /// <summary>
        /// 图片预览视图模型
        /// </summary>
        private ImagePreviewViewModel imagePreviewViewModel;

        /// <summary>
        /// 文件夹视图模型
        /// </summary>
        private OCRFolderViewModel oCRFolderViewModel;

        /// <summary>
        /// 状态栏视图逻辑
        /// </summary>
        private OCRStatusBarViewModel oCRStatusBarViewModel;

        /// <summary>
        /// 是否按下
        /// </summary>
        private bool isMouseDown;

        /// <summary>
        /// 主视图鼠标
        /// </summary>
        private Cursor mainCursor;

        /// <summary>
        /// 关闭时的提示信息标题
        /// </summary>
        private string closingConfirmText;

        /// <summary>
        /// 关闭时的提示信息内容
        /// </summary>
        private string closingConfirmContent;
        
        /// <summary>
        /// 当前是否有图片，没有图片，禁用保存，禁用全屏。禁用旋转和缩放
        /// </summary>
        public bool IsHaveImage
        {
            get
            {
                return this.isHaveImage;
            }
            // Image-presence events can repeat the current value, and the early return keeps
            // bindings from being told about a change that did not happen.
            set
            {
                //判断新值是否等于旧值
                if (isHaveImage == value)
                {
                    //两值相同则终止执行
                    return;
                }
                this.isHaveImage = value;
                //通知WPF属性值已变化
                this.RaisePropertyChanged("IsHaveImage");
            }
        }

        /// <summary>
        /// 窗口标题
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }

            // Filled from the language package. Unlike IsHaveImage, every assignment raises a
            // notification, even when the text is the same.
            set
            {
                title = value;
                this.RaisePropertyChanged("Title");
            }
        }
        /// <summary>
        /// 窗口标题Icon
        /// </summary>
        public string TitleIcon
        {
            get
            {
                return titleIcon;
            }

            set
            {
                titleIcon = value;
                this.RaisePropertyChanged("TitleIcon");
            }
        }

        /// <summary>
        /// 是否正在处理中
        /// </summary>
        public bool IsProcessing
        {
            get
            {
                return isProcessing;
            }
            // There is no equality check here, so assigning the same value still raises a
            // notification.
            set
            {
                this.isProcessing = value;
                this.RaisePropertyChanged("IsProcessing");
            }
        }

        /// <summary>
        /// 工具栏视图逻辑
        /// </summary>
        public OCRToolBarViewModel OCRToolBarViewModel
        {
            get
            {
                return oCRToolBarViewModel;
            }

            // Set once from ViewModelLocator during attribute initialization. A later replacement
            // raises a notification, so bindings that go through this property re-resolve to the
            // new instance.
            set
            {
                oCRToolBarViewModel = value;
                this.RaisePropertyChanged("OCRToolBarViewModel");
            }
        }

        /// <summary>
        /// 选项视图模型
        /// </summary>
        public OptionControlViewModel OptionControlViewModel
        {
            get
            {
                return optionControlViewModel;
            }

            set
            {
                optionControlViewModel = value;
                this.RaisePropertyChanged("OptionControlViewModel");
            }
        }

        /// <summary>
        /// 图片预览视图模型
        /// </summary>
        public ImagePreviewViewModel ImagePreviewViewModel
        {
            get
            {
                return imagePreviewViewModel;
            }

            set
            {
                imagePreviewViewModel = value;
                this.RaisePropertyChanged("ImagePreviewViewModel");
            }
        }

        /// <summary>
        /// 文件夹视图模型
        /// </summary>
        public OCRFolderViewModel OCRFolderViewModel
        {
            get
            {
                return oCRFolderViewModel;
            }

            set
            {
                oCRFolderViewModel = value;
                this.RaisePropertyChanged("OCRFolderViewModel");
            }
        }

        /// <summary>
        /// 状态栏视图逻辑
        /// </summary>
        public OCRStatusBarViewModel OCRStatusBarViewModel
        {
            get
            {
                return oCRStatusBarViewModel;
            }

            set
            {
                oCRStatusBarViewModel = value;
                this.RaisePropertyChanged("OCRStatusBarViewModel");
            }
        }

        /// <summary>
        /// 是否按下
        /// </summary>
        public bool IsMouseDown
        {
            get
            {
                return isMouseDown;
            }

            set
            {
                // Only a real change is stored and announced, so repeated assignments with the
                // same mouse state cause no binding updates.
                if (this.isMouseDown != value)
                {
                    isMouseDown = value;
                    this.RaisePropertyChanged("IsMouseDown");
                }
            }
        }


        /// <summary>
        /// 主视图鼠标
        /// </summary>
        public Cursor MainCursor
        {
            get
            {
                return mainCursor;
            }

            set
            {
                // An identical cursor is ignored entirely: it is neither stored, passed to the
                // service nor announced.
                if (this.mainCursor != value)
                {
                    mainCursor = value;
                    if (this.mainCursor != null)
                    {
                        // The service is given the cursor before the property notification is
                        // raised. A null cursor is still stored and announced, but it is never
                        // passed to SetMainCursor.
                        OCRMainViewModelService.SetMainCursor(mainCursor);
                    }
                    this.RaisePropertyChanged("MainCursor");
                }
            }
        }

        /// <summary>
        /// 关闭时的提示信息标题
        /// </summary>
        public string ClosingConfirmText
        {
            get
            {
                return closingConfirmText;
            }

            set
            {
                // Filled from Key_OCR_ExitConfirm, while ClosingConfirmContent takes
                // Key_OCR_ExitText.
                closingConfirmText = value;
                this.RaisePropertyChanged("ClosingConfirmText");
            }
        }

        /// <summary>
        /// 关闭时的提示信息内容
        /// </summary>
        public string ClosingConfirmContent
        {
            get
            {
                return closingConfirmContent;
            }

            set
            {
                closingConfirmContent = value;
                this.RaisePropertyChanged("ClosingConfirmContent");
            }
        }

        /// <summary>
        /// 关闭窗体命令
        /// </summary>
        public ICommand WinCloseCommand { get; set; }

        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        public ICommand WinClosingCommand { get; set; }

        /// <summary>
        /// 左键释放事件
        /// </summary>
        public ICommand MouseLeftButtonUp { get; set; }

        /// <summary>
        /// 属性初始化
        /// </summary>
        protected override void InitializedAttribute()
        {
            // All five child view models come from ViewModelLocator.GetInstance(), the same
            // accessor the full-screen and toolbar view models use to reach ImagePreviewViewModel.
            // Each assignment raises its own change notification.
            this.OCRFolderViewModel = ViewModelLocator.GetInstance().OCRFolderViewModel;
            this.OCRStatusBarViewModel = ViewModelLocator.GetInstance().OCRStatusBarViewModel;
            this.OCRToolBarViewModel = ViewModelLocator.GetInstance().OCRToolBarViewModel;
            this.ImagePreviewViewModel = ViewModelLocator.GetInstance().ImagePreviewViewModel;
            this.OptionControlViewModel = ViewModelLocator.GetInstance().OptionControlViewModel;
            
        }

        /// <summary>
        /// 命令初始化
        /// </summary>
        protected override void InitializedCommand()
        {
            //左键复位
            this.MouseLeftButtonUp = new DelegateCommand<EventCommandParameter>(OCRMainViewModelService.MouseLeftButtonFunc);
            //关闭窗体
            this.WinCloseCommand = new DelegateCommand<EventCommandParameter>(OCRMainViewModelService.Close, OCRMainViewModelService.CanExcuteWindowCommand);
            //窗体关闭
            this.WinClosingCommand = new DelegateCommand<EventCommandParameter>(OCRMainViewModelService.WinClosing);
            // Every published image-presence event is copied into IsHaveImage, which per its notes
            // gates saving, full screen, rotation and zoom. The toolbar view model listens to the
            // same event to set its MainIsEnable flag, so the two follow the same source.
            EventAggregator<OCRIsHaveImageEventArg>.Instance.Event += (sender, eventArg) =>
            {
                // The setter drops repeated values, so only a real change reaches the view.
                this.IsHaveImage = eventArg.IsHaveImage;
            };
        }
    }
}
