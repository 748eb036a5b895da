/*
 * Observable font size entry holding the number and its text form, both set by the constructor.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.Visualizer
{
    public class FontSizeModel:ObservableObject
    {
        public const int MinFontSize = 6;
        public const int MaxFontSize = 72;

        private string source;
        /// <summary>
        /// 字符串
        /// </summary>
        public string Source
        {
            get { return source; }
            set { source = value; RaisePropertyChanged("Source"); }
        }

        private double sizeValue;
        /// <summary>
        /// 数值
        /// </summary>
        public double SizeValue
        {
            get { return sizeValue; }
            set { sizeValue = value; RaisePropertyChanged("SizeValue"); }
        }

        /// <summary>
        /// Source comes from double.ToString with the current culture, so 10.5 may read "10,5"; the
        /// size is not clamped to MinFontSize through MaxFontSize, so 100 is kept.
        /// </summary>
        public FontSizeModel(double size)
        {
            this.Source = size.ToString();
            this.SizeValue = size;
        }
    }
}
