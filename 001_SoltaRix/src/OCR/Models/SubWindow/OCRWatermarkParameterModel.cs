/*
 * Holds the settings of a text watermark on top of the base display fields: enabled flag, text,
 * font family, font size, color, a position code and opacity. Copy moves these seven values from
 * another instance onto this one through the property setters, so each value raises its own
 * notification. The base DisplayName, DisplayKey and ItemIsEnable are left as they were. Because
 * Copy updates this object in place, code that already holds a reference to it, such as
 * OCRToolBarParameterModel.Watermark, sees the new values.
 */
using System.Windows.Media;

namespace SoltaRix.OCR.Models.SubWindow
{
    /// <summary>
    /// 水印参数实体类
    /// </summary>
    public class OCRWatermarkParameterModel : OCRBaseOptionModel
    {
        /// <summary>
        /// 可用性
        /// </summary>
        private bool isEnable;
        public bool IsEnable
        {
            get
            {
                return isEnable;
            }
            set
            {
                isEnable = value;
                RaisePropertyChanged("IsEnable");
            }
        }

        /// <summary>
        /// 水印内容
        /// </summary>
        private string content = string.Empty;
        public string Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
                RaisePropertyChanged("Content");
            }
        }

        /// <summary>
        /// 字体
        /// </summary>
        private string fontFamily = string.Empty;
        public string FontFamily
        {
            get
            {
                return fontFamily;
            }
            set
            {
                fontFamily = value;
                RaisePropertyChanged("FontFamily");
            }
        }

        /// <summary>
        /// 字号
        /// </summary>
        private int fontSize=0;
        public int FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                fontSize = value;
                RaisePropertyChanged("FontSize");
            }
        }

        /// <summary>
        /// 颜色
        /// </summary>
        private Color? color = Colors.Black;
        /// <summary>
        /// Nullable and starts as black. Null is an allowed value, and Copy passes it through
        /// unchanged.
        /// </summary>
        public Color? Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
                RaisePropertyChanged("Color");
            }
        }

        /// <summary>
        /// 位置
        /// </summary>
        private int positionCode;
        /// <summary>
        /// PositionCode and Opacity are plain integers that start at 0; no range is enforced here.
        /// </summary>
        public int PositionCode
        {
            get
            {
                return positionCode;
            }
            set
            {
                positionCode = value;
                RaisePropertyChanged("PositionCode");
            }
        }

        /// <summary>
        /// 不透明度
        /// </summary>
        private int opacity;
        public int Opacity
        {
            get
            {
                return opacity;
            }
            set
            {
                opacity = value;
                RaisePropertyChanged("Opacity");
            }
        }

        /// <summary>
        /// 对象复制
        /// </summary>
        /// <param name="value"></param>
        public void Copy(OCRWatermarkParameterModel value)
        {
            // value must not be null; reading value.IsEnable would throw a NullReferenceException
            // before anything is copied.
            this.IsEnable = value.IsEnable;
            this.Content = value.Content;
            this.FontFamily = value.FontFamily;
            this.FontSize = value.FontSize;
            this.Color = value.Color;
            this.PositionCode = value.PositionCode;
            this.Opacity = value.Opacity;
        }
    }
}
