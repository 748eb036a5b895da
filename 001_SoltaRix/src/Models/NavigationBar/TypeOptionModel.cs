/*
 * An option entry that adds a NavigationEnum mode to BaseOptionModel. It raises PropertyChanged on
 * every set.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models.NavigationBar
{
    public class TypeOptionModel:BaseOptionModel
    {
        NavigationEnum typeMode;
        public NavigationEnum TypeMode
        {
            get { return typeMode; }
            set
            {
                this.typeMode = value;
                RaisePropertyChanged("TypeMode");
            }
        }
    }
}
