/*
 * Drives a maximized full-screen image view. On the window's loaded command it caps the window
 * size, maximizes it and copies the current image, its original height and width and its parameter
 * model from the preview view model obtained through ViewModelLocator. It also resets zoom to 0.1,
 * rotation to 0 and the view mode to Optimal. After that, the rotate commands step Rotate by 90
 * degrees and the zoom commands step Scale by 0.1, and the Scale setter keeps the value between
 * MinScale and 3. Every property raises a change notification so the bound window follows, and
 * button captions and the title come from the current language package.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SoltaRix.OCR.Models;
using SoltaRix.OCR.Views;
using SoltaRix.ViewModels;
using LanleVel.Controls.Transforms.Models;
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.ViewModels
{
    /// <summary>
    /// 全屏模式视图逻辑
    /// </summary>
    public class OCRFullScreenViewModel : BaseViewModel
    {
        /// <summary>
        /// 可选中或删除，当前选中的图片
        /// </summary>
        private ImageSource currentImageSource;


        /// <summary>
        /// 设定的角度
        /// </summary>
        private double rotate;

        /// <summary>
        /// 缩放比例
        /// </summary>
        private double scale;

        /// <summary>
        /// 最小缩放
        /// </summary>
        private double minScale;

        /// <summary>
        /// 当前视图显示模式
        /// </summary>
        private ViewMode viewMode;

        /// <summary>
        /// 原始图片高度
        /// </summary>
        private double originalHeight;

        /// <summary>
        /// 原始图片的宽度
        /// </summary>
        private double originalWidth;

        /// <summary>
        /// 图片旋转属性
        /// </summary>
        private OCRImageParameterModel imageParameterModel = new OCRImageParameterModel();

        /// <summary>
        /// 图片旋转属性
        /// </summary>
        public OCRImageParameterModel ImageParameterModel { get { return this.imageParameterModel; } set { this.imageParameterModel = value; this.RaisePropertyChanged("ImageParameterModel"); } }

        /// <summary>
        /// 可选中或删除，当前选中的图片
        /// </summary>
        public ImageSource CurrentImageSource
        {
            get
            {
                return currentImageSource;
            }

            set
            {
                currentImageSource = value;
                this.RaisePropertyChanged("CurrentImageSource");
            }
        }

        /// <summary>
        /// 设定的角度
        /// </summary>
        public double Rotate
        {
            get
            {
                return rotate;
            }

            set
            {
                // Rotate is not normalized here. The rotate commands keep it between -270 and 270
                // through their % step, but a value assigned from anywhere else is stored
                // unchanged.
                rotate = value;
                this.RaisePropertyChanged("Rotate");
            }
        }

        /// <summary>
        /// 缩放比例（录属性有做反转）
        /// </summary>
        public double Scale
        {
            get
            {
                return scale;
            }

            set
            {
                // The upper bound is checked first. For example, 2.95 plus one ZoomOut step gives
                // 3.05, which is stored as 3.
                if (value > 3)
                {
                    value = 3;
                }
                // The lower bound is checked after the upper one, so if MinScale were above 3
                // every assignment would end at MinScale.
                if (value < this.MinScale)
                {
                    value = this.MinScale;
                }

                scale = value;
                this.RaisePropertyChanged("Scale");
            }
        }

        /// <summary>
        /// 最小比例
        /// </summary>
        public double MinScale
        {
            get
            {
                return minScale;
            }

            set
            {
                // Changing MinScale does not re-clamp the current Scale. The new floor only
                // applies the next time Scale is assigned.
                minScale = value;
                this.RaisePropertyChanged("MinScale");
            }
        }

        /// <summary>
        /// 当前视图显示模式
        /// </summary>
        public ViewMode ViewMode
        {
            get
            {
                return viewMode;
            }

            set
            {
                viewMode = value;
                this.RaisePropertyChanged("ViewMode");
            }
        }


        /// <summary>
        /// 原始图片高度
        /// </summary>
        public double OriginalHeight
        {
            get
            {
                return originalHeight;
            }

            set
            {
                originalHeight = value;
                this.RaisePropertyChanged("OriginalHeight");
            }
        }

        /// <summary>
        /// 原始图片的宽度
        /// </summary>
        public double OriginalWidth
        {
            get
            {
                return originalWidth;
            }

            set
            {
                originalWidth = value;
                this.RaisePropertyChanged("OriginalWidth");
            }
        }

        /// <summary>
        /// 命令绑定
        /// </summary>
        public ICommand WinLoadedCommand { get; set; }

        /// <summary>
        /// 关闭窗体命令
        /// </summary>
        public ICommand WinCloseCommand { get; set; }

        /// <summary>
        /// 左旋转
        /// </summary>
        public ICommand LeftRotateCommand { get; set; }

        /// <summary>
        /// 右旋转
        /// </summary>
        public ICommand RightRotateCommand { get; set; }

        /// <summary>
        /// 翻转比例
        /// </summary>
        public ICommand ZoomOutCommand { get; set; }

        /// <summary>
        /// 翻转比例
        /// </summary>
        public ICommand ZoomInCommand { get; set; }

        #region 多语言

        /// <summary>
        /// Caption backing fields for the full-screen buttons. They stay null until
        /// RegisterLanguageHandle fills them.
        /// </summary>
        private string leftRotateText;

        private string rightRotateText;

        private string zoomOutText;

        private string zoomInText;

        private string closeText;


        public string LeftRotateText
        {
            get
            {
                return leftRotateText;
            }

            set
            {
                leftRotateText = value;
                this.RaisePropertyChanged("LeftRotateText");
            }
        }

        public string RightRotateText
        {
            get
            {
                return rightRotateText;
            }

            set
            {
                rightRotateText = value;
                this.RaisePropertyChanged("RightRotateText");
            }
        }

        public string ZoomOutText
        {
            get
            {
                return zoomOutText;
            }

            set
            {
                zoomOutText = value;
                this.RaisePropertyChanged("ZoomOutText");
            }
        }

        public string ZoomInText
        {
            get
            {
                return zoomInText;
            }

            set
            {
                zoomInText = value;
                this.RaisePropertyChanged("ZoomInText");
            }
        }

        public string CloseText
        {
            get
            {
                return closeText;
            }

            set
            {
                closeText = value;
                this.RaisePropertyChanged("CloseText");
            }
        }
        #endregion 多语言



        protected override void InitializedAttribute()
        {

        }

        protected override void InitializedCommand()
        {
            // Every command takes an EventCommandParameter. WinLoaded and WinClose read the window
            // from its Parameter, and the zoom and rotate handlers ignore it.
            this.WinLoadedCommand = new DelegateCommand<EventCommandParameter>(WinLoaded);
            this.WinCloseCommand = new DelegateCommand<EventCommandParameter>(WinClose);
            // ZoomOutCommand is wired to ZoomOut, which raises Scale, and ZoomInCommand to ZoomIn,
            // which lowers it, in line with the inverted scale noted on the Scale property.
            this.ZoomOutCommand = new DelegateCommand<EventCommandParameter>(ZoomOut);
            this.ZoomInCommand = new DelegateCommand<EventCommandParameter>(ZoomIn);
            this.LeftRotateCommand = new DelegateCommand<EventCommandParameter>(LeftRotate);
            this.RightRotateCommand = new DelegateCommand<EventCommandParameter>(RightRotate);
        }

        /// <summary>
        /// 多语言资源管理
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // The dictionary indexer throws KeyNotFoundException if any of these keys is missing
            // from the current package. The rotate and zoom keys are the same ones the toolbar
            // uses for its tooltips.
            Dictionary<string, string> languageResouces = LanguageHelper.CurrentModel.Package;
            this.LeftRotateText = languageResouces["LEFTROTATEKEY"];
            this.RightRotateText = languageResouces["RIGHTROTATEKEY"];
            this.ZoomInText = languageResouces["ZOOMINKEY"];
            this.ZoomOutText = languageResouces["ZOOMOUTKEY"];
            // Title is not declared in this class, so this sets the base view model's property.
            this.Title = languageResouces["FULLSCREENKEY"];
            this.CloseText = languageResouces["CLOSEKEY"];
        }

        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="param"></param>
        private void WinLoaded(EventCommandParameter param)
        {
            // The command parameter is expected to be the full-screen window itself. Any other
            // object leaves target null.
            OCRFullScreenWindow target = param.Parameter as OCRFullScreenWindow;
            // The size caps are set before WindowState changes, so the maximized window is limited
            // to the desktop work area plus the frame instead of the full screen.
            target.MaxHeight = SystemParameters.WorkArea.Height + 14;//14由边框厚度决定
            target.MaxWidth = SystemParameters.WorkArea.Width + 14;
            target.Left = 7.0;//Window的BorderThickness为7.0，所以Window最大化比工作区大14
            target.Top = 7.0;
            target.WindowState = WindowState.Maximized;

            // The image and its dimensions are taken from the preview view model at load time.
            // Later changes in the preview are not copied again unless the window loads again.
            ImagePreviewViewModel previewViewModel = ViewModelLocator.GetInstance().ImagePreviewViewModel;
            // Zoom, rotation and view mode are reset on every load, so the full-screen view starts
            // fresh and does not continue from the preview's own zoom or angle.
            this.Scale = 0.1;
            this.Rotate = 0;
            this.ViewMode = ViewMode.Optimal;
            this.CurrentImageSource = previewViewModel.CurrentImageSource;
            this.OriginalHeight = previewViewModel.OriginalHeight;
            this.OriginalWidth = previewViewModel.OriginalWidth;
            this.ImageParameterModel = previewViewModel.ImageParameterModel;
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="param"></param>
        private void WinClose(EventCommandParameter param)
        {
            Window win = param.Parameter as Window;
            // The close only happens when the parameter is a Window that is currently active. Any
            // other parameter, or an inactive window, is ignored.
            if (win != null && win.IsActive)
            {
                win.Close();
            }
        }

        /// <summary>
        /// 放大
        /// </summary>
        /// <param name="param"></param>
        private void ZoomIn(EventCommandParameter param)
        {
            // One step lowers Scale by 0.1. From the load value of 0.1 this gives 0. A further
            // step asks for -0.1, which the setter raises to MinScale.
            this.Scale -= 0.1;
        }


        /// <summary>
        /// 缩小
        /// </summary>
        /// <param name="param"></param>
        private void ZoomOut(EventCommandParameter param)
        {
            // One step raises Scale by 0.1 until the setter's cap of 3 stops it.
            this.Scale += 0.1;
        }


        /// <summary>
        /// 左旋转
        /// </summary>
        /// <param name="param"></param>
        private void LeftRotate(EventCommandParameter param)
        {
            // C# % keeps the sign of the left operand, so repeated left turns go 0, -90, -180,
            // -270, and then -360 % 360 brings it back to 0.
            this.Rotate = (this.Rotate - 90) % 360;

        }

        /// <summary>
        /// 右旋转
        /// </summary>
        /// <param name="param"></param>
        private void RightRotate(EventCommandParameter param)
        {
            // Repeated right turns go 0, 90, 180, 270 and then wrap to 0. After mixed turns, for
            // example right then left, the value returns to 0.
            this.Rotate = (this.Rotate + 90) % 360;
        }



    }
}
