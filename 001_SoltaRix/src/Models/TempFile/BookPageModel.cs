/*
 * Groups two single pages, LeftPage and RightPage, under one page number, with flags for export
 * and for BeamChecked. Each setter returns early on an unchanged value and otherwise raises its
 * own name. Pages are compared by reference, so changes made inside a BookSinglePageModel are not
 * reported at this level.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.TempFile
{
    public class BookPageModel : ObservableObject
    {
        /// <summary>
        /// Starts false, unlike MultiPageModel, where IsExportChecked starts true.
        /// </summary>
        private bool isExportChecked;
        /// <summary>
        /// 是否勾选导出
        /// </summary>
        public bool IsExportChecked
        {
            get { return this.isExportChecked; }
            set
            {
                if (this.isExportChecked == value) return;
                this.isExportChecked = value;
                this.RaisePropertyChanged("IsExportChecked");
            }
        }

        private bool beamChecked;
        /// <summary>
        /// 是否勾选瀑布流排版
        /// </summary>
        public bool BeamChecked
        {
            get { return this.beamChecked; }
            set
            {
                if (this.beamChecked == value) return;
                this.beamChecked = value;
                this.RaisePropertyChanged("BeamChecked");
            }
        }

        /// <summary>
        /// Either side may be null; nothing here requires both pages to be set.
        /// </summary>
        private BookSinglePageModel leftPage;
        /// <summary>
        /// 单页左页面
        /// </summary>
        public BookSinglePageModel LeftPage
        {
            get { return this.leftPage; }
            set
            {
                if (this.leftPage == value) return;
                this.leftPage = value;
                this.RaisePropertyChanged("LeftPage");
            }
        }

        private BookSinglePageModel rightPage;
        /// <summary>
        /// 单页右页面
        /// </summary>
        public BookSinglePageModel RightPage
        {
            get { return this.rightPage; }
            set
            {
                if (this.rightPage == value) return;
                this.rightPage = value;
                this.RaisePropertyChanged("RightPage");
            }
        }

        /// <summary>
        /// A plain int defaulting to 0, separate from the nullable PageIndex that each
        /// BookSinglePageModel inherits from BasePageModel.
        /// </summary>
        private int pageIndex;
        /// <summary>
        /// 页码
        /// </summary>
        public int PageIndex
        {
            get { return this.pageIndex; }
            set
            {
                if (this.pageIndex == value) return;
                this.pageIndex = value;
                this.RaisePropertyChanged("PageIndex");
            }
        }
    }
}
