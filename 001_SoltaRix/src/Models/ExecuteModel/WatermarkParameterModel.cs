/*
 * Carries the settings for a text watermark: whether it is on, its text, font family and size, an
 * optional color, a position code and an opacity. Each property raises PropertyChanged under its
 * own name. All of them except IsEnable return early when the new value equals the current one, so
 * repeated assignments stay silent. Copy moves every setting from another instance through these
 * setters, so only values that differ announce a change.
 */
using LanleVel.MVVM.Framework;
using System.Windows.Media;

namespace SoltaRix.Models.ExecuteModel
{
    public class WatermarkParameterModel : ObservableObject
    {
        private bool isEnable;
        public bool IsEnable
        {
            get { return this.isEnable; }
            // IsEnable has no equality guard, so setting the same value still raises IsEnable.
            set
            {
                this.isEnable = value;
                this.RaisePropertyChanged("IsEnable");
            }
        }

        private string content;
        /// <summary>
        /// 水印文字
        /// </summary>
        public string Content
        {
            get { return this.content; }
            set
            {
                if (this.content == value) return;
                this.content = value;
                this.RaisePropertyChanged("Content");
            }
        }
        private string fontFamily;
        /// <summary>
        /// 字体
        /// </summary>
        public string FontFamily
        {
            get { return this.fontFamily; }
            set
            {
                if (this.fontFamily == value) return;
                this.fontFamily = value;
                this.RaisePropertyChanged("FontFamily");
            }
        }
        private int fontSize;
        /// <summary>
        /// 字号
        /// </summary>
        public int FontSize
        {
            get { return this.fontSize; }
            set
            {
                if (this.fontSize == value) return;
                this.fontSize = value;
                this.RaisePropertyChanged("FontSize");
            }
        }
        /// <summary>
        /// Nullable, so null is a valid state. The lifted == in the setter treats two nulls as
        /// equal, so assigning null while already null raises nothing.
        /// </summary>
        private Color? color;
        /// <summary>
        /// 颜色
        /// </summary>
        public Color? Color
        {
            get { return this.color; }
            set
            {
                if (this.color == value) return;
                this.color = value;
                // The raised name is "Color", so a binding to Color refreshes from this change.
                this.RaisePropertyChanged("Color");
            }
        }
        private int positionCode;
        /// <summary>
        /// 水印位置
        /// </summary>
        public int PositionCode
        {
            get { return this.positionCode; }
            set
            {
                if (this.positionCode == value) return;
                this.positionCode = value;
                this.RaisePropertyChanged("PositionCode");
            }
        }
        /// <summary>
        /// No clamping is done here; any int is kept as given.
        /// </summary>
        private int opacity;
        /// <summary>
        /// 不透明度
        /// </summary>
        public int Opacity
        {
            get { return this.opacity; }
            set
            {
                if (this.opacity == value) return;
                this.opacity = value;
                this.RaisePropertyChanged("Opacity");
            }
        }

        /// <summary>
        /// Reads each property from value, so value must not be null. Assignments run in the
        /// written order through the public setters. Bindings therefore see one notification for
        /// each setting that differs, plus IsEnable every time.
        /// </summary>
        public void Copy(WatermarkParameterModel value)
        {
            IsEnable = value.IsEnable;
            Content = value.Content;
            FontFamily = value.FontFamily;
            FontSize = value.FontSize;
            Color = value.Color;
            PositionCode = value.PositionCode;
            Opacity = value.Opacity;
        }
    }
}
