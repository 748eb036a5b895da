/*
 * An option entry that pairs a CompressionEnum value with change notification; every assignment
 * raises CompressionType without comparing against the old value.
 */
using SoltaRix.Enums.SubWindows;

namespace SoltaRix.Models.SubWindows
{
    public class CompressionOptionModel : BaseOptionModel
    {
        private CompressionEnum compressionType;
        public CompressionEnum CompressionType
        {
            get { return this.compressionType; }
            set
            {
                this.compressionType = value;
                this.RaisePropertyChanged("CompressionType");
            }
        }
    }
}
