/*
 * Records one entry in an operation list: an integer operation type, the cropping and
 * image-setting options that applied, whether the entry is the current one, and two paths, one for
 * the image and one for a temporary source file. Cropping and ImageSetting hold references to
 * option models. An entry sees later changes made to those same objects unless it is given its own
 * instances. IsCurrent is a plain flag and setting it does not clear it on other entries, so
 * keeping a single current entry is left to the code that owns the list.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.Models.Operation
{
    public class OperationHistory : ObservableObject
    {
        /// <summary>
        /// 操作的类型
        /// </summary>
        private int operationType;
        /// <summary>
        /// A bare int with no enum here; its meanings come from whoever records the entry.
        /// </summary>
        public int OperationType
        {
            get
            {
                return operationType;
            }
            set
            {
                operationType = value;
                RaisePropertyChanged("OperationType");
            }
        }

        /// <summary>
        /// 裁剪界面选项
        /// </summary>
        private OCRCroppingOptionModel cropping;
        public OCRCroppingOptionModel Cropping
        {
            get
            {
                return cropping;
            }
            set
            {
                cropping = value;
                RaisePropertyChanged("Cropping");
            }
        }

        /// <summary>
        /// 图片设置界面选项
        /// </summary>
        private OCRImageSettingOptionModel imageSetting;
        public OCRImageSettingOptionModel ImageSetting
        {
            get
            {
                return imageSetting;
            }
            set
            {
                imageSetting = value;
                RaisePropertyChanged("ImageSetting");
            }
        }

        /// <summary>
        /// 是否是当前式样
        /// </summary>
        private bool isCurrent;
        public bool IsCurrent
        {
            get
            {
                return isCurrent;
            }
            set
            {
                isCurrent = value;
                RaisePropertyChanged("IsCurrent");
            }
        }

        /// <summary>
        /// 图片路径
        /// </summary>
        private string imagePath;
        public string ImagePath
        {
            get
            {
                return imagePath;
            }
            set
            {
                imagePath = value;
                RaisePropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// 临时文件路径
        /// </summary>
        private string srcPath;
        public string SrcPath
        {
            get
            {
                return srcPath;
            }
            set
            {
                srcPath = value;
                RaisePropertyChanged("SrcPath");
            }
        }
    }


}
