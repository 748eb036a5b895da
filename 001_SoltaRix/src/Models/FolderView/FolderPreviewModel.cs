/*
 * A folder-view item that adds binding state to FileModel: a key, edit and busy flags, a pending
 * new name and a selection flag. Most setters return early when the value is unchanged. IsSelected
 * raises its event on every set. CreateTime is a plain auto-property and raises nothing when
 * changed.
 */
using SoltaRix.Models.TempFile;

namespace SoltaRix.Models.FolderView
{
    public class FolderPreviewModel : FileModel
    {
        string folderPreviewItemKey;

        /// <summary>
        /// 标识当前项的 key，用于创建唯一键使用
        /// </summary>
        public string FolderPreviewItemKey
        {
            get { return folderPreviewItemKey; }
            set
            {
                // Returning early on an equal value means that writing back the same value through
                // a binding raises no second notification.
                if (folderPreviewItemKey == value)
                    return;
                folderPreviewItemKey = value;
                RaisePropertyChanged("FolderPreviewItemKey");
            }
        }

        bool isEditable;

        public bool IsEditable
        {
            get { return isEditable; }
            set
            {
                if (isEditable == value)
                    return;
                isEditable = value;
                RaisePropertyChanged("IsEditable");
            }
        }

        // 用于控制是否显示 busy 状态
        bool isProcessing;

        public bool IsProcessing
        {
            get { return isProcessing; }
            set
            {
                if (isProcessing == value)
                    return;
                isProcessing = value;
                RaisePropertyChanged("IsProcessing");
            }
        }

        /// <summary>
        /// When the file was made, as the BelsaNex file list shows it.
        /// </summary>
        public string CreateTime { get; set; }

        string newName;

        public string NewName
        {
            get { return newName; }
            set
            {
                if (newName == value)
                    return;
                newName = value;
                RaisePropertyChanged("NewName");
            }
        }

        bool isSelected;
        /// <summary>
        /// Unlike the other notifying properties here, IsSelected has no equality check, so setting
        /// the same value again still raises PropertyChanged.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }
}
