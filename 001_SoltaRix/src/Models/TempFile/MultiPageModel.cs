/*
 * A BasePageModel that adds BeamChecked and IsExportChecked; both raise only on real changes.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.TempFile
{
    public class MultiPageModel : BasePageModel
    {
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
        /// Starts true, so a new page counts as ticked for export until it is cleared.
        /// </summary>
        private bool isExportChecked = true;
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
    }
}
