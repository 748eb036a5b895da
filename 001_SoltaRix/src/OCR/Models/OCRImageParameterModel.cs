/*
 * Keeps the geometry for previewing and cropping an image: thumbnail width, crop line thickness,
 * the preview area size, four corner points of a self-defined crop box, and four corner points for
 * free-shape manual cropping. CalculateSelfDfineCroppRect derives values from its arguments: it
 * records the preview size and places the four crop corners at the preview's edges. It has to run
 * again whenever the preview area changes size. The manual free-shape corners are stored here as
 * given. Every setter passes its property's name to RaisePropertyChanged, so each coordinate
 * change is announced on its own.
 */
using LanleVel.MVVM.Framework;
namespace SoltaRix.OCR.Models
{
    /// <summary>
    /// 图像的各类参数的实体类
    /// </summary>
    public class OCRImageParameterModel : ObservableObject
    {
        /// <summary>
        /// 控件中缩略图的宽度值
        /// </summary>
        private double thumbWidth = 120;
        /// <summary>
        /// Starts at 120. No code here ties it to PreviewWidth or to the image's size.
        /// </summary>
        public double ThumbWidth
        {
            get
            {
                return thumbWidth;
            }
            set
            {
                thumbWidth = value;
                RaisePropertyChanged("ThumbWidth");
            }
        }

        /// <summary>
        /// 自定义裁剪框线的粗细
        /// </summary>
        private double croppLineWidth = 2 * 10;
        /// <summary>
        /// Starts at 2 * 10, which is 20.
        /// </summary>
        public double CroppLineWidth
        {
            get
            {
                return croppLineWidth;
            }
            set
            {
                croppLineWidth = value;
                RaisePropertyChanged("CroppLineWidth");
            }
        }

        /// <summary>
        /// 图像预览区域的宽度值
        /// </summary>
        private double previewWidth;
        /// <summary>
        /// Zero until CalculateSelfDfineCroppRect or a caller assigns it. The crop corners are
        /// computed from the preview size only inside that method, so setting PreviewWidth alone
        /// leaves the corners where they were.
        /// </summary>
        public double PreviewWidth
        {
            get
            {
                return previewWidth;
            }
            set
            {
                previewWidth = value;
                RaisePropertyChanged("PreviewWidth");
            }
        }

        /// <summary>
        /// 图像预览区域的高度值
        /// </summary>
        private double previewHeight;
        public double PreviewHeight
        {
            get
            {
                return previewHeight;
            }
            set
            {
                previewHeight = value;
                RaisePropertyChanged("PreviewHeight");
            }
        }

        /// <summary>
        /// 图像左上角点x坐标值
        /// </summary>
        private double croppingLeftTopPointX;
        /// <summary>
        /// The self-defined crop box is held as four independent points with eight separate
        /// setters, not as a rectangle, so a single corner can be moved alone.
        /// CalculateSelfDfineCroppRect resets all eight coordinates together.
        /// </summary>
        public double CroppingLeftTopPointX
        {
            get
            {
                return croppingLeftTopPointX;
            }
            set
            {
                croppingLeftTopPointX = value;
                RaisePropertyChanged("CroppingLeftTopPointX");
            }
        }

        /// <summary>
        /// 图像左上角点坐标y坐标值
        /// </summary>
        private double croppingLeftTopPointY;
        public double CroppingLeftTopPointY
        {
            get
            {
                return croppingLeftTopPointY;
            }
            set
            {
                croppingLeftTopPointY = value;
                RaisePropertyChanged("CroppingLeftTopPointY");
            }
        }

        /// <summary>
        /// 图像左下角点x坐标值
        /// </summary>
        private double croppingLeftBottomPointX;
        public double CroppingLeftBottomPointX
        {
            get
            {
                return croppingLeftBottomPointX;
            }
            set
            {
                croppingLeftBottomPointX = value;
                RaisePropertyChanged("CroppingLeftBottomPointX");
            }
        }

        /// <summary>
        /// 图像左下角点y坐标值
        /// </summary>
        private double croppingLeftBottomPointY;
        public double CroppingLeftBottomPointY
        {
            get
            {
                return croppingLeftBottomPointY;
            }
            set
            {
                croppingLeftBottomPointY = value;
                RaisePropertyChanged("CroppingLeftBottomPointY");
            }
        }

        /// <summary>
        /// 图像右下角点x坐标值
        /// </summary>
        private double croppingRightBottomPointX;
        public double CroppingRightBottomPointX
        {
            get
            {
                return croppingRightBottomPointX;
            }
            set
            {
                croppingRightBottomPointX = value;
                RaisePropertyChanged("CroppingRightBottomPointX");
            }
        }

        /// <summary>
        /// 图像右下角点y坐标值
        /// </summary>
        private double croppingRightBottomPointY;
        public double CroppingRightBottomPointY
        {
            get
            {
                return croppingRightBottomPointY;
            }
            set
            {
                croppingRightBottomPointY = value;
                RaisePropertyChanged("CroppingRightBottomPointY");
            }
        }

        /// <summary>
        /// 图像右上角点x坐标值
        /// </summary>
        private double croppingRightTopPointX;
        public double CroppingRightTopPointX
        {
            get
            {
                return croppingRightTopPointX;
            }
            set
            {
                croppingRightTopPointX = value;
                RaisePropertyChanged("CroppingRightTopPointX");
            }
        }

