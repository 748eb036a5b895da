/*
 * Collects the toolbar's state: whether the whole bar is enabled and visible, the visibility of
 * each of its buttons, the manual-cropping and rectangle-selection flags, the current watermark
 * settings and a rotation angle. The whole bar starts disabled and collapsed, as do full-window,
 * barcode and manual-cropping. The rotate, zoom and watermark fields have no initializer and start
 * at Visibility's default value, which is Visible. Each setter passes its property's name to
 * RaisePropertyChanged. No property updates another, so changing MainIsEnable or MainVisibility
 * leaves the individual flags as they were.
 */
using System.Windows;
using LanleVel.MVVM.Framework;
using SoltaRix.OCR.Models.SubWindow;

namespace SoltaRix.OCR.Models.ToolBar
{
    /// <summary>
    /// 工具栏各种功能控件的可用性实体类
    /// </summary>
    public class OCRToolBarParameterModel : ObservableObject
    {

        /// <summary>
        /// 整个工具栏的可用性
        /// </summary>
        private bool mainIsEnable = false;
        /// <summary>
        /// Starts false. It is separate from MainVisibility, so a visible toolbar can still be
        /// disabled.
        /// </summary>
        public bool MainIsEnable
        {
            get
            {
                return mainIsEnable;
            }
            set
            {
                mainIsEnable = value;
                RaisePropertyChanged("MainIsEnable");
            }
        }

        /// <summary>
        /// 整个工具栏的可见性
        /// </summary>
        private Visibility mainVisibility = Visibility.Collapsed;
        public Visibility MainVisibility
        {
            get
            {
                return mainVisibility;
            }
            set
            {
                mainVisibility = value;
                RaisePropertyChanged("MainVisibility");
            }
        }

        /// <summary>
        /// 向左旋转的可见性
        /// </summary>
        private Visibility leftRotateVisibility;
        /// <summary>
        /// With no initializer this starts as default(Visibility), which is Visible. The same holds
        /// for the other rotate, zoom and watermark fields, unlike the fields that start Collapsed.
        /// </summary>
        public Visibility LeftRotateVisibility
        {
            get
            {
                return leftRotateVisibility;
            }
            set
            {
                leftRotateVisibility = value;
                RaisePropertyChanged("LeftRotateVisibility");
            }
        }

        /// <summary>
        /// 向右旋转的可见性
        /// </summary>
        private Visibility rightRotateVisibility;
        public Visibility RightRotateVisibility
        {
            get
            {
                return rightRotateVisibility;
            }
            set
            {
                rightRotateVisibility = value;
                RaisePropertyChanged("RightRotateVisibility");
            }
        }

        /// <summary>
        /// 缩小的可见性
        /// </summary>
        private Visibility zoomOutVisibility;
        public Visibility ZoomOutVisibility
        {
            get
            {
                return zoomOutVisibility;
            }
            set
            {
                zoomOutVisibility = value;
                RaisePropertyChanged("ZoomOutVisibility");
            }
        }

        /// <summary>
        /// 放大的可见性
        /// </summary>
        private Visibility zoomInVisibility;
        public Visibility ZoomInVisibility
        {
            get
            {
                return zoomInVisibility;
            }
            set
            {
                zoomInVisibility = value;
                RaisePropertyChanged("ZoomInVisibility");
            }
        }

        /// <summary>
        /// 水印的可见性
        /// </summary>
        private Visibility watermarkVisibility;
        public Visibility WatermarkVisibility
        {
            get
            {
                return watermarkVisibility;
            }
            set
            {
                watermarkVisibility = value;
                RaisePropertyChanged("WatermarkVisibility");
            }
        }

        /// <summary>
        /// 最大化的可见性
        /// </summary>
        private Visibility fullWindowVisibility = Visibility.Collapsed;
        public Visibility FullWindowVisibility
        {
            get
            {
                return fullWindowVisibility;
            }
            set
            {
                fullWindowVisibility = value;
                RaisePropertyChanged("FullWindowVisibility");
            }
        }

        /// <summary>
        /// 最大化时的可用性
        /// </summary>
        private bool fullWindowEnable =true;
        /// <summary>
        /// Starts true while FullWindowVisibility starts Collapsed; the two are set separately.
        /// </summary>
        public bool FullWindowEnable
        {
            get
            {
                return fullWindowEnable;
            }
            set
            {
                fullWindowEnable = value;
                RaisePropertyChanged("FullWindowEnable");
            }
        }

        /// <summary>
        /// 二维码的可见性
        /// </summary>
        private Visibility barcodeVisibility = Visibility.Collapsed;
        public Visibility BarcodeVisibility
        {
            get
            {
                return barcodeVisibility;
            }
            set
            {
                barcodeVisibility = value;
                RaisePropertyChanged("BarcodeVisibility");
            }
        }


        /// <summary>
        /// 手动裁剪左下角的按钮的可见性
        /// </summary>
        private Visibility manualCroppingVisibility = Visibility.Collapsed;
        public Visibility ManualCroppingVisibility
        {
            get
            {
                return manualCroppingVisibility;
            }
            set
            {
                manualCroppingVisibility = value;
                RaisePropertyChanged("ManualCroppingVisibility");
            }
        }

        /// <summary>
        /// 是否手动裁剪图片
        /// </summary>
        private bool isManualCropping = false;
        /// <summary>
        /// Independent of ManualCroppingVisibility: setting one does not update the other.
        /// </summary>
        public bool IsManualCropping
        {
            get
            {
                return isManualCropping;
            }
            set
            {
                isManualCropping = value;
                RaisePropertyChanged("IsManualCropping");
            }
        }
        /// <summary>
        /// 是否框选识别区域
        /// </summary>
        private bool isRectRecogChecked = false;
        /// <summary>
        /// Starts false and is not linked to IsManualCropping, so this class allows both to be true
        /// at once.
        /// </summary>
        public bool IsRectRecogChecked
        {
            get
            {
                return isRectRecogChecked;
            }
            set
            {
                isRectRecogChecked = value;
                RaisePropertyChanged("IsRectRecogChecked");
            }
        }

        /// <summary>
        /// 水印串
        /// </summary>
        private OCRWatermarkParameterModel watermark = new OCRWatermarkParameterModel();
        /// <summary>
        /// Starts as a new watermark object. Replacing it raises Watermark here, while
        /// OCRWatermarkParameterModel.Copy changes the same object in place and raises only that
        /// object's own notifications.
        /// </summary>
        public OCRWatermarkParameterModel Watermark
        {
            get
            {
                return watermark;
            }
            set
            {
                watermark = value;
                RaisePropertyChanged("Watermark");
            }
        }

        /// <summary>
        /// 旋转角度值
        /// </summary>
        private double angle;
        /// <summary>
        /// Stored as given, with no wrap into a 0 to 360 range. Repeated 90-degree steps therefore
        /// reach 450 and beyond unless the caller wraps the value.
        /// </summary>
        public double Angle
        {
            get
            {
                return angle;
            }
            set
            {
                angle = value;
                RaisePropertyChanged("Angle");
            }
        }
    }
}
