/*
 * Describes one resolution of a video format and builds its display text once, in the constructor.
 * A size found in ResolutionHelper.ResolutionTranslate gets that label in parentheses. Otherwise a
 * rounded megapixel count is shown for sizes over half a megapixel. Equality compares width,
 * height, the Format reference and the Description text.
 */
using SoltaRix.Helpers;
using System;
using System.Windows;

namespace SoltaRix.Models.VideoManager
{
    public class ResolutionModel : BaseCoreModel
    {
        public ResolutionModel(int key, int width, int height, VideoFormatModel format) : base(key)
        {
            this.Width = width;
            this.Height = height;
            string label = string.Empty;
            Size size = new Size(this.Width, this.Height);
            // The dictionary is keyed by System.Windows.Size, so a label is found only on an exact
            // width and height match.
            if (ResolutionHelper.ResolutionTranslate.ContainsKey(size))
            {
                label = string.Format("({0})", ResolutionHelper.ResolutionTranslate[size]);
            }
            else
            {
                // Adding 0.5 before Math.Floor rounds to the nearest whole megapixel. For example,
                // 2560x1440 gives 3.6864 + 0.5 = 4.1864, floored to 4, so the label is "(4MP)";
                // 640x480 gives 0.8072, which is not above 1, so there is no label.
                double megapixels = width * height / 1000000.0 + 0.5;
                if (megapixels > 1.0)
                {
                    int roundedMegapixels = Convert.ToInt32(Math.Floor(megapixels));
                    label = string.Format("({0})", roundedMegapixels + "MP");
                }
            }
            // With no label, the text ends in a space, e.g. "640X480 ".
            this.Description = string.Format("{0}X{1} {2}", width, height, label);
            this.Format = format;
        }

        public ResolutionModel() : base(0)
        {
            this.Key = 0;
            this.Width = 0;
            this.Height = 0;
            this.Description = string.Format("{0}X{1} {2}", 0, 0, "");
            this.Format = new VideoFormatModel();
        }

        #region Format
        /// <summary>
        /// 所属分辨率格式
        /// </summary>
        public VideoFormatModel Format
        {
            get;
            set;
        }
        #endregion //Format

        #region Description
        /// <summary>
        /// 分辨率模型的描述文字
        /// </summary>
        public string Description
        {
            get;
            set;
        }
        #endregion //Description

        #region Width
        /// <summary>
        /// 分辨率宽度像素值
        /// </summary>
        public int Width
        {
            get;
            set;
        }
        #endregion //Width

        #region Height
        /// <summary>
        /// 分辨率高度像素值
        /// </summary>
        public int Height
        {
            get;
            set;
        }
        #endregion //Height

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (!(obj is ResolutionModel))
            {
                return false;
            }
            ResolutionModel resolutionModel = obj as ResolutionModel;
            // Format is compared with ==, which is reference equality because VideoFormatModel
            // does not overload it; resolutions built on equal but separate format objects are not
            // equal.
            return resolutionModel.Width == this.Width && resolutionModel.Height == this.Height && resolutionModel.Format == this.Format && resolutionModel.Description == this.Description;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
