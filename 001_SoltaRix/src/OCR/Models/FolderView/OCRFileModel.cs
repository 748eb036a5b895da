/*
 * Holds one listed file's number, path, name, pixel size and byte count, and each setter passes
 * its property's name to RaisePropertyChanged. SetFileDescription turns the stored byte count into
 * a rounded figure with a B, KB, MB or GB unit and writes it into FileDescription. For images it
 * puts the width and height first. It reads Size, Width, Height and IsImage once, so they must be
 * assigned before it is called. FileDescription does not refresh by itself when those values
 * change later; the method has to be called again.
 */
using System;
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.Models.FolderView
{
    /// <summary>
    /// 分别表示文件  图片的模型类。
    /// </summary>
    public class OCRFileModel : ObservableObject
    {
        private int fileNumber;
        /// <summary>
        /// 文件顺序
        /// </summary>
        public int FileNumber
        {
            get { return fileNumber; }
            set { fileNumber = value; RaisePropertyChanged("FileNumber"); }
        }

        /// <summary>
        /// 文件路径
        /// </summary>
        private string path = string.Empty;
        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
                RaisePropertyChanged("Path");
            }
        }

        /// <summary>
        /// 此图片的名字
        /// </summary>
        private string name = string.Empty;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// 字节换算单位
        /// </summary>
        private const double BYTESIZE = 1024.0;

        /// <summary>
        /// 图片的高度
        /// </summary>
        private double height = 0.0;
        public double Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
                RaisePropertyChanged("Height");
            }
        }

        /// <summary>
        /// 图片的宽度值
        /// </summary>
        private double width = 0.0;
        public double Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
                RaisePropertyChanged("Width");
            }
        }

        /// <summary>
        /// 图片的大小。字节数
        /// </summary>
        private double size = 0.0;
        /// <summary>
        /// Size is kept as a plain byte count in a double. SetFileDescription divides it by a power
        /// of 1024 only when it builds the text, so the stored value stays in bytes.
        /// </summary>
        public double Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
                RaisePropertyChanged("Size");
            }
        }

        /// <summary>
        /// 图片的描述信息。宽X高 大小
        /// </summary>
        private string fileDescription = string.Empty;
        public string FileDescription
        {
            get
            {
                return fileDescription;
            }
            set
            {
                fileDescription = value;
                RaisePropertyChanged("FileDescription");
            }
        }

        /// <summary>
        /// 是否是图像
        /// </summary>
        private bool isImage;
        public bool IsImage
        {
            get
            {
                return isImage;
            }
            set
            {
                isImage = value;
                RaisePropertyChanged("IsImage");
            }
        }

        /// <summary>
        /// 设置图片或文件的描述信息
        /// </summary>
        public void SetFileDescription()
        {
            string unit = "B";
            double unitStep = 1;
            // Units step by 1024. A size of 1536 bytes is at least 1024 and below 1048576, so it
            // shows in KB as 1536 / 1024 = 1.5. Sizes under 1024, including zero, keep the unit B
            // and a step of 1.
            if (size >= BYTESIZE && size < (BYTESIZE * BYTESIZE))
            {
                unit = "KB";
                unitStep = BYTESIZE;
            }
            else if (size >= (BYTESIZE * BYTESIZE) && size < (BYTESIZE * BYTESIZE * BYTESIZE))
            {
                unit = "MB";
                unitStep = BYTESIZE * BYTESIZE;
            }
            else if (size >= (BYTESIZE * BYTESIZE * BYTESIZE))
            {
                unit = "GB";
                unitStep = BYTESIZE * BYTESIZE * BYTESIZE;
            }

            if (IsImage)
            {
                // Math.Round rounds a midpoint to the even number. An 800 by 600 image of
                // 2,621,440 bytes is 2.5 MB, which gives "800X600 / 2MB", not 3MB.
                FileDescription = string.Format("{0}X{1} / {2}{3}", width, height, Math.Round(size / unitStep), unit);
            }
            else {
                // The same unit and rounding apply without the dimensions; the 1536-byte case
                // above gives "2KB".
                FileDescription = string.Format("{0}{1}", Math.Round(size / unitStep), unit);
            }
        }

    }
}
