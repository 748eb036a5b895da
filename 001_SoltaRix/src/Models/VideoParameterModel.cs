using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Helpers.CmImage;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models
{
    /// <summary>
    /// State of the video box of one navigation: the preview size, the crop, barcode, mosaic and
    /// sub camera frames drawn over the video (all in preview-resolution pixels) and the
    /// translator flags. VideoViewModel shows the parameters of the selected navigation.
    /// </summary>
    public class VideoParameterModel : ObservableObject
    {
        #region -- 字段声明 --

        private double previewWidth;
        private double previewHeight;
        private double oldPreviewWidth;
        private double oldPreviewHeight;
        private double lastSettingWidth;
        private double lastSettingHeight;
        private double croppLineWidth;
        private double thumbWidth;
        private double regEffectiveAreaWidth;
        private Visibility a3A4ImageVisible = Visibility.Collapsed;
        private Visibility manualVisibility = Visibility.Collapsed;
        private Visibility manualFreeVisibility = Visibility.Collapsed;
        private Visibility bookManualVisibility = Visibility.Collapsed;
        private Visibility magazineManualCropingVisibility = Visibility.Collapsed;
        private Visibility barcodeCroppingVisibility = Visibility.Collapsed;
        private Visibility uRLRectVisibility = Visibility.Collapsed;
        private Visibility mosaicVisibility = Visibility.Collapsed;
        private Visibility bookVerticalVisibility = Visibility.Collapsed;
        private Visibility bookTeachingImageVisibility = Visibility.Collapsed;
        private Visibility removeFingerVisibility = Visibility.Collapsed;
        private Visibility nonSupportIDCardVisibility = Visibility.Collapsed;
        private Visibility subCameraVisibility = Visibility.Collapsed;
        private bool subCameraIsEnabled = true;
        private double subCameraTopX;
        private double subCameraTopY;
        private double subCameraWidth;
        private double subCameraHeight;
        private double subCameraMinWidth;
        private double subCameraMinHeight;
        private double subCameraMaxWidth;
        private double subCameraMaxHeight;
        private double subCamaraRotateWidth;
        private double subCamaraRotateHeight;
        private double manualFreeLeftTopPointX;
        private double manualFreeLeftTopPointY;
        private double manualFreeLeftBottomPointX;
        private double manualFreeLeftBottomPointY;
        private double manualFreeRightTopPointX;
        private double manualFreeRightTopPointY;
        private double manualFreeRightBottomPointX;
        private double manualFreeRightBottomPointY;
        private double barcodeLeftTopPointX;
        private double barcodeLeftTopPointY;
        private double barcodeLeftBottomPointX;
        private double barcodeLeftBottomPointY;
        private double barcodeRightTopPointX;
        private double barcodeRightTopPointY;
        private double barcodeRightBottomPointX;
        private double barcodeRightBottomPointY;
        private CustomRectModel bookCroppingRect = new CustomRectModel();
        private CustomRectModel magazineCroppingRect = new CustomRectModel();
        private MosaicModel mosaicModel1 = new MosaicModel() { GUID = Guid.NewGuid().ToString() };
        private MosaicModel mosaicModel2 = new MosaicModel() { GUID = Guid.NewGuid().ToString() };
        private MosaicModel mosaicModel3 = new MosaicModel() { GUID = Guid.NewGuid().ToString() };
        private MosaicModel mosaicModel4 = new MosaicModel() { GUID = Guid.NewGuid().ToString() };
        private MosaicModel mosaicModel5 = new MosaicModel() { GUID = Guid.NewGuid().ToString() };
        private List<MRectR> beforeListRect = new List<MRectR>();
        private bool isDeviceScale;
        private bool isFigTrans;
        private bool isCanvasEdit;
        private bool isImageModel;
        private bool isAddImageTipVisible;
        private bool isMainHiTestVisible = true;
        private bool isPlayAudio;
        private SelectWordEnum selectWordType;
        private string imagePath;
        private ImageSource imagePathSource;
        private string warnText;

        /// <summary>
        /// True until the sub camera window has been sized from a known preview resolution.
        /// </summary>
        public bool isNeedInitilizationSubCamara = true;

        #endregion

        #region 属性

        /// <summary>
        /// Width of the preview in preview-resolution pixels; every frame below is placed in this space.
        /// </summary>
        public double PreviewWidth
        {
            get { return previewWidth; }
            set
            {
                previewWidth = value;
                base.RaisePropertyChanged("PreviewWidth");
            }
        }

        /// <summary>
        /// Height of the preview in preview-resolution pixels.
        /// </summary>
        public double PreviewHeight
        {
            get { return previewHeight; }
            set
            {
                previewHeight = value;
                base.RaisePropertyChanged("PreviewHeight");
            }
        }

        /// <summary>
        /// Preview width before the last resolution change.
        /// </summary>
        public double OldPreviewWidth
        {
            get { return oldPreviewWidth; }
            set
            {
                oldPreviewWidth = value;
                base.RaisePropertyChanged("OldPreviewWidth");
            }
        }

        /// <summary>
        /// Preview height before the last resolution change.
        /// </summary>
        public double OldPreviewHeight
        {
            get { return oldPreviewHeight; }
            set
            {
                oldPreviewHeight = value;
                base.RaisePropertyChanged("OldPreviewHeight");
            }
        }

        /// <summary>
        /// Preview width saved with the barcode frame in the last settings.
        /// </summary>
        public double LastSettingWidth
        {
            get { return lastSettingWidth; }
            set
            {
                lastSettingWidth = value;
                base.RaisePropertyChanged("LastSettingWidth");
            }
        }

        /// <summary>
        /// Preview height saved with the barcode frame in the last settings.
        /// </summary>
        public double LastSettingHeight
        {
            get { return lastSettingHeight; }
            set
            {
                lastSettingHeight = value;
                base.RaisePropertyChanged("LastSettingHeight");
            }
        }

        /// <summary>
        /// Thickness of the crop frame lines, set by CalculationAllBorderSize.
        /// </summary>
        public double CroppLineWidth
        {
            get { return croppLineWidth; }
            set
            {
                croppLineWidth = value;
                base.RaisePropertyChanged("CroppLineWidth");
            }
        }

        /// <summary>
        /// Size of the crop frame handles, set by CalculationAllBorderSize.
        /// </summary>
        public double ThumbWidth
        {
            get { return thumbWidth; }
            set
            {
                thumbWidth = value;
                base.RaisePropertyChanged("ThumbWidth");
            }
        }

        /// <summary>
        /// Side of the centred square that rescanning recognises, set by CalculationAllBorderSize.
        /// </summary>
        public double RegEffectiveAreaWidth
        {
            get { return regEffectiveAreaWidth; }
            set
            {
                regEffectiveAreaWidth = value;
                base.RaisePropertyChanged("RegEffectiveAreaWidth");
            }
        }

        /// <summary>
        /// A3/A4 switch image on the preview.
        /// </summary>
        public Visibility A3A4ImageVisible
        {
            get { return a3A4ImageVisible; }
            set
            {
                a3A4ImageVisible = value;
                base.RaisePropertyChanged("A3A4ImageVisible");
            }
        }

        /// <summary>
        /// Self-defined (rectangular) crop frame.
        /// </summary>
        public Visibility ManualVisibility
        {
            get { return manualVisibility; }
            set
            {
                manualVisibility = value;
                base.RaisePropertyChanged("ManualVisibility");
            }
        }

        /// <summary>
        /// Free four-point crop frame.
        /// </summary>
        public Visibility ManualFreeVisibility
        {
            get { return manualFreeVisibility; }
            set
            {
                manualFreeVisibility = value;
                base.RaisePropertyChanged("ManualFreeVisibility");
            }
        }

        /// <summary>
        /// Book curve-fitting frame.
        /// </summary>
        public Visibility BookManualVisibility
        {
            get { return bookManualVisibility; }
            set
            {
                bookManualVisibility = value;
                base.RaisePropertyChanged("BookManualVisibility");
            }
        }

        /// <summary>
        /// Magazine straight-fitting frame.
        /// </summary>
        public Visibility MagazineManualCropingVisibility
        {
            get { return magazineManualCropingVisibility; }
            set
            {
                magazineManualCropingVisibility = value;
                base.RaisePropertyChanged("MagazineManualCropingVisibility");
            }
        }

        /// <summary>
        /// Single barcode frame.
        /// </summary>
        public Visibility BarcodeCroppingVisibility
        {
            get { return barcodeCroppingVisibility; }
            set
            {
                barcodeCroppingVisibility = value;
                base.RaisePropertyChanged("BarcodeCroppingVisibility");
            }
        }

        /// <summary>
        /// URL access frame.
        /// </summary>
        public Visibility URLRectVisibility
        {
            get { return uRLRectVisibility; }
            set
            {
                uRLRectVisibility = value;
                base.RaisePropertyChanged("URLRectVisibility");
            }
        }

        /// <summary>
        /// Mosaic layer.
        /// </summary>
        public Visibility MosaicVisibility
        {
            get { return mosaicVisibility; }
            set
            {
                mosaicVisibility = value;
                base.RaisePropertyChanged("MosaicVisibility");
            }
        }

        /// <summary>
        /// Book centre line.
        /// </summary>
        public Visibility BookVerticalVisibility
        {
            get { return bookVerticalVisibility; }
            set
            {
                bookVerticalVisibility = value;
                base.RaisePropertyChanged("BookVerticalVisibility");
            }
        }

        /// <summary>
        /// Book teaching picture.
        /// </summary>
        public Visibility BookTeachingImageVisibility
        {
            get { return bookTeachingImageVisibility; }
            set
            {
                bookTeachingImageVisibility = value;
                base.RaisePropertyChanged("BookTeachingImageVisibility");
            }
        }

        /// <summary>
        /// Finger removal hint.
        /// </summary>
        public Visibility RemoveFingerVisibility
        {
            get { return removeFingerVisibility; }
            set
            {
                removeFingerVisibility = value;
                base.RaisePropertyChanged("RemoveFingerVisibility");
            }
        }

        /// <summary>
        /// Unsupported ID card notice.
        /// </summary>
        public Visibility NonSupportIDCardVisibility
        {
            get { return nonSupportIDCardVisibility; }
            set
            {
                nonSupportIDCardVisibility = value;
                base.RaisePropertyChanged("NonSupportIDCardVisibility");
            }
        }

        /// <summary>
        /// Sub camera window.
        /// </summary>
        public Visibility SubCameraVisibility
        {
            get { return subCameraVisibility; }
            set
            {
                subCameraVisibility = value;
                base.RaisePropertyChanged("SubCameraVisibility");
            }
        }

        /// <summary>
        /// Whether the sub camera window can be moved and resized; off while recording.
        /// </summary>
        public bool SubCameraIsEnabled
        {
            get { return subCameraIsEnabled; }
            set
            {
                subCameraIsEnabled = value;
                base.RaisePropertyChanged("SubCameraIsEnabled");
            }
        }

        /// <summary>
        /// Left of the sub camera window.
        /// </summary>
        public double SubCameraTopX
        {
            get { return subCameraTopX; }
            set
            {
                subCameraTopX = value;
                base.RaisePropertyChanged("SubCameraTopX");
            }
        }

        /// <summary>
        /// Top of the sub camera window.
        /// </summary>
        public double SubCameraTopY
        {
            get { return subCameraTopY; }
            set
            {
                subCameraTopY = value;
                base.RaisePropertyChanged("SubCameraTopY");
            }
        }

        /// <summary>
        /// Width of the sub camera window.
        /// </summary>
        public double SubCameraWidth
        {
            get { return subCameraWidth; }
            set
            {
                subCameraWidth = value;
                base.RaisePropertyChanged("SubCameraWidth");
            }
        }

        /// <summary>
        /// Height of the sub camera window.
        /// </summary>
        public double SubCameraHeight
        {
            get { return subCameraHeight; }
            set
            {
                subCameraHeight = value;
                base.RaisePropertyChanged("SubCameraHeight");
            }
        }

        public double SubCameraMinWidth
        {
            get { return subCameraMinWidth; }
            set
            {
                subCameraMinWidth = value;
                base.RaisePropertyChanged("SubCameraMinWidth");
            }
        }

        public double SubCameraMinHeight
        {
            get { return subCameraMinHeight; }
            set
            {
                subCameraMinHeight = value;
                base.RaisePropertyChanged("SubCameraMinHeight");
            }
        }

        public double SubCameraMaxWidth
        {
            get { return subCameraMaxWidth; }
            set
            {
                subCameraMaxWidth = value;
                base.RaisePropertyChanged("SubCameraMaxWidth");
            }
        }

        public double SubCameraMaxHeight
        {
            get { return subCameraMaxHeight; }
            set
            {
                subCameraMaxHeight = value;
                base.RaisePropertyChanged("SubCameraMaxHeight");
            }
        }

        /// <summary>
        /// Preview width as seen after rotation; the sub camera window is placed in it.
        /// </summary>
        public double SubCamaraRotateWidth
        {
            get { return subCamaraRotateWidth; }
            set
            {
                subCamaraRotateWidth = value;
                base.RaisePropertyChanged("SubCamaraRotateWidth");
            }
        }

        /// <summary>
        /// Preview height as seen after rotation.
        /// </summary>
        public double SubCamaraRotateHeight
        {
            get { return subCamaraRotateHeight; }
            set
            {
                subCamaraRotateHeight = value;
                base.RaisePropertyChanged("SubCamaraRotateHeight");
            }
        }

        /// <summary>
        /// Corners of the free crop frame.
        /// </summary>
        public double ManualFreeLeftTopPointX
        {
            get { return manualFreeLeftTopPointX; }
            set
            {
                manualFreeLeftTopPointX = value;
                base.RaisePropertyChanged("ManualFreeLeftTopPointX");
            }
        }

        public double ManualFreeLeftTopPointY
        {
            get { return manualFreeLeftTopPointY; }
            set
            {
                manualFreeLeftTopPointY = value;
                base.RaisePropertyChanged("ManualFreeLeftTopPointY");
            }
        }

        public double ManualFreeLeftBottomPointX
        {
            get { return manualFreeLeftBottomPointX; }
            set
            {
                manualFreeLeftBottomPointX = value;
                base.RaisePropertyChanged("ManualFreeLeftBottomPointX");
            }
        }

        public double ManualFreeLeftBottomPointY
        {
            get { return manualFreeLeftBottomPointY; }
            set
            {
                manualFreeLeftBottomPointY = value;
                base.RaisePropertyChanged("ManualFreeLeftBottomPointY");
            }
        }

        public double ManualFreeRightTopPointX
        {
            get { return manualFreeRightTopPointX; }
            set
            {
                manualFreeRightTopPointX = value;
                base.RaisePropertyChanged("ManualFreeRightTopPointX");
            }
        }

        public double ManualFreeRightTopPointY
        {
            get { return manualFreeRightTopPointY; }
            set
            {
                manualFreeRightTopPointY = value;
                base.RaisePropertyChanged("ManualFreeRightTopPointY");
            }
        }

        public double ManualFreeRightBottomPointX
        {
            get { return manualFreeRightBottomPointX; }
            set
            {
                manualFreeRightBottomPointX = value;
                base.RaisePropertyChanged("ManualFreeRightBottomPointX");
            }
        }

        public double ManualFreeRightBottomPointY
        {
            get { return manualFreeRightBottomPointY; }
            set
            {
                manualFreeRightBottomPointY = value;
                base.RaisePropertyChanged("ManualFreeRightBottomPointY");
            }
        }

        /// <summary>
        /// Corners of the single barcode frame.
        /// </summary>
        public double BarcodeLeftTopPointX
        {
            get { return barcodeLeftTopPointX; }
            set
            {
                barcodeLeftTopPointX = value;
                base.RaisePropertyChanged("BarcodeLeftTopPointX");
            }
        }

        public double BarcodeLeftTopPointY
        {
            get { return barcodeLeftTopPointY; }
            set
            {
                barcodeLeftTopPointY = value;
                base.RaisePropertyChanged("BarcodeLeftTopPointY");
            }
        }

        public double BarcodeLeftBottomPointX
        {
            get { return barcodeLeftBottomPointX; }
            set
            {
                barcodeLeftBottomPointX = value;
                base.RaisePropertyChanged("BarcodeLeftBottomPointX");
            }
        }

        public double BarcodeLeftBottomPointY
        {
            get { return barcodeLeftBottomPointY; }
            set
            {
                barcodeLeftBottomPointY = value;
                base.RaisePropertyChanged("BarcodeLeftBottomPointY");
            }
        }

        public double BarcodeRightTopPointX
        {
            get { return barcodeRightTopPointX; }
            set
            {
                barcodeRightTopPointX = value;
                base.RaisePropertyChanged("BarcodeRightTopPointX");
            }
        }

        public double BarcodeRightTopPointY
        {
            get { return barcodeRightTopPointY; }
            set
            {
                barcodeRightTopPointY = value;
                base.RaisePropertyChanged("BarcodeRightTopPointY");
            }
        }

        public double BarcodeRightBottomPointX
        {
            get { return barcodeRightBottomPointX; }
            set
            {
                barcodeRightBottomPointX = value;
                base.RaisePropertyChanged("BarcodeRightBottomPointX");
            }
        }

        public double BarcodeRightBottomPointY
        {
            get { return barcodeRightBottomPointY; }
            set
            {
                barcodeRightBottomPointY = value;
                base.RaisePropertyChanged("BarcodeRightBottomPointY");
            }
        }

        /// <summary>
        /// Corners of the book curve-fitting frame.
        /// </summary>
        public CustomRectModel BookCroppingRect
        {
            get { return bookCroppingRect; }
            set
            {
                bookCroppingRect = value;
                base.RaisePropertyChanged("BookCroppingRect");
            }
        }

        /// <summary>
        /// Corners of the magazine straight-fitting frame.
        /// </summary>
        public CustomRectModel MagazineCroppingRect
        {
            get { return magazineCroppingRect; }
            set
            {
                magazineCroppingRect = value;
                base.RaisePropertyChanged("MagazineCroppingRect");
            }
        }

        /// <summary>
        /// The five mosaic areas; each has its own GUID so AddMosaicChanged can find it.
        /// </summary>
        public MosaicModel MosaicModel1
        {
            get { return mosaicModel1; }
            set
            {
                mosaicModel1 = value;
                base.RaisePropertyChanged("MosaicModel1");
            }
        }

        public MosaicModel MosaicModel2
        {
            get { return mosaicModel2; }
            set
            {
                mosaicModel2 = value;
                base.RaisePropertyChanged("MosaicModel2");
            }
        }

        public MosaicModel MosaicModel3
        {
            get { return mosaicModel3; }
            set
            {
                mosaicModel3 = value;
                base.RaisePropertyChanged("MosaicModel3");
            }
        }

        public MosaicModel MosaicModel4
        {
            get { return mosaicModel4; }
            set
            {
                mosaicModel4 = value;
                base.RaisePropertyChanged("MosaicModel4");
            }
        }

        public MosaicModel MosaicModel5
        {
            get { return mosaicModel5; }
            set
            {
                mosaicModel5 = value;
                base.RaisePropertyChanged("MosaicModel5");
            }
        }

        /// <summary>
        /// Crop rectangles read from the preview before an AI capture.
        /// </summary>
        public List<MRectR> BeforeListRect
        {
            get { return beforeListRect; }
            set
            {
                beforeListRect = value;
                base.RaisePropertyChanged("BeforeListRect");
            }
        }

        /// <summary>
        /// Zoom is done by the device (PTZ) instead of the software.
        /// </summary>
        public bool IsDeviceScale
        {
            get { return isDeviceScale; }
            set
            {
                isDeviceScale = value;
                base.RaisePropertyChanged("IsDeviceScale");
            }
        }

        /// <summary>
        /// Translator mode.
        /// </summary>
        public bool IsFigTrans
        {
            get { return isFigTrans; }
            set
            {
                isFigTrans = value;
                base.RaisePropertyChanged("IsFigTrans");
            }
        }

        /// <summary>
        /// The translator canvas can be drawn on.
        /// </summary>
        public bool IsCanvasEdit
        {
            get { return isCanvasEdit; }
            set
            {
                isCanvasEdit = value;
                base.RaisePropertyChanged("IsCanvasEdit");
            }
        }

        /// <summary>
        /// The translator shows an imported picture instead of the video.
        /// </summary>
        public bool IsImageModel
        {
            get { return isImageModel; }
            set
            {
                isImageModel = value;
                base.RaisePropertyChanged("IsImageModel");
            }
        }

        /// <summary>
        /// The hint to add a picture is shown.
        /// </summary>
        public bool IsAddImageTipVisible
        {
            get { return isAddImageTipVisible; }
            set
            {
                isAddImageTipVisible = value;
                base.RaisePropertyChanged("IsAddImageTipVisible");
            }
        }

        /// <summary>
        /// The main picture takes mouse input.
        /// </summary>
        public bool IsMainHiTestVisible
        {
            get { return isMainHiTestVisible; }
            set
            {
                isMainHiTestVisible = value;
                base.RaisePropertyChanged("IsMainHiTestVisible");
            }
        }

        /// <summary>
        /// The translator reads the words aloud.
        /// </summary>
        public bool IsPlayAudio
        {
            get { return isPlayAudio; }
            set
            {
                isPlayAudio = value;
                base.RaisePropertyChanged("IsPlayAudio");
            }
        }

        /// <summary>
        /// How the translator picks words.
        /// </summary>
        public SelectWordEnum SelectWordType
        {
            get { return selectWordType; }
            set
            {
                selectWordType = value;
                base.RaisePropertyChanged("SelectWordType");
            }
        }

        /// <summary>
        /// Picture imported into the translator.
        /// </summary>
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                base.RaisePropertyChanged("ImagePath");
            }
        }

        public ImageSource ImagePathSource
        {
            get { return imagePathSource; }
            set
            {
                imagePathSource = value;
                base.RaisePropertyChanged("ImagePathSource");
            }
        }

        /// <summary>
        /// Warning shown over the video.
        /// </summary>
        public string WarnText
        {
            get { return warnText; }
            set
            {
                warnText = value;
                base.RaisePropertyChanged("WarnText");
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// Sizes the frame lines and handles for the current preview. The frames are drawn in
        /// preview pixels and scaled down with the video, so the sizes follow the preview width
        /// against a 1920-pixel-wide layout, as ManualFreeCropControl does: a 1920 preview gives
        /// lines of 3 and handles of 15. The rescan square is half the shorter preview side.
        /// </summary>
        public void CalculationAllBorderSize()
        {
            double scale = PreviewWidth / 1920d;
            CroppLineWidth = 3 * scale;
            ThumbWidth = 15 * scale;
            RegEffectiveAreaWidth = Math.Min(PreviewWidth, PreviewHeight) / 2;
        }

        /// <summary>
        /// Sizes the sub camera window from the main preview, turned by the given angle: a quarter
        /// of the preview height at 4:3, between a sixth and a third of it, placed in the
        /// bottom-right corner. Without a preview resolution the window stays marked for a later
        /// initialisation.
        /// </summary>
        public void InitilizationSubCamera(VideoManagerViewModel videoManager, int angle)
        {
            var resolution = videoManager.MainDeviceScene.CurrentPreviewResolution;
            if (resolution == null)
            {
                isNeedInitilizationSubCamara = true;
                return;
            }
            // At 90 and 270 degrees the preview is seen turned, so its sides swap.
            bool isTurned = Math.Abs(angle) % 180 == 90;
            SubCamaraRotateWidth = isTurned ? resolution.Height : resolution.Width;
            SubCamaraRotateHeight = isTurned ? resolution.Width : resolution.Height;

            SubCameraHeight = SubCamaraRotateHeight / 4;
            SubCameraWidth = SubCameraHeight / 0.75;
            SubCameraMinHeight = SubCamaraRotateHeight / 6;
            SubCameraMinWidth = SubCameraMinHeight / 0.75;
            SubCameraMaxHeight = SubCamaraRotateHeight / 3;
            SubCameraMaxWidth = SubCameraMaxHeight / 0.75;
            SubCameraTopX = SubCamaraRotateWidth - SubCameraWidth;
            SubCameraTopY = SubCamaraRotateHeight - SubCameraHeight;
            isNeedInitilizationSubCamara = false;
        }

        /// <summary>
        /// Shows the sub camera window, sizing it first when it has not been sized yet. It stays
        /// hidden while no preview resolution is known.
        /// </summary>
        public void ShowSubCamera(VideoManagerViewModel videoManager, double rotate)
        {
            if (isNeedInitilizationSubCamara)
            {
                InitilizationSubCamera(videoManager, Convert.ToInt32(rotate));
                if (isNeedInitilizationSubCamara)
                {
                    return;
                }
            }
            SubCameraVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides every crop frame: self-defined, free, book, magazine, barcode and URL.
        /// </summary>
        public void HiddenAll()
        {
            ManualVisibility = Visibility.Collapsed;
            ManualFreeVisibility = Visibility.Collapsed;
            BookManualVisibility = Visibility.Collapsed;
            MagazineManualCropingVisibility = Visibility.Collapsed;
            BarcodeCroppingVisibility = Visibility.Collapsed;
            URLRectVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the self-defined crop frame alone.
        /// </summary>
        public void ShowManual()
        {
            HiddenAll();
            ManualVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the free four-point crop frame alone.
        /// </summary>
        public void ShowManualFree()
        {
            HiddenAll();
            ManualFreeVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the magazine frame. A frame that is not on screen yet is first reset to the
        /// current preview, so a frame the user has moved keeps its place.
        /// </summary>
        public void ShowMagazineCroppingRect(VideoManagerViewModel videoManager)
        {
            if (MagazineManualCropingVisibility != Visibility.Visible)
            {
                InitilizationMagazineCroppingRectSize(videoManager);
            }
            MagazineManualCropingVisibility = Visibility.Visible;
        }

        public void HiddenMagazineCroppingRect()
        {
            MagazineManualCropingVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Puts the magazine frame on the device's preview, inset by a tenth on each side.
        /// </summary>
        public void InitilizationMagazineCroppingRectSize(VideoManagerViewModel videoManager)
        {
            var resolution = videoManager.MainDeviceScene.CurrentPreviewResolution;
            if (resolution == null)
            {
                return;
            }
            SetInsetRect(MagazineCroppingRect, resolution.Width, resolution.Height);
        }

        /// <summary>
        /// Puts the book frame on the current preview, inset by a tenth on each side.
        /// </summary>
        public void InitilizationBookCroppingRectSize()
        {
            SetInsetRect(BookCroppingRect, PreviewWidth, PreviewHeight);
        }

        /// <summary>
        /// Fits the barcode frame read from the last settings to the preview. A frame never saved
        /// (all corners 0) becomes the middle half of the preview; a frame saved with another
        /// preview size is scaled to the current one.
        /// </summary>
        public void InitilizationBarcodeRect()
        {
            bool isEmpty = BarcodeLeftTopPointX == 0 && BarcodeLeftTopPointY == 0
                && BarcodeLeftBottomPointX == 0 && BarcodeLeftBottomPointY == 0
                && BarcodeRightTopPointX == 0 && BarcodeRightTopPointY == 0
                && BarcodeRightBottomPointX == 0 && BarcodeRightBottomPointY == 0;
            if (isEmpty)
            {
                double width = PreviewWidth > 0 ? PreviewWidth : LastSettingWidth;
                double height = PreviewHeight > 0 ? PreviewHeight : LastSettingHeight;
                BarcodeLeftTopPointX = BarcodeLeftBottomPointX = width / 4;
                BarcodeRightTopPointX = BarcodeRightBottomPointX = width * 3 / 4;
                BarcodeLeftTopPointY = BarcodeRightTopPointY = height / 4;
                BarcodeLeftBottomPointY = BarcodeRightBottomPointY = height * 3 / 4;
                return;
            }
            if (PreviewWidth <= 0 || PreviewHeight <= 0 || LastSettingWidth <= 0 || LastSettingHeight <= 0)
            {
                return;
            }
            double scaleX = PreviewWidth / LastSettingWidth;
            double scaleY = PreviewHeight / LastSettingHeight;
            BarcodeLeftTopPointX *= scaleX;
            BarcodeLeftBottomPointX *= scaleX;
            BarcodeRightTopPointX *= scaleX;
            BarcodeRightBottomPointX *= scaleX;
            BarcodeLeftTopPointY *= scaleY;
            BarcodeLeftBottomPointY *= scaleY;
            BarcodeRightTopPointY *= scaleY;
            BarcodeRightBottomPointY *= scaleY;
        }

        /// <summary>
        /// Places every mosaic area not on screen in the middle of the preview, a quarter of its
        /// width and height, and never smaller than MosaicModel's minimum. Areas on screen keep
        /// their place. Without a preview size the areas keep their defaults.
        /// </summary>
        public void InitilizeMosaicRectSize()
        {
            if (PreviewWidth <= 0 || PreviewHeight <= 0)
            {
                return;
            }
            double width = Math.Max(PreviewWidth / 4, MosaicModel.MinWidth);
            double height = Math.Max(PreviewHeight / 4, MosaicModel.MinHeight);
            double left = (PreviewWidth - width) / 2;
            double top = (PreviewHeight - height) / 2;
            foreach (MosaicModel mosaic in new[] { MosaicModel1, MosaicModel2, MosaicModel3, MosaicModel4, MosaicModel5 })
            {
                if (mosaic.MosaicVisibility == Visibility.Visible)
                {
                    continue;
                }
                mosaic.MosaioLeftTopPointX = mosaic.MosaioLeftBottomPointX = left;
                mosaic.MosaioRightTopPointX = mosaic.MosaioRightBottomPointX = left + width;
                mosaic.MosaioLeftTopPointY = mosaic.MosaioRightTopPointY = top;
                mosaic.MosaioLeftBottomPointY = mosaic.MosaioRightBottomPointY = top + height;
            }
        }

        /// <summary>
        /// Shows the mosaic layer.
        /// </summary>
        public void ShowMosaio()
        {
            MosaicVisibility = Visibility.Visible;
        }

        private static void SetInsetRect(CustomRectModel rect, double width, double height)
        {
            double left = width / 10;
            double top = height / 10;
            rect.ManualFreeLeftTopPointX = rect.ManualFreeLeftBottomPointX = left;
            rect.ManualFreeRightTopPointX = rect.ManualFreeRightBottomPointX = width - left;
            rect.ManualFreeLeftTopPointY = rect.ManualFreeRightTopPointY = top;
            rect.ManualFreeLeftBottomPointY = rect.ManualFreeRightBottomPointY = height - top;
        }

        #endregion
    }
}
