/*
 * An option entry holding an integer font size; it notifies bindings on each assignment, even when
 * the value is the same.
 */
namespace SoltaRix.Models.OptionItem
{
    public class FontSizeOptionModel : BaseOptionModel
    {
        private int fontSize;
        public int FontSize
        {
            get
            {
                return this.fontSize;
            }
            set
            {
                this.fontSize = value;
                base.RaisePropertyChanged("FontSize");
            }
        }
    }
}