        /// <summary>
        /// 图像右上角点y坐标值
        /// </summary>
        private double croppingRightTopPointY;
        public double CroppingRightTopPointY
        {
            get
            {
                return croppingRightTopPointY;
            }
            set
            {
                croppingRightTopPointY = value;
                RaisePropertyChanged("CroppingRightTopPointY");
            }
        }

        /// <summary>
        /// 计算自定义裁剪时框的4个坐标值
        /// </summary>
        public void CalculateSelfDfineCroppRect(double previewWidth, double previewHeight)
        {
            // The parameters have the same names as the fields, so the right-hand names here are
            // the arguments. The assignments go through the properties, which raises notifications
            // before the corners are placed.
            PreviewWidth = previewWidth;
            PreviewHeight = previewHeight;
            
            //左上角Point
            CroppingLeftTopPointX = 0;
            // The top-left corner is pinned at the origin. For an 800 by 600 preview the corners
            // come out as (0,0), (795,0), (0,595) and (795,595).
            CroppingLeftTopPointY = 0;

            // 右上角Point
            CroppingRightTopPointX = previewWidth - 5;
            // The right edge sits 5 units inside the preview width; the top edge stays at 0.
            CroppingRightTopPointY = 0;

            //左下角Point
            CroppingLeftBottomPointX = 0;
            // The bottom edge sits 5 units inside the preview height. A preview less than 5 high
            // gives a negative coordinate, since nothing clamps it.
            CroppingLeftBottomPointY = previewHeight - 5;

            //右下角Point
            CroppingRightBottomPointX = previewWidth - 5;
            // The bottom-right corner uses both offsets, so after every call the four points form
            // an axis-aligned rectangle.
            CroppingRightBottomPointY = previewHeight - 5;
        }

        /// <summary>
        /// 手动裁剪自由形状时的左上角Point X
        /// </summary>
        private double manualFreeLeftTopPointX;
        /// <summary>
        /// The manual free-shape corners are separate from the Cropping corners and
        /// CalculateSelfDfineCroppRect never sets them. They keep their last values (zero at first)
        /// across recalculations.
        /// </summary>
        public double ManualFreeLeftTopPointX
        {
            get
            {
                return manualFreeLeftTopPointX;
            }
            set
            {
                manualFreeLeftTopPointX = value;
                RaisePropertyChanged("ManualFreeLeftTopPointX");
            }
        }

        /// <summary>
        /// 手动裁剪自由形状时的左上角Point Y
        /// </summary>
        private double manualFreeLeftTopPointY;
        public double ManualFreeLeftTopPointY
        {
            get
            {
                return manualFreeLeftTopPointY;
            }
            set
            {
                manualFreeLeftTopPointY = value;
                RaisePropertyChanged("ManualFreeLeftTopPointY");
            }
        }

        /// <summary>
        /// 手动裁剪自由形状时的左下角Point X
        /// </summary>
        private double manualFreeLeftBottomPointX;
        public double ManualFreeLeftBottomPointX
        {
            get
            {
                return manualFreeLeftBottomPointX;
            }
            set
            {
                manualFreeLeftBottomPointX = value;
                RaisePropertyChanged("ManualFreeLeftBottomPointX");
            }
        }

        /// <summary>
        /// 手动裁剪自由形状时的左下角Point Y
        /// </summary>
        private double manualFreeLeftBottomPointY;
        public double ManualFreeLeftBottomPointY
        {
            get
            {
                return manualFreeLeftBottomPointY;
            }
            set
            {
                manualFreeLeftBottomPointY = value;
                RaisePropertyChanged("ManualFreeLeftBottomPointY");
            }
        }

        /// <summary>
        /// 手动裁剪自由形状时的右下角Point X
        /// </summary>
        private double manualFreeRightBottomPointX;
        /// <summary>
        /// These corners are declared going round the shape in the order left-top, left-bottom,
        /// right-bottom, right-top, the same order as the Cropping corners above.
        /// </summary>
        public double ManualFreeRightBottomPointX
        {
            get
            {
                return manualFreeRightBottomPointX;
            }
            set
            {
                manualFreeRightBottomPointX = value;
                RaisePropertyChanged("ManualFreeRightBottomPointX");
            }
        }

        /// <summary>
        /// 手动裁剪自由形状时的右下角Point Y
        /// </summary>
        private double manualFreeRightBottomPointY;
        public double ManualFreeRightBottomPointY
        {
            get
            {
                return manualFreeRightBottomPointY;
            }
            set
            {
                manualFreeRightBottomPointY = value;
                RaisePropertyChanged("ManualFreeRightBottomPointY");
            }
        }

        /// <summary>
        /// 手动裁剪自由形状时的右上角Point X
        /// </summary>
        private double manualFreeRightTopPointX;
        public double ManualFreeRightTopPointX
        {
            get
            {
                return manualFreeRightTopPointX;
            }
            set
            {
                manualFreeRightTopPointX = value;
                RaisePropertyChanged("ManualFreeRightTopPointX");
            }
        }

        /// <summary>
        /// 手动裁剪自由形状时的右上角Point Y
        /// </summary>
        private double manualFreeRightTopPointY;
        public double ManualFreeRightTopPointY
        {
            get
            {
                return manualFreeRightTopPointY;
            }
            set
            {
                manualFreeRightTopPointY = value;
                RaisePropertyChanged("ManualFreeRightTopPointY");
            }
        }

        /// <summary>
        /// 计算手动裁剪图片区域的大小
        /// </summary>
        public void CalculationManualCroppingRectSize()
        {
        }
    }
}
