/*
 * Bindable settings for menu display and compression choices. Every setter stores the value and
 * raises a notification even when the value is unchanged, so bound views refresh on each
 * assignment. The names passed to RaisePropertyChanged are string literals, so renaming a property
 * without changing its literal stops bound views from updating.
 */
#region using
using LanleVel.MVVM.Framework;
#endregion using

namespace SoltaRix.Models.SubWindows
{
    public class SettingModel : ObservableObject
    {
        #region #menu
        private bool isShowNavigationMenu;

        public bool IsShowNavigationMenu
        {
            get { return isShowNavigationMenu; }
            set
            {
                isShowNavigationMenu = value;

                RaisePropertyChanged("IsShowNavigationMenu");
            }
        }


        private bool isShowHotKeyMenu;

        public bool IsShowHotKeyMenu
        {
            get { return isShowHotKeyMenu; }
            set { isShowHotKeyMenu = value; RaisePropertyChanged("IsShowHotKeyMenu"); }
        }

        /// <summary>
        /// Not linked to the other two menu flags here; setting it does not change them.
        /// </summary>
        private bool isShowAllMenu;

        public bool IsShowAllMenu
        {
            get { return isShowAllMenu; }
            set { isShowAllMenu = value; RaisePropertyChanged("IsShowAllMenu"); }
        }
        /// <summary>
        /// Plain index with no range check here; any int is accepted.
        /// </summary>
        private int selectMenu;

        public int SelectMenu
        {
            get { return selectMenu; }
            set { selectMenu = value; RaisePropertyChanged("SelectMenu"); }
        }

        private bool isShowTips;

        public bool IsShowTips
        {
            get { return isShowTips; }
            set { isShowTips = value; RaisePropertyChanged("IsShowTips"); }
        }
        #endregion #menu
        #region #compression
        /// <summary>
        /// Four independent compression choices, one each for PDF image, PDF search, PDF text and
        /// JPG output; setting one does not change the others.
        /// </summary>
        private Enums.SubWindows.CompressionEnum selectPDFImageCompression;

        public Enums.SubWindows.CompressionEnum SelectPDFImageCompression
        {
            get { return selectPDFImageCompression; }
            set { selectPDFImageCompression = value; RaisePropertyChanged("SelectPDFImageCompression"); }
        }

        private Enums.SubWindows.CompressionEnum selectPDFSearchCompression;
        public Enums.SubWindows.CompressionEnum SelectPDFSearchCompression
        {
            get { return selectPDFSearchCompression; }
            set { selectPDFSearchCompression = value; RaisePropertyChanged("SelectPDFSearchCompression"); }
        }

        private Enums.SubWindows.CompressionEnum selectPDFTextCompression;
        public Enums.SubWindows.CompressionEnum SelectPDFTextCompression
        {
            get { return selectPDFTextCompression; }
            set { selectPDFTextCompression = value; RaisePropertyChanged("SelectPDFTextCompression"); }
        }

        private Enums.SubWindows.CompressionEnum selectJPGCompression;
        public Enums.SubWindows.CompressionEnum SelectJPGCompression
        {
            get { return selectJPGCompression; }
            set { selectJPGCompression = value; RaisePropertyChanged("SelectJPGCompression"); }
        }
        #endregion #compression
    }
}
