/*
 * Backs the OCR image preview screen: it keeps the list of images to process, the image on show
 * with its zoom, rotation and crop overlays, and the tooltip texts. Most work arrives as events on
 * the shared EventAggregator singletons, which InitializedCommand subscribes to, and as view
 * commands, many of which go straight to ImagePreviewViewModelService with this instance passed
 * along. The three crop overlays and the drag-rectangle modes share a set of visibility flags, and
 * CroppChanged rebuilds those flags from the current crop mode whenever a mode is switched off or
 * an image is picked. Drag-rectangle recognition crops the marked area into a temp file on a
 * worker task, posts it to a remote formula-recognition service and opens the reply as text.
 * Saving and exporting copy the edited image over its source, refresh the cached icon, tell the
 * folder view about it and reset rotation to zero.
 */
using SoltaRix.Consts;
using SoltaRix.Converters;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.JsonModel;
using SoltaRix.Models.TempFile;
using SoltaRix.OCR.Enums;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.Helpers;
using SoltaRix.OCR.Models;
using SoltaRix.OCR.Models.FolderView;
using SoltaRix.OCR.Models.Operation;
using SoltaRix.OCR.Models.SubWindow;
using SoltaRix.OCR.ViewModels.Services;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels;
using HttpService;
using LanleVel.Controls.Transforms.Models;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.OCR.ViewModels
{
    /// <summary>
    /// OCR主界面：图像预览界面viewmodel
    /// </summary>
    public class ImagePreviewViewModel : BaseViewModel
    {
        #region Property

        #region 鼠标画框相关属性
        /// <summary>
        /// Backing flag for the drag-rectangle formula mode; SetRectRecongStatus turns it on and
        /// off, and OCRRectRecogCheckedEvent clears it when the other rectangle mode is checked.
        /// </summary>
        private bool isOpenRectRecog = false;
        public bool IsOpenARectRecog
        {
            set
            {
                this.isOpenRectRecog = value;
                RaisePropertyChanged("IsOpenARectRecog");
            }
            get { return this.isOpenRectRecog; }
        }

        /// <summary>
        /// True while either rectangle mode is active, so the view lets the canvas take mouse
        /// drags; both mode switches set it back to false when they turn off.
        /// </summary>
        private bool isCanvasEdit = false;
        public bool IsCanvasEdit
        {
            set
            {
                this.isCanvasEdit = value;
                RaisePropertyChanged("IsCanvasEdit");
            }
            get { return this.isCanvasEdit; }
        }
        /// <summary>
        /// Corner where the drag began; ARectRecogUp passes it with RectRecogCurPoint as the two
        /// opposite corners of the area to recognise.
        /// </summary>
        private Point rectRecogStartPoint;
        public Point RectRecogStartPoint
        {
            set
            {
                this.rectRecogStartPoint = value;
                RaisePropertyChanged("RectRecogStartPoint");
            }
            get { return this.rectRecogStartPoint; }
        }

        /// <summary>
        /// Latest pointer position during the drag, treated as the corner opposite
        /// RectRecogStartPoint when the mouse is released.
        /// </summary>
        private Point rectRecogCurPoint;
        public Point RectRecogCurPoint
        {
            set
            {
                this.rectRecogCurPoint = value;
                RaisePropertyChanged("RectRecogCurPoint");
            }
            get { return this.rectRecogCurPoint; }
        }

        /// <summary>
        /// 线框宽度
        /// </summary>
        private double rectRecogLineWidth;
        /// <summary>
        /// Only stored and announced here; nothing in this class reads it.
        /// </summary>
        public double RectRecogLineWidth
        {
            set
            {
                this.rectRecogLineWidth = value;
                RaisePropertyChanged("RectRecogLineWidth");
            }
            get { return this.rectRecogLineWidth; }
        }

        #endregion
        /// <summary>
        /// 添加文件按钮间隔
        /// </summary>

        private Thickness addImageMargin;

        /// <summary>
        /// Spacing for the add-image button, announced under its own property name for binding.
        /// </summary>
        public Thickness AddImageMargin
        {
            get { return addImageMargin; }
            set
            {
                addImageMargin = value;
                RaisePropertyChanged("AddImageMargin");
            }
        }

        /// <summary>
        /// 默认图像间隔
        /// </summary>
        private Thickness imageMargin;

        public Thickness ImageMargin
        {
            get { return imageMargin; }
            set
            {
                imageMargin = value;
                RaisePropertyChanged("ImageMargin");
            }
        }

        /// <summary>
        /// 默认图像位置显示文字
        /// </summary>
        private string defaultImageText;

        public string DefaultImageText
        {
            get { return defaultImageText; }
            set
            {
                defaultImageText = value;
                RaisePropertyChanged("DefaultImageText");
            }
        }

        /// <summary>
        /// 文件列表为空时添加文件提示文字
        /// </summary>
        private string addImageWhenNull;

        public string AddImageWhenNull
        {
            get { return addImageWhenNull; }
            set
            {
                addImageWhenNull = value;
                RaisePropertyChanged("AddImageWhenNull");
            }
        }

        /// <summary>
        /// Set back to true in MouseLeftButtonUpEvent when a drag from the folder view ends.
        /// </summary>
        private bool toolBtnsIsEnable = true;
        /// <summary>
        /// 功能按钮是否可用
        /// </summary>
        public bool ToolBtnsIsEnable
        {
            get { return this.toolBtnsIsEnable; }
            set
            {
                toolBtnsIsEnable = value;
                RaisePropertyChanged("ToolBtnsIsEnable");
            }
        }

        /// <summary>
        /// Re-enabled together with the tool buttons when a folder-view drag ends.
        /// </summary>
        private bool defaultImageEnable = true;
        /// <summary>
        /// 默认图像是否可用
        /// </summary>
        public bool DefaultImageEnable
        {
            get { return this.defaultImageEnable; }
            set
            {
                this.defaultImageEnable = value;
                RaisePropertyChanged("DefaultImageEnable");
            }
        }

        /// <summary>
        /// 预览图section显示
        /// </summary>
        private Visibility defaultImageVisibility;

        /// <summary>
        /// Visibility of the preview section; only stored and announced here.
        /// </summary>
        public Visibility DefaultImageVisibility
        {
            get { return this.defaultImageVisibility; }
            set
            {
                this.defaultImageVisibility = value;
                RaisePropertyChanged("DefaultImageVisibility");
            }
        }
        /// <summary>
        /// 预览图部分显示
        /// </summary>
        private Visibility imageGridVisibility;

        public Visibility ImageGridVisibility
        {
            get { return this.imageGridVisibility; }
            set
            {
                this.imageGridVisibility = value;
                RaisePropertyChanged("ImageGridVisibility");
            }
        }

        /// <summary>
        /// 添加图片按钮提示语
        /// </summary>
        private string addTips;

        public string AddTips
        {
            get { return addTips; }
            set
            {
                addTips = value;
                RaisePropertyChanged("AddTips");
            }
        }

        /// <summary>
        /// 上移按钮提示语
        /// </summary>
        private string moveUpTips;

        public string MoveUpTips
        {
            get { return moveUpTips; }
            set
            {
                moveUpTips = value;
                RaisePropertyChanged("MoveUpTips");
            }
        }

        /// <summary>
        /// 文件编号提示语
        /// </summary>
        private string fileNumberText;

        /// <summary>
        /// 文件编号显示显示语
        /// </summary>
        public string FileNumberText
        {
            // Filled from the language package in RegisterLanguageHandle, as are the other tooltip
            // and caption texts.
            get { return fileNumberText; }
            set
            {
                fileNumberText = value;
                this.RaisePropertyChanged("FileNumberText");
            }
        }

        /// <summary>
        /// 文件路径提示语
        /// </summary>
        private string filePathText;

        /// <summary>
        /// 文件提示显示语
        /// </summary>
        public string FilePathText
        {
            get { return filePathText; }
            set
            {
                filePathText = value;
                this.RaisePropertyChanged("FilePathText");
            }
        }


        /// <summary>
        /// 下移按钮提示语
        /// </summary>
        private string moveDownTips;

        public string MoveDownTips
        {
            get { return moveDownTips; }
            set
            {
                moveDownTips = value;
                RaisePropertyChanged("MoveDownTips");
            }
        }

        /// <summary>
        /// 置顶按钮提示语
        /// </summary>
        private string moveToTopTips;

        public string MoveToTopTips
        {
            get { return moveToTopTips; }
            set
            {
                moveToTopTips = value;
                RaisePropertyChanged("MoveToTopTips");
            }
        }
        /// <summary>
        /// 置底按钮提示语
        /// </summary>
        private string moveToBottomTips;

        public string MoveToBottomTips
        {
            get { return moveToBottomTips; }
            set
            {
                moveToBottomTips = value;
                RaisePropertyChanged("MoveToBottomTips");
            }
        }
        /// <summary>
        /// 删除按钮提示语
        /// </summary>
        private string deleteTips;

        public string DeleteTips
        {
            get { return deleteTips; }
            set
            {
                deleteTips = value;
                RaisePropertyChanged("DeleteTips");
            }
        }
        /// <summary>
        /// 导入按钮提示语
        /// </summary>
        private string importTips;

        public string ImportTips
        {
            get { return importTips; }
            set
            {
                importTips = value;
                RaisePropertyChanged("ImportTips");
            }
        }

        /// <summary>
        /// 图像对象集合
        /// </summary>
        private ObservableCollection<OCRFolderPreviewModel> imagePaths = new ObservableCollection<OCRFolderPreviewModel>();

        /// <summary>
        /// Images queued for processing, in display order. FolderOpenWindow replaces the whole list
        /// and numbers from 0, while imports and drags append only paths not already present and
        /// number each new item as the list count plus one.
        /// </summary>
        public ObservableCollection<OCRFolderPreviewModel> ImagePaths
        {
            set
            {
                this.imagePaths = value;
                this.RaisePropertyChanged("ImagePaths");
            }
            get { return this.imagePaths; }
        }

        /// <summary>
        /// 当前选择的图像地址
        /// </summary>
        private OCRFolderPreviewModel currentImagePath;

        /// <summary>
        /// Selected list item; null means nothing is selected yet, which makes opening, importing
        /// or dragging pick an item. CroppChanged reads its Width and Height to size the
        /// self-defined crop rectangle.
        /// </summary>
        public OCRFolderPreviewModel CurrentImagePath
        {
            set
            {
                this.currentImagePath = value;
                this.RaisePropertyChanged("CurrentImagePath");
            }
            get { return this.currentImagePath; }
        }

        /// <summary>
        /// 原始图片的处理类型
        /// </summary>
        private OCROriginalEnum originalType;
        public OCROriginalEnum OriginalType
        {
            get { return originalType; }
            set
            {
                originalType = value;
                RaisePropertyChanged("OriginalType");
            }
        }

        /// <summary>
        /// 当前显示的图像源
        /// </summary>
        private string showImagePath = string.Empty;
        /// <summary>
        /// File on show, which can be an edited temp copy rather than the source; export checks it
        /// exists, automatic crop detection reads it and drag recognition crops it.
        /// </summary>
        public string ShowImagePath
        {
            set
            {
                this.showImagePath = value;
                this.RaisePropertyChanged("ShowImagePath");
            }
            get { return this.showImagePath; }
        }

        /// <summary>
        /// 当前图片数据源
        /// </summary>
        private ImageSource currentImageSource;

        /// <summary>
        /// Decoded image the view draws; only stored and announced here.
        /// </summary>
        public ImageSource CurrentImageSource
        {
            get { return currentImageSource; }
            set
            {
                currentImageSource = value;
                RaisePropertyChanged("CurrentImageSource");
            }
        }
        /// <summary>
        /// 是否修改，一修改显示拖动组件
        /// </summary>
        private bool isEdit;
        /// <summary>
        /// Set by rotate, apply-setting and apply-crop events and cleared on save;
        /// InitializedAttribute writes the field directly, so that reset raises no change notice.
        /// </summary>
        public bool IsEdit
        {
            get { return isEdit; }
            set
            {
                isEdit = value;
                RaisePropertyChanged("IsEdit");
            }
        }
        /// <summary>
        /// 自定义矩形是否可见
        /// </summary>
        private Visibility selfDefineVisible = Visibility.Collapsed;
        public Visibility SelfDefineVisible
        {
            get { return selfDefineVisible; }
            set
            {
                selfDefineVisible = value;
                RaisePropertyChanged("SelfDefineVisible");
            }
        }
        /// <summary>
        /// 手动裁剪是否可见
        /// </summary>
        private Visibility manualCropingVisibility = Visibility.Collapsed;

        public Visibility ManualCropingVisibility
        {
            get { return manualCropingVisibility; }
            set
            {
                manualCropingVisibility = value;
                RaisePropertyChanged("ManualCropingVisibility");
            }
        }
        /// <summary>
        /// 拉框识别是否可见
        /// </summary>
        private Visibility rectRecogVisible = Visibility.Collapsed;

        public Visibility RectRecogVisible
        {
            get { return rectRecogVisible; }
            set
            {
                rectRecogVisible = value;
                RaisePropertyChanged("RectRecogVisible");
            }
        }
        /// <summary>
        /// 预览窗口是否显示等待控件
        /// </summary>
        private bool isLoading;

        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// 等待控件提示语
        /// </summary>
        private string loadingText;

        public string LoadingText
        {
            get { return loadingText; }
            set
            {
                loadingText = value;
                RaisePropertyChanged("LoadingText");

            }
        }
        /// <summary>
        /// 预览图像旋转值
        /// </summary>
        private double rotate;

        public double Rotate
        {
            get { return rotate; }
            set
            {
                rotate = value;
                RaisePropertyChanged("Rotate");
            }
        }

        /// <summary>
        /// 预览图像缩放
        /// </summary>
        private double scale;

        public double Scale
        {
            get { return scale; }
            set
            {
                // Clamps first to at most 3 and then to at least MinScale, so MinScale wins if it
                // is ever above 3. For example, with MinScale 0.2 a value of 3.4 is stored as 3
                // and a value of 0.1 as 0.2.
                if (value > 3)
                {
                    value = 3;
                }
                if (value < MinScale)
                {
                    value = MinScale;
                }
                scale = value;
                // Every set is broadcast, even when the clamped value equals the old one, and the
                // broadcast goes out before the binding notice.
                EventAggregator<OCRScaleChangedEventArg>.Instance.Publish(null, new OCRScaleChangedEventArg()
                {
                    Scale = this.Scale
                });
                RaisePropertyChanged("Scale");
            }
        }

        /// <summary>
        /// 最小缩放大小
        /// </summary>
        private double minScale;

        public double MinScale
        {
            get { return minScale; }
            set
            {
                minScale = value;
                RaisePropertyChanged("MinScale");
            }
        }

        /// <summary>
        /// 预览图形运动模式
        /// </summary>
        private ViewMode viewMode;

        public ViewMode ViewMode
        {
            get { return viewMode; }
            set
            {
                viewMode = value;
                RaisePropertyChanged("ViewMode");
            }
        }


        /// <summary>
        /// 当前显示图像的宽度
        /// </summary>
        private double originalWidth;

        /// <summary>
        /// Setting the shown width also resets the crop width to the full width, so any earlier
        /// crop width is lost when a new size arrives.
        /// </summary>
        public double OriginalWidth
        {
            set
            {
                this.originalWidth = value;
                this.RaisePropertyChanged("OriginalWidth");
                CroppWidth = value;
            }
            get { return this.originalWidth; }
        }
        /// <summary>
        /// 当前显示图像的高度
        /// </summary>
        private double originalHeight;

        /// <summary>
        /// Same as OriginalWidth: the crop height is reset to the new full height.
        /// </summary>
        public double OriginalHeight
        {
            set
            {
                this.originalHeight = value;
                this.RaisePropertyChanged("OriginalHeight");
                CroppHeight = value;
            }
            get { return this.originalHeight; }
        }
        /// <summary>
        /// 图像参数model
        /// </summary>
        private OCRImageParameterModel imageParameterModel = new OCRImageParameterModel();
        /// <summary>
        /// Holds the corner points of the self-defined and manual crop rectangles that
        /// GetCroppPoints reads; CroppChanged recalculates the self-defined rectangle inside the
        /// instance held here.
        /// </summary>
        public OCRImageParameterModel ImageParameterModel
        {
            set
            {
                this.imageParameterModel = value;
                this.RaisePropertyChanged("ImageParameterModel");
            }
            get { return this.imageParameterModel; }
        }


        /// <summary>
        /// 裁剪之后宽度
        /// </summary>
        private double croppWidth;
        public double CroppWidth
        {
            get { return this.croppWidth; }
            set
            {
                this.croppWidth = value;
                this.RaisePropertyChanged("CroppWidth");
            }
        }

        /// <summary>
        /// 裁剪之后高度
        /// </summary>
        private double croppHeight;

        public double CroppHeight
        {
            get { return this.croppHeight; }
            set
            {
                this.croppHeight = value;
                this.RaisePropertyChanged("CroppHeight");
            }
        }

        /// <summary>
        /// 裁剪图片缩放
        /// </summary>
        private double croppScale;

        public double CroppScale
        {
            get { return croppScale; }
            set
            {
                croppScale = value;
                RaisePropertyChanged("CroppScale");
            }
        }
        /// <summary>
        /// 裁剪图片最小缩放
        /// </summary>
        private double croppMinScale;

        public double CroppMinScale
        {
            get { return croppMinScale; }
            set
            {
                croppMinScale = value;
                RaisePropertyChanged("CroppMinScale");
            }
        }

        /// <summary>
        /// 裁剪图片旋转
        /// </summary>
        private double croppRotate;

        public double CroppRotate
        {
            get { return croppRotate; }
            set
            {
                croppRotate = value;
                RaisePropertyChanged("CroppRotate");
            }
        }
        /// <summary>
        /// 裁剪图片运动方式
        /// </summary>
        private ViewMode croppViewMode;

        public ViewMode CroppViewMode
        {
            get { return croppViewMode; }
            set
            {
                croppViewMode = value;
                RaisePropertyChanged("CroppViewMode");
            }
        }


        /// <summary>
        /// 裁剪方式
        /// </summary>
        private OCRCroppingEnum localCroppEnum;

        /// <summary>
        /// 水印模型
        /// </summary>
        OCRWatermarkParameterModel waterMark = new OCRWatermarkParameterModel();
        /// <summary>
        /// Replaced whole by OCRWaterSettingEvent rather than edited field by field.
        /// </summary>
        public OCRWatermarkParameterModel WaterMark
        {
            set
            {
                this.waterMark = value;
                this.RaisePropertyChanged("WaterMark");
            }
            get { return this.waterMark; }
        }
        #endregion

        #region Command
        /// <summary>
        /// 添加按钮命令绑定
        /// </summary>
        public ICommand AddImageCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 上移按钮命令绑定
        /// </summary>
        public ICommand MoveUpCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 下移按钮命令绑定
        /// </summary>
        public ICommand MoveDownCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 置顶按钮命令绑定
        /// </summary>
        public ICommand MoveToTopCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 置底按钮命令绑定
        /// </summary>
        public ICommand MoveToBottomCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 删除选中图像文件命令绑定
        /// </summary>
        public ICommand DeleteImageCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 列表项鼠标左键按下命令
        /// </summary>
        public ICommand MouseLeftButtonDownCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 列表选择改变命令
        /// </summary>
        public ICommand ListSelectedChangedCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 预览窗口加载结束命令
        /// </summary>
        public ICommand LoadedCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 预览窗口卸载结束命令
        /// </summary>
        public ICommand UnloadedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 鼠标左键松开命令
        /// </summary>
        public ICommand MouseLeftButtonUp
        {
            get;
            set;
        }

        /// <summary>
        /// Releases a drag in the crop-area rectangle mode and hands the whole job to
        /// ImagePreviewViewModelService.ExcuteRecogByRect.
        /// </summary>
        public ICommand RectRecogUpCommand { get; set; }

        /// <summary>
        /// Releases a drag in the formula mode and runs recognition here on the shown image.
        /// </summary>
        public ICommand ARectRecogUpCommand { get; set; }
        /// <summary>
        /// Uses the stored start and current points rather than the event parameter, so those two
        /// properties must be up to date when the mouse goes up.
        /// </summary>
        private void ARectRecogUp(EventCommandParameter e)
        {
            ExcuteRecogByRect(this.ShowImagePath, this.RectRecogStartPoint, this.RectRecogCurPoint);
        }
        #endregion

        #region Funcs
        /// <summary>
        /// 使用有道识别公式
        /// </summary>
        /// <param name="imgPath"></param>
        private string RecongByYouDao(string imgPath)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            string url = App.SoftwareModel.YouDaoMulaUrl;
            // Base64 text of the file; it is URL-encoded when put in the form, but the signature
            // below is computed over the un-encoded text.
            string img = UpdateService.Instance.LoadAsBase64(imgPath);
            string key = App.SoftwareModel.YouDaoAppKey;
            string secretKey = App.SoftwareModel.YouDaoAppSecret;
            // Salt is the millisecond part of the local clock, a number from 0 to 999 as text, so
            // two calls in the same millisecond share it.
            string salt = DateTime.Now.Millisecond + "";
            // Fixed request options are sent as given; the service decides what they mean.
            string detectType = "10011";
            string imageType = "1";
            dic.Add("detectType", detectType);
            dic.Add("imageType", imageType);
            dic.Add("docType", "json");
            dic.Add("signType", "v3");
            dic.Add("img", HttpUtility.UrlEncode(img));
            // Elapsed time since the Unix epoch in UTC, which is the reference for the curtime
            // field.
            TimeSpan ts = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
            // The long cast drops the fraction and the integer division drops the milliseconds;
            // for example 12,345,678.9 ms becomes "12345".
            string curtime = Convert.ToString((long)ts.TotalMilliseconds / 1000);
            dic.Add("curtime", curtime);
            // The signing input joins app key, truncated image text, salt, time and app secret in
            // that fixed order; changing the order or any field breaks the signature the service
            // checks.
            var input = key + UpdateService.Instance.Truncate(img) + salt + curtime + secretKey;
            // Hashes the joined input with SHA-256 through UpdateService.ComputeHash; the salt and
            // curtime put in the form must be the same values used here.
            string sign = UpdateService.Instance.ComputeHash(input, new SHA256CryptoServiceProvider());
            dic.Add("appKey", key);
            dic.Add("salt", salt);
            dic.Add("sign", sign);
            return UpdateService.Instance.PostData(url, dic);
        }
        /// <summary>
        /// 通过拉框选择获取选中的矩形区域
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        private List<MRectR> GetMRectByRectRecog(Point startPoint, Point endPoint)
        {
            List<MRectR> listRect = new List<MRectR>();

            MRectR mrect = new MRectR();
            // Zero angle, so the area is used without rotation.
            mrect.Angle = 0f;
            mrect.Points = new MPoint[]
            { new MPoint()
                {
                    X= (int)startPoint.X,Y= (int)startPoint.Y
                },
                new MPoint()
                {
                    X= (int)endPoint.X,Y= (int)startPoint.Y
                },
                new MPoint()
                {
                    X= (int)endPoint.X,Y= (int)endPoint.Y
                },
                new MPoint()
                {
                    X= (int)startPoint.X,Y= (int)endPoint.Y
                }};

            listRect.Add(mrect);

            return listRect;
        }
        /// <summary>
        /// 线框识图
        /// </summary>

        private void ExcuteRecogByRect(string imgPath, Point po, Point p1)
        {
            if (!File.Exists(imgPath))
            {
                return;
            }
            IProcessWindowFactory windowservice = null;
            Window processWindow = null;
            Dictionary<string, string> currentPackage = LanguageHelper.CurrentPackage;
            windowservice = IocContainer.Resolve<IProcessWindowFactory>();
            // Window title is the language text for EXPORTTIPTITLEKEY plus an ellipsis, owned by
            // the main view.
            processWindow = windowservice.CreateOnlyProcessWindow(currentPackage["EXPORTTIPTITLEKEY"] + "...", ViewModelLocator.MainViewInstance, true);
            Task.Factory.StartNew(() =>
            {
                // Corners are passed in image pixel terms as they came from the view; no scaling
                // or rotation is applied here.
                List<MRectR> rect = GetMRectByRectRecog(po, p1);
                //把图片加载到内存后面的裁剪，里面还会加载图像进行操作
                IntPtr src = CmImageHelper.mcvLoadImage(imgPath);


                // Only the first cropped image is used below, since a single rectangle is passed
                // in.
                List<ImageIntPtrInfoModel> imgs = ImageProcessHelper.RecanCropping(src, rect);
                // Temp file path under the OCR temp area; its folder is created if absent so the
                // save and the text file below can be written.
                string mRectImgPath = PathHelper.CreateSrcTempleImageFilePath(NavigationEnum.OCR, string.Empty);
                string folderPath = Path.GetDirectoryName(mRectImgPath);
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
                if (imgs != null && imgs.Count > 0)
                {
                    IntPtr dest = imgs[0].Image;
                    // Writes the crop to the temp path; success is judged only by whether the file
                    // exists afterwards.
                    CmImageHelper.mcvSaveImage(mRectImgPath, dest, -1, -1, 75, false);
                    // On a failed save the loaded image is released before returning, because the
                    // release near the end of the task is skipped by this early return.
                    if (!File.Exists(mRectImgPath))
                    {
                        LogHelper.LogInfo("Cropping image by YouDaoRecog is failed");
                        CmImageHelper.mcvReleaseImage(src);
                        return;
                    }
                    // Text file goes beside the crop with a fresh GUID name, so repeated runs do
                    // not overwrite each other.
                    string txtPath = Path.Combine(folderPath, Guid.NewGuid() + ".txt");
                    string result = RecongByYouDao(mRectImgPath);
                    // An empty or null reply skips parsing, and no text file is written or opened.
                    if (!string.IsNullOrEmpty(result))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        // The reply is parsed into YouDaoFormulaResp; each region, each line group
                        // and each line entry is then turned back into JSON text and parsed again
                        // into its own type.
                        YouDaoFormulaResp obj = (YouDaoFormulaResp)serializer.Deserialize(new JsonTextReader(new StringReader(result)), typeof(YouDaoFormulaResp));
                        // Output is produced only when the reply holds at least one region.
                        if (obj.Result != null && obj.Result.regions != null && obj.Result.regions.Count > 0)
                        {
                            string rtnStr = string.Empty;
                            string lineText = string.Empty;
                            int count = 0;
                            foreach (var item in obj.Result.regions)
                            {
                                // Deserializing from item.ToString() rebuilds a typed Regions
                                // object from the loosely typed region entry.
                                Regions region = (Regions)serializer.Deserialize(new JsonTextReader(new StringReader(item.ToString())), typeof(Regions));
                                lineText = "识别出的公式有以下:\n\r\n\r";
                                foreach (var line in region.lines)
                                {
                                    // Each entry of region.lines is read as a JArray of line
                                    // objects; a null array is skipped.
                                    JArray la = (JArray)serializer.Deserialize(new JsonTextReader(new StringReader(line.ToString())), typeof(JArray));
                                    if (la != null)
                                    {
                                        for (int i = 0; i < la.Count(); i++)
                                        {
                                            Lines lineItem = (Lines)serializer.Deserialize(new JsonTextReader(new StringReader(la[i].ToString())), typeof(Lines));
                                            // Every line's text is added to the output with
                                            // backslashes removed, whatever its type.
                                            rtnStr += lineItem.text.Replace("\\", "");
                                            // Lines typed "formula" are also counted and listed,
                                            // each followed by a separator and blank lines.
                                            if (lineItem.type == "formula")
                                            {
                                                count++;
                                                lineText += lineItem.text.Replace("\\", "") + "、\n\r\n\r";
                                            }
                                        }
                                    }
                                }
                                // Blank lines separate regions in the output.
                                rtnStr += "\n\r\n\r";
                            }
                            // The count and the formula list are added only when at least one
                            // formula-typed line was seen; otherwise the file holds just the
                            // joined texts.
                            if (count > 0)
                            {
                                rtnStr += "\n\r\n\r";
                                rtnStr += "识别的公式数量:" + count.ToString();
                                rtnStr += "\n\r\n\r";

                                rtnStr += "\n\r\n\r";
                                rtnStr += lineText;
                            }
                            // Opens the text in Notepad as a separate process; the file stays in
                            // the temp folder.
                            File.WriteAllText(txtPath, rtnStr);
                            System.Diagnostics.Process.Start("notepad.exe", txtPath);
                        }
                    }
                }
                // Frees the native image loaded at the start of the task on the normal path.
                CmImageHelper.mcvReleaseImage(src);

                if (File.Exists(mRectImgPath))
                {
                    // The temp crop is deleted through the UI dispatcher without waiting, after
                    // the text file has been written.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        File.Delete(mRectImgPath);
                    }));
                }
            }).ContinueWith(o =>
            {
                // The window was created on the UI thread, so closing it from the continuation
                // must go through the dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    processWindow.Close();
                }));
            });
            // The window is shown after the task has been started.
            processWindow.Show();

        }
        /// <summary>
        /// 拉框识图开启控制是否显示裁剪区域
        /// </summary>
        /// <param name="isOpen"></param>
        public void SetRectRecongStatus(bool isOpen)
        {
            this.IsOpenARectRecog = isOpen;
            if (isOpen)
            {
                RectRecogVisible = Visibility.Collapsed;
                SelfDefineVisible = Visibility.Collapsed;
                ManualCropingVisibility = Visibility.Collapsed;
                this.IsCanvasEdit = true;
            }
            else
            {
                CroppChanged();
                this.IsCanvasEdit = false;
            }
        }
        /// <summary>
        /// 裁剪区域
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCRRectRecogCheckedEvent(object arg1, OCRRectRecogCheckedEventArg arg2)
        {
            if (arg2.IsChecked)
            {
                this.RectRecogVisible = Visibility.Visible;
                this.IsOpenARectRecog = false;
                this.SelfDefineVisible = Visibility.Collapsed;
                this.ManualCropingVisibility = Visibility.Collapsed;
                this.IsCanvasEdit = true;

            }
            else
            {
                this.RectRecogVisible = Visibility.Collapsed;
                this.CroppChanged();

                this.IsCanvasEdit = false;
            }
        }

        /// <summary>
        /// 选择文件打开窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArg"></param>
        private void FolderOpenWindow(object sender, OCRFolderOpenWindowEventArg eventArg)
        {
            int imageFileNumber = 0;
            // The old list is dropped, not merged, but CurrentImagePath is not cleared, so an
            // earlier selection stops the first image from being selected and loaded.
            this.ImagePaths.Clear();
            foreach (FileModel path in eventArg.PathList)
            {
                OCRFolderPreviewModel model = new OCRFolderPreviewModel()
                {
                    Path = path.Path,
                    Name = path.Name
                };
                model.FileNumber = imageFileNumber++;
                this.ImagePaths.Add(model);
            }
            if (this.CurrentImagePath == null)
            {
                ImagePreviewViewModelService.SetSelect(this, 0);
                this.CroppChanged();
                ImagePreviewViewModelService.LoadingImage(this.ImagePaths[0].Path, this);
            }
            //是否有图片
            EventAggregator<OCRIsHaveImageEventArg>.Instance.Publish(null, new OCRIsHaveImageEventArg()
            {
                IsHaveImage = true
            });

            // OCR图片名的broadcast
            EventAggregator<OCRImagePreviewSelectedChangedEventArg>.Instance.Publish(
                         null,
                         new OCRImagePreviewSelectedChangedEventArg()
                         {
                             SelectedImagePath = this.ImagePaths[0].Path
                         }

                         );
        }
        /// <summary>
        /// 卸载OCR主界面调钩子
        /// </summary>
        /// <param name="obj"></param>
        private void UnLoaded(EventCommandParameter obj)
        {
            // Clears the preview data through the service when the view unloads; the event
            // subscriptions made in InitializedCommand stay in place.
            ImagePreviewViewModelService.ClearPreivewData(this);
        }

        private void MouseLeftButtonDown(EventCommandParameter obj)
        {
            // Ignores clicks whose parameter is not a list item, such as clicks on empty space in
            // the list.
            OCRFolderPreviewModel model = obj.Parameter as OCRFolderPreviewModel;
            if (model == null)
            {
                return;
            }

            ImagePreviewViewModelService.MouseLeftButtonDown(this, model);

        }
        /// <summary>
        /// 水印设置命令
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCRWaterSettingEvent(object arg1, OCRWaterSettingEventArg arg2)
        {
            // A null argument leaves the current watermark settings as they are.
            if (arg2 != null)
            {
                this.WaterMark = arg2.WaterMark;
            }
        }
        /// <summary>
        /// 图像放大缩小命令
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCRScaleEvent(object arg1, OCRScaleEventArg arg2)
        {
            if (arg2 != null)
            {
                // Goes through the Scale setter, so the value is clamped and the scale change is
                // broadcast again.
                this.Scale = arg2.Scale;
            }
        }
        /// <summary>
        /// 手动裁剪
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCRManualCroppingEvent(object arg1, OCRManualCroppingEventArg arg2)
        {
            if (arg2 != null)
            {
                // Turning manual cropping on lets the service work out the crop rectangle and the
                // overlay; turning it off only hides the overlay.
                if (arg2.IsManualCropping)
                {
                    ImagePreviewViewModelService.CalculateCroppRect(this, true);
                }
                else
                {
                    ManualCropingVisibility = Visibility.Collapsed;
                }

            }
        }
        /// <summary>
        /// 设置预览图显示模式
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCROriginalEvent(object arg1, OCROriginalEventArg arg2)
        {
            if (arg2 != null)
            {
                // Only the fit mode of the main preview changes; CroppViewMode is left as it is.
                this.ViewMode = arg2.ViewMode;
            }

        }
        /// <summary>
        /// ocr预览图像缩放命令
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCRZoomEvent(object arg1, OCRZoomEventArg arg2)
        {
            if (arg2 != null)
            {
                // Steps of 0.1 go through the setter clamp; for example 2.95 plus 0.1 gives 3.05,
                // which is stored as 3.
                if (arg2.IsEnlarge)
                {
                    this.Scale += 0.1;
                }
                else
                {
                    this.Scale -= 0.1;
                }

            }

        }
        /// <summary>
        /// 旋转图像
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="eventArg"></param>
        private void OCRRotateEvent(object arg1, OCRRotateEventArg eventArg)
        {
            if (eventArg != null)
            {
                // Marks the image as edited before rotating, so the view shows its edit handles.
                IsEdit = true;
                ImagePreviewViewModelService.Rotate(this, eventArg.Rotate, eventArg.DestPath);
            }

        }

        /// <summary>
        /// 导入文件命令
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCRImportEvent(object arg1, OCRImportEventArg arg2)
        {
            // Appends imported items, skipping any whose path is already listed and numbering new
            // ones from the current count plus one. For example, with 3 items listed, importing
            // two new paths and one duplicate adds two items numbered 4 and 5. The incoming model
            // objects are added as they are, with their FileNumber overwritten.
            if (arg2 != null && arg2.FolderPrviewModels != null)
            {
                int imageFileNumber = 1;
                if (this.imagePaths != null)
                {
                    imageFileNumber = ImagePaths.Count + 1;
                }
                foreach (var item in arg2.FolderPrviewModels)
                {
                    if (!ImagePaths.Any(s => s.Path == item.Path))
                    {
                        item.FileNumber = imageFileNumber++;
                        this.ImagePaths.Add(item);
                    }
                }
                // Only when nothing is selected does it pick an item, passing the new count as the
                // index, and refresh the crop overlays.
                if (this.CurrentImagePath == null)
                {
                    ImagePreviewViewModelService.SetSelect(this, this.imagePaths.Count);
                    this.CroppChanged();
                }
            }
        }

        /// <summary>
        /// 松开鼠标开始框选图片上的区域
        /// </summary>
        /// <param name="parameter"></param>
        private void RectRecogUp(EventCommandParameter parameter)
        {
            // Drag-release handling for the crop-area rectangle is left entirely to the service.
            ImagePreviewViewModelService.ExcuteRecogByRect(this);
        }
        /// <summary>
        /// 松开鼠标左键 标识操作完成
        /// </summary>
        /// <param name="param"></param>
        private void MouseLeftButtonUpEvent(EventCommandParameter param)
        {
            //非鼠标按下状态时不执行
            if (!ViewModelLocator.GetInstance().OCRMainViewModel.IsMouseDown)
            {
                // Mouse-ups with no drag in progress are ignored, so ordinary clicks on the
                // preview add nothing.
                return;
            }
            //将默认或者预览改为可操作模式 
            DefaultImageEnable = true;
            ToolBtnsIsEnable = true;
            ViewModelLocator.GetInstance().OptionControlViewModel.OptionIsEnable = true;
            ViewModelLocator.OCRMainViewInstance.Cursor = Cursors.Arrow;
            // The flag is cleared before the items are added, so a second mouse-up will not add
            // them again.
            ViewModelLocator.GetInstance().OCRMainViewModel.IsMouseDown = false;
            OCRFolderViewModel folderViewModel = ViewModelLocator.GetInstance().OCRFolderViewModel;
            folderViewModel.ListViewIsEnable = true;
            var fileItems = from x in folderViewModel.FileCollection
                            where x.IsSelected == true
                            select x;
            foreach (var data in fileItems)
            {
                OCRFolderPreviewModel fileModel = data;
                // Only image files not already in the list by path are added; both tests are
                // evaluated, since a single & is used.
                if (fileModel.IsImage & !ImagePaths.Any(s => s.Path == fileModel.Path))
                {
                    // The number is worked out again for each item, so each addition gets the
                    // count at that moment plus one; with 2 listed, dragging two new images
                    // numbers them 3 and 4.
                    int imageFileNumber = 1;
                    if (this.imagePaths != null)
                    {
                        imageFileNumber = ImagePaths.Count + 1;
                    }
                    fileModel.FileNumber = imageFileNumber++;
                    this.ImagePaths.Add(fileModel);
                    // The first added item makes a selection only when none exists yet.
                    if (this.CurrentImagePath == null)
                    {
                        ImagePreviewViewModelService.SetSelect(this, this.imagePaths.Count);
                        this.CroppChanged();

                    }
                }
            }
        }

        private void OCRExportEvent(object arg1, OCRExportEventArg arg2)
        {
            // Export needs option settings and a shown image that still exists on disk; otherwise
            // the request is ignored silently.
            if (arg2 != null && arg2.OptionParameterModel != null && File.Exists(ShowImagePath))
            {
                ExportAction(arg2.OperationHistory, arg2.OptionParameterModel, true);
            }
        }
        /// <summary>
        /// 特定导出
        /// </summary>
        private void ExportAction(OperationHistory operationHistory, OptionParameterModel optionParameter, bool saveAndExport = false)
        {
            try
            {
                List<string> imageLists = new List<string>();
                foreach (var item in this.ImagePaths)
                {
                    imageLists.Add(item.Path);
                }
                string srcPath = operationHistory.SrcPath;
                string imgPath = operationHistory.ImagePath;
                // When the history entry points at an edited copy, that copy overwrites the source
                // file; when the two paths match there is nothing to copy.
                if (imgPath != srcPath)
                {
                    File.Copy(imgPath, srcPath, true);
                }
                // The cached thumbnail for the source is refreshed so lists show the saved
                // content.
                FileToIconConverter.GetInstance().UpdateImageCache(srcPath);
                // The folder update is published on the UI thread because its handlers touch bound
                // collections.
                ApplicationHelper.Invoke(
                                 () =>
                                 {
                                     EventAggregator<OCRFolderUpdateEventArg>.Instance.Publish(
            null,
            new OCRFolderUpdateEventArg()
            {
                ImagePath = srcPath
            });
                                 });
                // Rotation is reset after the save, since the saved file already contains it.
                ImagePreviewViewModelService.SetRotateToZero(this);
                if (saveAndExport)
                {
                    ImagePreviewViewModelService.ExportAllImages(imageLists, optionParameter);

                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// 裁剪点位置
        /// </summary>
        /// <returns></returns>
        public List<Point> GetCroppPoints()
        {
            List<Point> points = new List<Point>();
            if (SelfDefineVisible == Visibility.Visible)
            {
                points.Add(new Point()
                {
                    X = this.ImageParameterModel.CroppingLeftTopPointX,
                    Y = this.ImageParameterModel.CroppingLeftTopPointY
                });
                points.Add(new Point()
                {
                    X = this.ImageParameterModel.CroppingRightTopPointX,
                    Y = this.ImageParameterModel.CroppingRightTopPointY
                });
                points.Add(new Point()
                {
                    X = this.ImageParameterModel.CroppingRightBottomPointX,
                    Y = this.ImageParameterModel.CroppingRightBottomPointY
                });
                points.Add(new Point()
                {
                    X = this.ImageParameterModel.CroppingLeftBottomPointX,
                    Y = this.ImageParameterModel.CroppingLeftBottomPointY
                });
            }
            else if (this.ManualCropingVisibility == Visibility.Visible)
            {
                points.Add(new Point()
                {
                    X = this.ImageParameterModel.ManualFreeLeftTopPointX,
                    Y = this.ImageParameterModel.ManualFreeLeftTopPointY
                });
                points.Add(new Point()
                {
                    X = this.ImageParameterModel.ManualFreeRightTopPointX,
                    Y = this.ImageParameterModel.ManualFreeRightTopPointY
                });
                points.Add(new Point()
                {
                    X = this.ImageParameterModel.ManualFreeRightBottomPointX,
                    Y = this.ImageParameterModel.ManualFreeRightBottomPointY
                });
                points.Add(new Point()
                {
                    X = this.ImageParameterModel.ManualFreeLeftBottomPointX,
                    Y = this.ImageParameterModel.ManualFreeLeftBottomPointY
                });
            }
            else
            {
                // The automatic result replaces the list, so its count and order are whatever
                // ImageProcessHelper returns.
                points = ImageProcessHelper.DocumentPageEditor_Automatic(this.ShowImagePath);
            }
            return points;
        }

        public void SaveAction(OperationHistory operationHistory, OptionParameterModel optionParameter, bool isAsync = false, bool saveAndExport = false)
        {
            // Shows a progress window and runs the save on the calling thread; isAsync is not
            // read, and the window is passed on to ExportFunc.
            Window processWin = OCRShowDialogHelper.ShowProcessWarn();
            ExportFunc(processWin, operationHistory, optionParameter, saveAndExport);
        }
        /// <summary>
        /// 保存出来通用方法
        /// </summary>
        /// <param name="processWin"></param>
        /// <param name="operationHistory"></param>
        /// <param name="optionParameter"></param>
        /// <param name="saveAndExport"></param>
        private void ExportFunc(Window processWin, OperationHistory operationHistory, OptionParameterModel optionParameter, bool saveAndExport = false)
        {
            try
            {

                string imgPath = operationHistory.ImagePath;
                string srcPath = operationHistory.SrcPath;
                // The edited copy overwrites the source only when the paths differ.
                if (imgPath != srcPath)
                {
                    File.Copy(imgPath, srcPath, true);
                }
                FileToIconConverter.GetInstance().UpdateImageCache(srcPath);
                ApplicationHelper.Invoke(new Action(() =>
                {
                    ImagePreviewViewModelService.SetRotateToZero(this);
                    EventAggregator<OCRFolderUpdateEventArg>.Instance.Publish(null,
                new OCRFolderUpdateEventArg()
                {
                    ImagePath = srcPath
                });
                    if (saveAndExport)
                    {
                        // Only the saved source file is exported here, unlike ExportAction, which
                        // exports every listed image.
                        ImagePreviewViewModelService.ExportImage(srcPath, optionParameter);
                    }
                }));

            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        /// <summary>
        /// 保存文件的命令
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCRSaveEvent(object arg1, OCRSaveEventArg arg2)
        {
            // The edited flag is cleared before the checks, so it is reset even when nothing gets
            // saved.
            IsEdit = false;
            // Saving needs option settings and an existing edited image file.
            if (arg2.OptionParameterModel != null && File.Exists(arg2.OperationHistory.ImagePath))
            {
                SaveAction(arg2.OperationHistory, arg2.OptionParameterModel);
            }
        }

        /// <summary>
        /// 切换操作记录的对应的图片
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCROperationControlEvent(object arg1, OCROperationControlEventArg arg2)
        {
            // Switches the preview to the image kept for the chosen history step and reloads it on
            // a worker task behind a progress window. IsLoading is always reset in the finally
            // block, and the window is closed on the UI thread once loading succeeds.
            if (arg2 != null && File.Exists(arg2.OperationHistory.ImagePath))
            {
                // The shown path is changed before loading starts, so other handlers already see
                // the new path while the image is still loading.
                this.ShowImagePath = arg2.OperationHistory.ImagePath;
                Window processWin = OCRShowDialogHelper.ShowProcessWarn();
                processWin.Show();
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        ImagePreviewViewModelService.LoadingImage(this.ShowImagePath, this);
                        ApplicationHelper.Invoke(new Action(() =>
                        {
                            processWin.Close();
                        }));
                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogError(ex);
                    }
                    finally
                    {
                        ApplicationHelper.Invoke(new Action(() =>
                        {
                            this.IsLoading = false;
                        }));
                    }

                });
            }



        }
        /// <summary>
        /// 应用设置时发生
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCRApplyImageSettingEvent(object arg1, OCRApplyImageSettingEventArg arg2)
        {
            // Marks the image as edited, then lets the service apply the settings held by the
            // history entry.
            IsEdit = true;
            ImagePreviewViewModelService.OnApplyImageSetting(this, arg2.OperationHistory);
        }
        /// <summary>
        /// ocr图像裁剪命令
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCRApplyCroppingEvent(object arg1, OCRApplyCroppingEventArg arg2)
        {

            // Marks the image as edited, then lets the service apply the crop held by the history
            // entry.
            IsEdit = true;
            ImagePreviewViewModelService.OnApplyCropp(this, arg2.OperationHistory);
        }


        /// <summary>
        /// 裁剪方式改变
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void OCRCroppingChangedEvet(object arg1, OCRCroppingChangedEventArg arg2)
        {
            // The mode is stored first because CroppChanged reads it from the field.
            this.localCroppEnum = arg2.OCRCroppingEnum;
            CroppChanged();

        }

        /// <summary>
        /// 裁剪方式改变的时候取消臂的所有状态
        /// </summary>
        public void CroppChanged()
        {
            switch (localCroppEnum)
            {
                case OCRCroppingEnum.None:
                    this.SelfDefineVisible = Visibility.Collapsed;
                    this.ManualCropingVisibility = Visibility.Collapsed;
                    break;
                case OCRCroppingEnum.Automatic:
                    this.SelfDefineVisible = Visibility.Collapsed;
                    if (ViewModelLocator.GetInstance().OCRToolBarViewModel.ToolBarParameter.IsManualCropping)
                        this.ManualCropingVisibility = Visibility.Visible;
                    else
                        this.ManualCropingVisibility = Visibility.Collapsed;
                    break;
                case OCRCroppingEnum.SelfDefined:
                    this.SelfDefineVisible = Visibility.Visible;
                        this.ManualCropingVisibility = Visibility.Collapsed;
                    RectRecogVisible = Visibility.Collapsed;
                    if (this.currentImagePath != null)
                    {
                        // Sizes the self-defined rectangle from the selected item's width and
                        // height, writing the backing model directly.
                        this.imageParameterModel.CalculateSelfDfineCroppRect(this.currentImagePath.Width, this.currentImagePath.Height);
                    }
                    break;
                // Any other mode leaves every flag unchanged.
                default:
                    break;
            }
        }
        #endregion

        #region Override
        protected override void InitializedAttribute()
        {
            // Starting scale goes through the setter, so it is clamped to MinScale as it stands
            // then and a scale event is broadcast during set-up.
            Scale = 0.1;
            CroppScale = 0.1;
            Rotate = 0;
            CroppRotate = 0;
            ViewMode = ViewMode.Optimal;
            CroppViewMode = ViewMode.Optimal;
            // Writes the field directly, so no change notice is raised during set-up.
            this.isEdit = false;
        }

        /// <summary>
        /// Creates the view commands, most of which point straight at ImagePreviewViewModelService
        /// methods. The move and delete commands get can-execute checks from the same service. It
        /// then hooks this instance's handlers onto the shared aggregators, so they run for events
        /// published anywhere in the app.
        /// </summary>
        protected override void InitializedCommand()
        {
            ARectRecogUpCommand = new DelegateCommand<EventCommandParameter>(ARectRecogUp);

            RectRecogUpCommand = new DelegateCommand<EventCommandParameter>(RectRecogUp);

            MouseLeftButtonUp = new DelegateCommand<EventCommandParameter>(MouseLeftButtonUpEvent);
            AddImageCommand = new DelegateCommand<EventCommandParameter>(ImagePreviewViewModelService.AddImage);

            MoveUpCommand = new DelegateCommand<object>(ImagePreviewViewModelService.MoveUp, ImagePreviewViewModelService.CanMoveUp);

            MoveDownCommand = new DelegateCommand<object>(ImagePreviewViewModelService.MoveDown, ImagePreviewViewModelService.CanMoveDown);

            MoveToTopCommand = new DelegateCommand<object>(ImagePreviewViewModelService.MoveToTop, ImagePreviewViewModelService.CanMoveToTop);

            MoveToBottomCommand = new DelegateCommand<object>(ImagePreviewViewModelService.MoveToBottom, ImagePreviewViewModelService.CanMoveToBottom);

            DeleteImageCommand = new DelegateCommand<object>(ImagePreviewViewModelService.DeleteImage, ImagePreviewViewModelService.CanDeleteImage);

            ListSelectedChangedCommand = new DelegateCommand<EventCommandParameter>(ImagePreviewViewModelService.ListSelectedChanged);

            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(MouseLeftButtonDown);

            LoadedCommand = new DelegateCommand<EventCommandParameter>(ImagePreviewViewModelService.Loaded);
            UnloadedCommand = new DelegateCommand<EventCommandParameter>(UnLoaded);
            //裁剪区域
            EventAggregator<OCRCroppingChangedEventArg>.Instance.Event += OCRCroppingChangedEvet;
            //应用裁剪
            EventAggregator<OCRApplyCroppingEventArg>.Instance.Event += OCRApplyCroppingEvent;
            //应用设置
            EventAggregator<OCRApplyImageSettingEventArg>.Instance.Event += OCRApplyImageSettingEvent;
            EventAggregator<OCROperationControlEventArg>.Instance.Event += OCROperationControlEvent;
            EventAggregator<OCRSaveEventArg>.Instance.Event += OCRSaveEvent;
            EventAggregator<OCRExportEventArg>.Instance.Event += OCRExportEvent;
            EventAggregator<OCRImportEventArg>.Instance.Event += OCRImportEvent;
            EventAggregator<OCRRotateEventArg>.Instance.Event += OCRRotateEvent;
            EventAggregator<OCRZoomEventArg>.Instance.Event += OCRZoomEvent;
            EventAggregator<OCROriginalEventArg>.Instance.Event += OCROriginalEvent;
            EventAggregator<OCRManualCroppingEventArg>.Instance.Event += OCRManualCroppingEvent;
            EventAggregator<OCRScaleEventArg>.Instance.Event += OCRScaleEvent;
            EventAggregator<OCRWaterSettingEventArg>.Instance.Event += OCRWaterSettingEvent;
            EventAggregator<OCRFolderOpenWindowEventArg>.Instance.Event += FolderOpenWindow;
            EventAggregator<OCRRectRecogCheckedEventArg>.Instance.Event += OCRRectRecogCheckedEvent;
        }

        protected override void RegisterLanguageHandle()
        {

            // Reads every text from the current language package by key; the Dictionary indexer
            // throws KeyNotFoundException if a key is missing.
            Dictionary<string, string> package = LanguageHelper.CurrentPackage;
            this.AddTips = package[GenericKey.Key_OCR_AddImage];
            this.DeleteTips = package["FILEDELETEKEY"];
            this.MoveDownTips = package["MOVEDOWNKEY"];
            this.MoveToBottomTips = package["MOVEBOTTOMKEY"];
            this.MoveToTopTips = package["MOVETOPKEY"];
            this.MoveUpTips = package["MOVEUPKEY"];
            this.FileNumberText = package["PICTURENUMBERKEY"];
            this.FilePathText = package["PICTUREPATHKEY"];
            this.LoadingText = package["LOADINGTOOLTIP"];
            this.AddImageWhenNull = package[GenericKey.Key_OCR_AddImageWhenNull];
            this.DefaultImageText = package[GenericKey.Key_OCR_DefaultImageText];
        }
        #endregion

    }
}
