/*
 * Second part of the toolbar view model. It holds the localized tooltip and button texts and
 * exposes the ToolBarParameter and FitScreenVisibility properties over fields declared in the
 * other part, with their first values. Every toolbar command is wired to a static method of
 * OCRToolBarViewModelService, except the area-recognition click, which is handled here.
 * Event-aggregator subscriptions keep ToolBarParameter in step with the rest of the OCR module:
 * watermark changes are stored and persisted through LastSettingHelper, cropping-mode changes show
 * or hide the manual cropping button, manual-cropping close requests and rotation resets clear
 * their flags, and image presence enables the toolbar. RecongClick keeps area recognition and
 * manual cropping from being on together.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using SoltaRix.Helpers;
using SoltaRix.ViewModels;
using SoltaRix.OCR.Enums;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.Models.SubWindow;
using SoltaRix.OCR.Models.ToolBar;
using SoltaRix.OCR.ViewModels.Services;
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.ViewModels
{
    public partial class OCRToolBarViewModel
    {
        #region 语言处理

        /// <summary>
        ///公式识别
        /// </summary>
        private string formulaRecognitionText;
        /// <summary>
        /// 区域识别
        /// </summary>
        private string rectRecogText;

        /// <summary>
        /// 左旋转的提示
        /// </summary>
        private string leftRotateTips;

        /// <summary>
        /// 右旋转的提示
        /// </summary>
        private string rightRotateTips;

        /// <summary>
        /// 放大的提示
        /// </summary>
        private string zoomInTips;

        /// <summary>
        /// 缩小的提示
        /// </summary>
        private string zoomOutTips;

        /// <summary>
        /// 1：1的原始的提示
        /// </summary>
        private string originalTips;

        /// <summary>
        /// 水印的提示
        /// </summary>
        private string waterMarkTips;

        /// <summary>
        /// 全屏的提示
        /// </summary>
        private string fullSrceenTips;

        /// <summary>
        /// 手动裁切的提示
        /// </summary>
        private string manualCroppingTips;

        /// <summary>
        /// 自定义裁切的提示
        /// </summary>
        private string fitScreenTips;

        /// <summary>
        /// 公式识别
        /// </summary>
        public string FormulaRecognitionText
        {
            // Backing text for the formula recognition caption, filled from
            // Key_FormulaRecognitionText in RegisterLanguageHandle.
            get
            {
                return formulaRecognitionText;
            }

            set
            {
                formulaRecognitionText = value;
                this.RaisePropertyChanged("FormulaRecognitionText");
            }
        }

        /// <summary>
        /// 区域识别
        /// </summary>
        public string RectRecogText
        {
            get
            {
                return rectRecogText;
            }

            set
            {
                rectRecogText = value;
                this.RaisePropertyChanged("RectRecogText");
            }
        }

        /// <summary>
        /// 左旋转的提示
        /// </summary>
        public string LeftRotateTips
        {
            get
            {
                return leftRotateTips;
            }

            set
            {
                leftRotateTips = value;
                this.RaisePropertyChanged("LeftRotateTips");
            }
        }

        /// <summary>
        /// 右旋转的提示
        /// </summary>
        public string RightRotateTips
        {
            get
            {
                return rightRotateTips;
            }

            set
            {
                rightRotateTips = value;
                this.RaisePropertyChanged("RightRotateTips");
            }
        }

        /// <summary>
        /// 放大的提示
        /// </summary>
        public string ZoomInTips
        {
            get
            {
                return zoomInTips;
            }

            set
            {
                zoomInTips = value;
                this.RaisePropertyChanged("ZoomInTips");
            }
        }

        /// <summary>
        /// 缩小的提示
        /// </summary>
        public string ZoomOutTips
        {
            get
            {
                return zoomOutTips;
            }

            set
            {
                zoomOutTips = value;
                this.RaisePropertyChanged("ZoomOutTips");
            }
        }

        /// <summary>
        /// 1：1的原始的提示
        /// </summary>
        public string OriginalTips
        {
            get
            {
                return originalTips;
            }

            set
            {
                originalTips = value;
                this.RaisePropertyChanged("OriginalTips");
            }
        }

        /// <summary>
        /// 水印的提示
        /// </summary>
        public string WaterMarkTips
        {
            get
            {
                return waterMarkTips;
            }

            set
            {
                waterMarkTips = value;
                this.RaisePropertyChanged("WaterMarkTips");
            }
        }

        /// <summary>
        /// 全屏的提示
        /// </summary>
        public string FullSrceenTips
        {
            get
            {
                return fullSrceenTips;
            }

            set
            {
                fullSrceenTips = value;
                this.RaisePropertyChanged("FullSrceenTips");
            }
        }

        /// <summary>
        /// 手动裁切的提示
        /// </summary>
        public string ManualCroppingTips
        {
            get
            {
                return manualCroppingTips;
            }

            set
            {
                manualCroppingTips = value;
                this.RaisePropertyChanged("ManualCroppingTips");
            }
        }


        /// <summary>
        /// 工具栏参数
        /// </summary>
        public OCRToolBarParameterModel ToolBarParameter
        {
            // The backing field starts as a new parameter model. The event handlers below change
            // members of that object in place rather than replacing it, so the ToolBarParameter
            // notification here fires only when the whole object is swapped.
            get
            {
                return toolBarParameter;
            }

            set
            {
                toolBarParameter = value;
                this.RaisePropertyChanged("ToolBarParameter");
            }
        }

        /// <summary>
        /// 自定义裁切的提示
        /// </summary>
        public string FitScreenTips
        {
            // RegisterLanguageHandle does not assign this text, so its value comes only from
            // whatever sets the property directly.
            get
            {
                return fitScreenTips;
            }

            set
            {
                fitScreenTips = value;
                this.RaisePropertyChanged("FitScreenTips");
            }
        }

        /// <summary>
        /// 可见状态
        /// </summary>
        public Visibility FitScreenVisibility
        {
            // Starts as Collapsed through its field initializer in the other part of the class.
            get
            {
                return fitScreenVisibility;
            }
            set
            {
                fitScreenVisibility = value;
                this.RaisePropertyChanged("FitScreenVisibility");
            }
        }


        /// <summary>
        /// 左旋转命令
        /// </summary>
        public ICommand LeftRotateCommand { get; set; }

        /// <summary>
        /// 右旋转命令
        /// </summary>
        public ICommand RightRotateCommand { get; set; }

        /// <summary>
        /// 放大命令
        /// </summary>
        public ICommand ZoomInCommand { get; set; }

        /// <summary>
        /// 缩小命令
        /// </summary>
        public ICommand ZoomOutCommand { get; set; }


        /// <summary>
        /// 1：1原始命令
        /// </summary>
        public ICommand OriginalCommand { get; set; }

        /// <summary>
        /// 水印命令
        /// </summary>
        public ICommand WaterMarkCommand { get; set; }


        /// <summary>
        /// 全屏命令
        /// </summary>
        public ICommand FullSrceenCommand { get; set; }

        /// <summary>
        /// 设置手动还是自动
        /// </summary>
        public ICommand DetectCustomCommand { get; set; }


        /// <summary>
        /// 区域识别
        /// </summary>
        public ICommand RectRecogCommand { get; set; }

        /// <summary>
        /// 区域识别非选中状态
        /// </summary>
        public ICommand RectRecogUnCheckedCommand { get; set; }

        /// <summary>
        /// 识别点击，解决取消选中后重新选中的问题
        /// </summary>
        public ICommand RecongClickCommand { get; set; }


        /// <summary>
        /// 命令初始化
        /// </summary>
        protected override void InitializedCommand()
        {
           
            // Unlike the other commands, this one takes a plain object, because RecongClick
            // receives the toolbar view itself rather than an EventCommandParameter.
            this.RecongClickCommand = new DelegateCommand<object>(RecongClick);
            //区域识别
            this.RectRecogUnCheckedCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.RectRecogUnChecked);

            //区域识别
            this.RectRecogCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.RectRecogChecked);
            //右旋转
            this.RightRotateCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.RightRotate);

            //左旋转
            this.LeftRotateCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.LeftRotate);

            //放大
            this.ZoomOutCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.ZoomOut);

            //缩小
            this.ZoomInCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.ZoomIn);

            //1：1原始
            this.OriginalCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.Original);

            //添加水印
            this.WaterMarkCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.WatermarkConfig);

            //全屏
            this.FullSrceenCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.FullScreen);

            //设置
            this.DetectCustomCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.DetectCustom);

            // A watermark event with a null WaterMark is ignored. Otherwise the in-memory toolbar
            // settings are updated first and then the same values are persisted.
            EventAggregator<OCRWaterSettingEventArg>.Instance.Event += (s, e) => {
                if (e.WaterMark != null)
                {
                    // The event's object replaces the toolbar's watermark, so later changes to it
                    // are shared wherever that reference is held.
                    this.ToolBarParameter.Watermark = e.WaterMark;
                    //设置最后设置

                   WriteLastSetting(e.WaterMark);

                }

            };
            //手动还是自动
            EventAggregator<OCRCroppingChangedEventArg>.Instance.Event += (s, e) =>
            {

                // Only the Automatic mode shows the manual cropping button. Any other value hides
                // it and also clears IsManualCropping, so manual cropping cannot stay active while
                // its button is hidden.
                if (e.OCRCroppingEnum == OCRCroppingEnum.Automatic)
                {
                    this.ToolBarParameter.ManualCroppingVisibility = Visibility.Visible;
                }
                else
                {
                    this.ToolBarParameter.ManualCroppingVisibility = Visibility.Collapsed;
                    this.ToolBarParameter.IsManualCropping = false;
                }

            };

            //手动控制块收到选择需要去消自动识别按钮是选中状态
            EventAggregator<OCRCloseManualCropingEventArg>.Instance.Event += (s, e) =>
            {

                // Clears the manual cropping flag when another control asks for manual cropping to
                // close, so the toolbar's toggle shows unchecked.
                this.ToolBarParameter.IsManualCropping = false;

            };
            EventAggregator<OCRIsHaveImageEventArg>.Instance.Event += (s, e) => 
            {
                // The whole toolbar's enabled state follows image presence. This is the same event
                // that drives IsHaveImage in the main view model.
                this.ToolBarParameter.MainIsEnable = e.IsHaveImage;
            };
            // Subscribed as a method group, so RotateSetZero runs for every published
            // rotation-reset event.
            EventAggregator<OCRRotateSetZeroEventArg>.Instance.Event += RotateSetZero;
        }
        /// <summary>
        /// Reads the area-recognition check box directly from the view. IsChecked.Value throws
        /// InvalidOperationException if the box's state is null, as happens with an indeterminate
        /// three-state box.
        /// </summary>
        private void RecongClick(object e)
        { 
            var eventArg = e as Views.OCRToolBarView;
            //如果区域识别是选中状态
            if(eventArg.ARecongCheckBox.IsChecked.Value)
            {
                // Manual cropping is switched off before area recognition is switched on in the
                // preview, so the two modes are never active together.
                this.ToolBarParameter.IsManualCropping = false;
                //点击时设置区域识别中的属性
                ViewModelLocator.GetInstance().ImagePreviewViewModel.SetRectRecongStatus(true);
                // Also unchecks RectRecogButton once the check box has taken over area
                // recognition.
                eventArg.RectRecogButton.IsChecked = false;
            }
            else 
            {
                // When the check box is cleared, the preview leaves area-recognition mode. Manual
                // cropping and RectRecogButton are left as they are.
                ViewModelLocator.GetInstance().ImagePreviewViewModel.SetRectRecongStatus(false);
            }
        }
        /// <summary>
        /// 旋转角度归零
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RotateSetZero(object sender,OCRRotateSetZeroEventArg e)
        {
            // Writes through the backing field rather than the ToolBarParameter property, so only
            // the model's own notification, if any, tells the view about the reset.
            toolBarParameter.Angle = 0;
        }

        /// <summary>
        /// 多语言资源管理
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // The dictionary indexer throws KeyNotFoundException if any key is missing. The
            // rotate, zoom and full-screen keys are the same ones the full-screen view model uses,
            // so both windows show matching wording.
            Dictionary<string, string> languageResouce = LanguageHelper.CurrentModel.Package;
            this.LeftRotateTips = languageResouce["LEFTROTATEKEY"];
            this.RightRotateTips = languageResouce["RIGHTROTATEKEY"];
            this.ZoomInTips = languageResouce["ZOOMINKEY"];
            this.ZoomOutTips = languageResouce["ZOOMOUTKEY"];
            this.OriginalTips = languageResouce["ORIGINALKEY"];
            this.WaterMarkTips = languageResouce["WATERMARKKEY"];
            this.FullSrceenTips = languageResouce["FULLSCREENKEY"];
            this.ManualCroppingTips = languageResouce["CUTMANUALKEY"];

            // These two keys follow a different naming pattern from the upper-case ones above but
            // are read from the same package.
            this.RectRecogText = languageResouce["Key_OCRToolBar_RectRecogText"];
            this.FormulaRecognitionText = languageResouce["Key_FormulaRecognitionText"];
        }


        /// <summary>
        /// 记录水印设置
        /// </summary>
        /// <param name="watermark"></param>
        public void WriteLastSetting(OCRWatermarkParameterModel watermark)
        {
            // Stores all seven watermark values under fixed OCR_WaterMark_* keys. Any code that
            // reads these settings back has to use exactly the same key strings, and the position
            // is saved as its PositionCode rather than as a position object.
            LastSettingHelper.WriteValue("OCR_WaterMark_Color", watermark.Color);
            LastSettingHelper.WriteValue("OCR_WaterMark_Content", watermark.Content);
            LastSettingHelper.WriteValue("OCR_WaterMark_FontFamily", watermark.FontFamily);
            LastSettingHelper.WriteValue("OCR_WaterMark_FontSize", watermark.FontSize);
            LastSettingHelper.WriteValue("OCR_WaterMark_IsEnabled", watermark.IsEnable);
            LastSettingHelper.WriteValue("OCR_WaterMark_Opacity", watermark.Opacity);
            LastSettingHelper.WriteValue("OCR_WaterMark_Position", watermark.PositionCode);
        }

        #endregion 语言处理
    }
}
