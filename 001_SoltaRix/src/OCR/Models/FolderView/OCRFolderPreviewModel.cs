/*
 * Extends FileModel with the state of one item in a folder preview: a key string for its control,
 * whether it is editable, a new name being entered, and whether a thumbnail is being made. Each
 * setter stores the value and passes its property's name to RaisePropertyChanged.
 */
using SoltaRix.Models.TempFile;
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.Models.FolderView
{
    /// <summary>
    /// 文件夹预览的图像的实体列
    /// </summary>
    public class OCRFolderPreviewModel : FileModel
    {
        /// <summary>
        /// 界面控件唯一标识
        /// </summary>
        private string folderPreviewItemKey;
        public string FolderPreviewItemKey
        {
            get
            {
                return folderPreviewItemKey;
            }
            set
            {
                folderPreviewItemKey = value;
                RaisePropertyChanged("FolderPreviewItemKey");
            }
        }

        /// <summary>
        /// 控件是否可编辑状态
        /// </summary>
        private bool isEditable;
        public bool IsEditable
        {
            get
            {
                return isEditable;
            }
            set
            {
                isEditable = value;
                RaisePropertyChanged("IsEditable");
            }
        }

        /// <summary>
        /// 新建名字
        /// </summary>
        private string newName;
        public string NewName
        {
            get { return newName; }
            set
            {
                newName = value;
                RaisePropertyChanged("NewName");
            }
        }

        /// <summary>
        /// 是否处于生成缩略图中
        /// </summary>
        private bool isProcessing;
        /// <summary>
        /// Starts false and nothing here resets it, so whoever starts thumbnail generation has to
        /// set it and later clear it again.
        /// </summary>
        public bool IsProcessing
        {
            get { return isProcessing ; }
            set
            {
                isProcessing = value;
                RaisePropertyChanged("IsProcessing");
            }
        }
    }
}
