/*
 * A BasePageModel that also tracks a MergePageType and an AlertText derived from it. Setting
 * MergePageType rewrites alertText from ShopConsts and then notifies both AlertText and
 * MergePageType. AlertText can also be set on its own through its setter.
 */
using SoltaRix.Consts;
using SoltaRix.Enums;

namespace SoltaRix.Models.TempFile
{
    public class MergePageModel : BasePageModel
    {
        private MergePageTypeEnum mergePageType;
        public MergePageTypeEnum MergePageType
        {
            get { return this.mergePageType; }
            set
            {
                if (this.mergePageType == value) return;
                this.mergePageType = value;
                // The field is set directly here, so the "AlertText" change is raised explicitly
                // after it.
                SetAlertText(this.mergePageType);
                this.RaisePropertyChanged("AlertText");
                this.RaisePropertyChanged("MergePageType");
            }
        }

        /// <summary>
        /// Only MergePageType_A and MergePageType_B map to a text; any other enum value leaves
        /// alertText as it was.
        /// </summary>
        private void SetAlertText(MergePageTypeEnum mergePageType)
        {
            switch (mergePageType)
            {
                case MergePageTypeEnum.MergePageType_A:
                    this.alertText = ShopConsts.MergePageTypeA;
                    break;
                case MergePageTypeEnum.MergePageType_B:
                    this.alertText = ShopConsts.MergePageTypeB;
                    break;
            }
        }

        /// <summary>
        /// Starts with the type A text before any MergePageType is assigned.
        /// </summary>
        private string alertText = ShopConsts.MergePageTypeA;
        public string AlertText
        {
            get { return this.alertText; }
            set
            {
                if (this.alertText == value) return;
                this.alertText = value;
                this.RaisePropertyChanged("AlertText");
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

    }
}
