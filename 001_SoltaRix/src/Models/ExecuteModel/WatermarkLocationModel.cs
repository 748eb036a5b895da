/*
 * Holds the images that a watermark-position control shows in its normal, hover, checked and
 * disabled states, plus the index of the selected radio option. Every setter stores the value and
 * raises PropertyChanged under the property's own name. None of them compares against the old
 * value, so assigning the same value still notifies bindings.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.ExecuteModel
{
    public class WatermarkLocationModel : ObservableObject
    {
        private System.Windows.Media.ImageSource waterMarkNormalSource;

        private System.Windows.Media.ImageSource waterMarkHoverSource;

        private System.Windows.Media.ImageSource waterMarkCheckedSource;

        private System.Windows.Media.ImageSource waterMarDisabledkSource;

        /// <summary>
        /// 正常状态的水印
        /// </summary>
        public System.Windows.Media.ImageSource WaterMarkNormalSource
        {
            get { return waterMarkNormalSource; }
            set
            {
                waterMarkNormalSource = value;
                // The string passed here must match the property name exactly, or bindings to
                // WaterMarkNormalSource will not refresh.
                this.RaisePropertyChanged("WaterMarkNormalSource");
            }
        }

        /// <summary>
        ///Hover 状态
        /// </summary>
        public System.Windows.Media.ImageSource WaterMarkHoverSource
        {
            get { return waterMarkHoverSource; }
            set
            {
                waterMarkHoverSource = value;
                this.RaisePropertyChanged("WaterMarkHoverSource");
            }
        }

        /// <summary>
        /// 选中状态
        /// </summary>
        public System.Windows.Media.ImageSource WaterMarkCheckedSource
        {
            get { return waterMarkCheckedSource; }
            set
            {
                waterMarkCheckedSource = value;
                this.RaisePropertyChanged("WaterMarkCheckedSource");
            }
        }

        /// <summary>
        /// Disabled状态
        /// </summary>
        public System.Windows.Media.ImageSource WaterMarDisabledkSource
        {
            get { return waterMarDisabledkSource; }
            set
            {
                waterMarDisabledkSource = value;
                // The raised name keeps the property's own spelling, WaterMarDisabledkSource, so a
                // binding path must use that same spelling to be refreshed.
                this.RaisePropertyChanged("WaterMarDisabledkSource");
            }
        }

        /// <summary>
        /// 选中的Radio的标识
        /// </summary>
        private int selectedIndedx;

        /// <summary>
        /// 选中的Radio的标识
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndedx; }
            set
            {
                // No range check is made: any int is stored, including negatives, and the change
                // is raised even when the value is the same.
                selectedIndedx = value;
                this.RaisePropertyChanged("SelectedIndex");
            }
        }
    }
}
