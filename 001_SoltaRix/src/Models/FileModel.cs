/*
 * Bindable description of one file entry: number, path, name, pixel size, byte size, and flags for
 * image, print, email and selection state. SetFileDescription turns the byte size, plus the
 * dimensions for images, into a display string. It reads the backing fields and does not run on
 * its own, so call it after Size, IsImage, Width and Height are set. Most setters raise
 * PropertyChanged on every assignment, while ModelType and ProcessThumbnailImage stay silent when
 * the value is unchanged.
 */
using LanleVel.MVVM.Framework;
using System;
using System.IO;

namespace SoltaRix.Models
{
    public class FileModel:ObservableObject
    {
        private int fileNumber = 0;
        public int FileNumber
        {
            get { return fileNumber; }
            set { fileNumber = value; RaisePropertyChanged(nameof(FileNumber)); }
        }

        /// <summary>
        /// Starts empty rather than null, as do Name and FileDescription.
        /// </summary>
        private string path = string.Empty;
        public string Path
        {
            get { return path; }
            set { path = value; RaisePropertyChanged(nameof(Path)); }
        }

        private string name = string.Empty;
        public string Name
        {
            get { return name; }
            set { name = value; RaisePropertyChanged(nameof(Name)); }
        }

        /// <summary>
        /// Height变量，单位：像素
        /// </summary>
        private double height = 0;
        /// <summary>
        /// 変数高度 単位：ピクセル
        /// </summary>
        public double Height
        {
            // Height and Width are read by SetFileDescription only when IsImage is true.
            get { return height; }
            set { height = value; RaisePropertyChanged(nameof(Height)); }
        }

        /// <summary>
        /// Width变量，单位：像素
        /// </summary>
        private double width = 0;
        /// <summary>
        /// Width変数 単位：ピクセル
        /// </summary>
        public double Width
        {
            get { return width; }
            set { width = value; RaisePropertyChanged(nameof(Width)); }
        }

        /// <summary>
        /// Size變量，单位：Byte
        /// </summary>
        private double size = 0;
        /// <summary>
        /// Size変数 単位：バイト数
        /// </summary>
        public double Size
        {
            get { return size; }
            set { size = value; RaisePropertyChanged(nameof(Size)); }
        }
        
        private string fileDescription = string.Empty;
        public string FileDescription
        {
            get { return fileDescription; }
            set { fileDescription = value; RaisePropertyChanged(nameof(FileDescription)); }
        }

        /// <summary>
        /// Binary step between units, so KB here means 1024 bytes.
        /// </summary>
        private const double BYTESIZE = 1024.0;
        /// <summary>
        /// 設定ファイルの詳細
        /// </summary>
        public void SetFileDescription()
        {
            // Bytes with scale 1 is the fallback when no range below matches, such as sizes up to
            // 1024.
            var unit = @"B";
            double scale = 1.0;
            // Ranges use strict comparisons on the raw byte count: 1536 bytes falls here and shows
            // as 1.5KB.
            if (size > BYTESIZE && size < BYTESIZE * BYTESIZE)
            {
                unit = @"KB";
                scale = BYTESIZE;
            }
            else if (size > BYTESIZE * BYTESIZE && size < BYTESIZE * BYTESIZE * BYTESIZE)
            {
                unit = @"MB";
                scale = BYTESIZE * BYTESIZE;
            }
            else if (size > BYTESIZE * BYTESIZE * BYTESIZE)
            {
                // Everything above 1024³ stays in GB because there is no larger unit, so 5 TiB
                // shows as 5120GB.
                unit = @"GB";
                scale = BYTESIZE * BYTESIZE * BYTESIZE;
            }

            if (IsImage)
            {
                // Images get their dimensions first: 1920 by 1080 at 3145728 bytes gives
                // "1920X1080 / 3MB". Width and height are doubles printed as they are.
                FileDescription = string.Format("{0}X{1} / {2}{3}", width, height, Math.Round((size / scale),1),unit);
            }
            else
            {
                // Rounding to one decimal uses Math.Round's default midpoint-to-even rule, and the
                // decimal separator follows the current culture: 2560 bytes gives 2.5KB.
                FileDescription = string.Format("{0}{1}", Math.Round((size / scale), 1), unit);
            }
        }

        /// <summary>
        /// IsImage变量，判定是否为图片
        /// </summary>
        private bool isImage = false;
        /// <summary>
        /// IsImage変数 画像かどうか判断する
        /// </summary>
        public bool IsImage
        {
            get { return isImage; }
            set { isImage = value; RaisePropertyChanged(nameof(IsImage)); }
        }

        /// <summary>
        /// IsPrint变量，判定是否打印
        /// </summary>
        private bool isPrint = false;
        /// <summary>
        /// IsPrint変数 判断是否印刷する
        /// </summary>
        public bool IsPrint
        {
            get { return isPrint; }
            set { isPrint = value; RaisePropertyChanged(nameof(IsPrint)); }
        }

        /// <summary>
        /// IsEmail变量，判定是否邮件
        /// </summary>
        private bool isEmail = false;
        /// <summary>
        /// IsEmail変数 メールかどうか判断する
        /// </summary>
        public bool IsEmail
        {
            get { return isEmail; }
            set { isEmail = value; RaisePropertyChanged(nameof(IsEmail)); }
        }

        /// <summary>
        /// IsSelected变量，判定是否选中
        /// </summary>
        private bool isSelected = false;
        /// <summary>
        /// IsSelected変数 選択したかどうかの判断
        /// </summary>
        public bool IsSelected
        {
            // Nothing here ties IsSelected to SelectCount; each is set independently.
            get { return isSelected; }
            set { isSelected = value; RaisePropertyChanged(nameof(IsSelected)); }
        }

        /// <summary>
        /// SelectCount变量，选中次数
        /// </summary>
        private int selectCount = 0;
        /// <summary>
        /// SelectCount変数 選択状態のカウント
        /// </summary>
        public int SelectCount
        {
            get { return selectCount; }
            set { selectCount = value; RaisePropertyChanged(nameof(SelectCount)); }
        }

        /// <summary>
        /// ModelType变量，模式类型
        /// </summary>
        private int modelType = 0;
        /// <summary>
        /// ModelType変数 モードタイプ
        /// </summary>
        public int ModelType
        {
            get { return modelType; }
            set 
            {
                // Skips the notification when the value repeats, unlike the plain setters above.
                if (modelType == value)
                {
                    return;
                }
                modelType = value;
                RaisePropertyChanged(nameof(ModelType)); 
            }
        }

        /// <summary>
        /// ProcessThumbnailImage变量，生成新的图片
        /// </summary>
        private string processThumbnailImage;
        /// <summary>
        /// ProcessThumbnailImage変数 新しい画像を生成する
        /// </summary>
        public string ProcessThumbnailImage
        {
            get { return processThumbnailImage; }
            set 
            {
                // Plain string equality; assigning the same string again raises nothing.
                if (processThumbnailImage == value)
                {
                    return;
                }
                processThumbnailImage = value; 
                RaisePropertyChanged(nameof(ProcessThumbnailImage)); 
            }
        }
    }
}
