/*
 * Carries one processing request: source and destination image paths and native image handles,
 * capture and preview settings, processing switches, crop and book models, and output and
 * watermark settings. The constructor creates the four lists so they can be appended to at once,
 * while model references such as CroppingModel stay null until set. Dispose frees the native
 * images held in DstList and Src, then removes the saved image at SrcPath.
 */
#region using

using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.ExecuteModel;
using SoltaRix.Models.Navigation;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

#endregion using

namespace SoltaRix.Models.Services
{
    public class ServiceModel
    {
        public ServiceModel()
        {
            //初始化
            DstPathList = new List<string>();
            BookPagePathList = new List<string>();
            DisplayPathList = new List<string>();
            DstList = new List<IntPtr>();
        }
        public string GUID { get; set; }
        public NavigationEnum Navigation { get; set; }
        public bool IsImage { get; set; }
        // 画面用存储区域设置
        public double PreviewHeight { get; set; }
        public double PreviewWidth { get; set; }
        public int xDPI { get; set; }
        public int yDPI { get; set; }
        /// <summary>
        /// Pixel rectangle of the captured area, as integer X, Y, width and height.
        /// </summary>
        public Int32Rect AreaCaptureRect { get; set; }

        #region #track
        public CaptureType captureType { get; set; }
        #endregion #track
        #region #IsCaptureWithAnnotation
        public bool IsCaptureWithAnnotation { get; set; }
        #endregion #IsCaptureWithAnnotation

        #region #hide image management list div
        public bool IsHideInList { get; set; }
        #endregion

        public double SubCameraTopX { get; set; }
        public double SubCameraTopY { get; set; }
        public string CurrentNavigationFolderPath { get; set; }
        public string ChildPath { get; set; }
        public string SrcPath { get; set; }
        public string StrokePath { get; set; }
        /// <summary>
        /// Native image handle; Dispose passes it to ImageProcessHelper.ReleaseImage, so this model
        /// owns it.
        /// </summary>
        public IntPtr Src { get; set; }
        public string SubCameraSrcPath { get; set; }

        public string DstPath { get; set; }
        public List<string> DstPathList { get; set; }
        /// <summary>
        /// Native destination image handles, each released by Dispose; DstPathList is a separate
        /// list and is not kept in step with this one here.
        /// </summary>
        public List<IntPtr> DstList { get; set; }
        public List<string> BookPagePathList { get; set; }
        public List<string> DisplayPathList { get; set; }
        public string Language { get; set; }
        public bool IsEdgeRestore { get; set; }
        public bool IsPunchHoleRemoval { get; set; }
        public bool IsAutoRotate { get; set; }
        public bool IsRemoveFinger { get; set; }
        public bool IsOpenSubCamera { get; set; }
        public bool IsManualCropping { get; set; }
        public P4WRateEnum SDLRotate { get; set; }
        public int VideoAngle { get; set; }
        public BarCodeFormatEnum BarcodeType { get; set; }
        public IDCardTypeOptionModel IdentityFormat { get; set; }
        public string ExcelName { get; set; }
        public BarcodeScanEnum BarcodeScanModel { get; set; }
        public ScanEnum ScanModel { get; set; }
        public Enums.SubWindows.CompressionEnum CompressionType { get; set; }
        public bool IsUseIHQC { get; set; }
        // 多图裁剪上下文件名
        public string MultiCroppingFileName { get; set; }
        /// <summary>
        /// Separate crop models for the sub camera image and the main image; each has its own
        /// Rotate, and nothing here rotates them together.
        /// </summary>
        public ServiceCroppingNormalModel SubCroppingModel { get; set; }
        public ServiceCroppingNormalModel CroppingModel { get; set; }

        public ServiceCorppingBookModel BookCorpping { get; set; }
        public ServiceOutputImageModel OutputInfo { get; set; }
        public WatermarkParameterModel WatermarkParameter { get; set; }
        //ThumbWidth
        public double ThumbWidth { get; set; }
        public double CroppLineWidth { get; set; }
        public bool IsNeedTextEnhancement { get; set; }
        public bool IsUseBookDoubleStretch { get; set; }
        public int CenterLine { get; set; }
        public int BookAngle { get; set; }
        #region Public Methods

        /// <summary>
        /// A plain public method rather than an IDisposable implementation, so a using block will
        /// not call it; the owner must call it once the images are no longer needed.
        /// </summary>
        public void Dispose()
        {
            //删除内存中的原始图像镜像图像
            for (int i = 0; i < DstList.Count; i++)
            {
                ImageProcessHelper.ReleaseImage(DstList[i]);
            }
            // Called even when Src was never set, in which case ImageProcessHelper.ReleaseImage
            // receives IntPtr.Zero.
            ImageProcessHelper.ReleaseImage(Src);
            // when close programe and copy window, clean save image
            SaveImageHelper.RemoveSaveImage(SrcPath);
        }
        #endregion Public Methods
    }
}
