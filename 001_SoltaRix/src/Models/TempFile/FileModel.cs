/*
 * Describes one file in a list: its number, path, name, pixel dimensions, byte size, and flags
 * such as IsImage, IsPrint, IsEmail and IsSelected. Most setters raise PropertyChanged on every
 * assignment; ModelType and ProcessThumbnailImage skip unchanged values. FileDescription is not
 * kept in step automatically. SetFileDescription builds it from size, width, height and IsImage,
 * so it must be called again after any of those change.
 */
using LanleVel.MVVM.Framework;
using System;
using System.Drawing;

namespace SoltaRix.Models.TempFile
{
    public class FileModel : ObservableObject
    {
        private int fileNumber;
        /// <summary>
        /// 文件列表序号
        /// </summary>
        public int FileNumber
        {
            get { return this.fileNumber; }
            set
            {
                this.fileNumber = value;
                this.RaisePropertyChanged("FileNumber");
            }
        }
        /// <summary>
        /// Path and Name start as empty strings rather than null.
        /// </summary>
        private string path = string.Empty;
        /// <summary>
        /// 文件地址
        /// </summary>
        public string Path
        {
            get { return this.path; }
            set
            {
                this.path = value;
                this.RaisePropertyChanged("Path");
            }
        }

        private string name = string.Empty;
        /// <summary>
        /// 文件名称
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        private double height;
        /// <summary>
        /// 文件高度
        /// </summary>
        public double Height
        {
            get { return this.height; }
            set
            {
                this.height = value;
                this.RaisePropertyChanged("Height");
            }
        }

        private double width;
        /// <summary>
        /// 文件宽度
        /// </summary>
        public double Width
        {
            get { return this.width; }
            set
            {
                this.width = value;
                this.RaisePropertyChanged("Width");
            }
        }

        /// <summary>
        /// Treated as a byte count by SetFileDescription, which labels anything under 1024 with
        /// "B".
        /// </summary>
        private double size;
        /// <summary>
        /// 文件大小
        /// </summary>
        public double Size
        {
            get { return this.size; }
            set
            {
                this.size = value;
                this.RaisePropertyChanged("Size");
            }
        }

        /// <summary>
        /// Base of the unit steps; the literals below are its powers, with 1048576 equal to 1024²
        /// and 1073741824 equal to 1024³.
        /// </summary>
        const double BYTESIZE = 1024;

        /// <summary>
        /// Chooses the largest unit whose threshold the size reaches, divides by it, rounds to one
        /// decimal and formats the text. Sizes below 1024, including 0 and negatives, stay in B
        /// with a divisor of 1. For example, size 1536000 is at least 1048576, so MB is chosen, and
        /// 1536000 / 1048576 ≈ 1.46 rounds to 1.5. An image of 1920 by 1080 then reads "1920X1080 /
        /// 1.5MB". The decimal separator follows the current culture.
        /// </summary>
        public void SetFileDescription()
        {
            string diskUnit = "B";
            double diskVal = 1;

            if (this.size >= BYTESIZE && this.size < 1048576)
            {
                //KB
                diskUnit = "KB";
                diskVal = BYTESIZE;
            }
            else if (this.size >= 1048576 && this.size < 1073741824)
            {
                //MB
                diskUnit = "MB";
                diskVal = 1048576;
            }
            else if (this.size >= 1073741824)
            {
                //GB
                diskUnit = "GB";
                diskVal = 1073741824;
            }
            // IsImage decides whether the dimensions are prefixed; a non-image shows only the
            // size, so 512 bytes gives "512B".
            if (IsImage)
            {
                this.FileDescription = string.Format("{0}X{1} / {2}{3}", this.width, this.height, Math.Round(this.size / diskVal, 1), diskUnit);
            }
            else
            {
                this.FileDescription = string.Format("{0}{1}", Math.Round(this.size / diskVal, 1), diskUnit);
            }

        }
        /// <summary>
        /// Holds the last text SetFileDescription produced. Direct assignment is also allowed, but
        /// the next SetFileDescription call overwrites it.
        /// </summary>
        private string fileDescription = string.Empty;
        public string FileDescription
        {
            get { return this.fileDescription; }
            set
            {
                this.fileDescription = value;
                this.RaisePropertyChanged("FileDescription");
            }
        }

        private bool isImage;
        public bool IsImage
        {
            get { return this.isImage; }
            set
            {
                this.isImage = value;
                this.RaisePropertyChanged("IsImage");
            }
        }

        private bool isPrint;
        public bool IsPrint
        {
            get { return this.isPrint; }
            set
            {
                this.isPrint = value;
                this.RaisePropertyChanged("IsPrint");
            }
        }

        private bool isEmail;
        public bool IsEmail
        {
            get { return this.isEmail; }
            set
            {
                this.isEmail = value;
                this.RaisePropertyChanged("IsEmail");
            }
        }

        private bool isSelected;
        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                this.isSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }

        private int selectCount;
        public int SelectCount
        {
            get { return this.selectCount; }
            set
            {
                this.selectCount = value;
                this.RaisePropertyChanged("SelectCount");
            }
        }
        private int modelType;
        public int ModelType
        {
            get { return this.modelType; }
            set
            {
                if (this.modelType == value) return;
                this.modelType = value;
                this.RaisePropertyChanged("ModelType");
            }
        }
        private string processThumbnailImage;
        public string ProcessThumbnailImage
        {
            get { return this.processThumbnailImage; }
            set
            {
                if (this.processThumbnailImage == value) return;
                this.processThumbnailImage = value;
                this.RaisePropertyChanged("ProcessThumbnailImage");
            }
        }
    }
}
