/*
 * Describes one watermark position option: four images named normal, hover, checked and disabled,
 * plus a selected index. Each setter only stores the reference or number and passes its property's
 * name to RaisePropertyChanged. Nothing here picks which image applies or links the index to the
 * images; that is left to the code that uses the model.
 */
using System.Windows.Media;

namespace SoltaRix.OCR.Models.SubWindow
{
    public class OCRWaterMarkLocationModel : OCRBaseOptionModel
    {
        /// <summary>
        /// 水印位置图片（常态）
        /// </summary>
        private ImageSource waterMarkNormalSource;
        public ImageSource WaterMarkNormalSource
        {
            get
            {
                return waterMarkNormalSource;
            }
            set
            {
                waterMarkNormalSource = value;
                RaisePropertyChanged("WaterMarkNormalSource");
            }
        }

        /// <summary>
        /// 水印位置图片（下压）
        /// </summary>
        private ImageSource waterMarkHoverSource;
        public ImageSource WaterMarkHoverSource
        {
            get
            {
                return waterMarkHoverSource;
            }
            set
            {
                waterMarkHoverSource = value;
                RaisePropertyChanged("WaterMarkHoverSource");
            }
        }

        /// <summary>
        /// 水印位置图片（选中）
        /// </summary>
        private ImageSource waterMarkCheckedSource;
        public ImageSource WaterMarkCheckedSource
        {
            get
            {
                return waterMarkCheckedSource;
            }
            set
            {
                waterMarkCheckedSource = value;
                RaisePropertyChanged("WaterMarkCheckedSource");
            }
        }

        /// <summary>
        /// 水印位置图片（不可用）
        /// </summary>
        private ImageSource waterMarDisabledkSource;
        /// <summary>
        /// The notification string matches the property name exactly as spelled,
        /// WaterMarDisabledkSource, so anything binding to it must use that spelling.
        /// </summary>
        public ImageSource WaterMarDisabledkSource
        {
            get
            {
                return waterMarDisabledkSource;
            }
            set
            {
                waterMarDisabledkSource = value;
                RaisePropertyChanged("WaterMarDisabledkSource");
            }
        }

        /// <summary>
        /// 水印位置图片选中时的索引
        /// </summary>
        private int selectedIndedx;
        /// <summary>
        /// Stored under the field selectedIndedx with no range check.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return selectedIndedx;
            }
            set
            {
                selectedIndedx = value;
                RaisePropertyChanged("SelectedIndex");
            }
        }
    }
}
