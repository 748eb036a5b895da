/*
 * An option entry that adds a TranslatorPreviewEnum to BaseOptionModel through the property
 * TranslatorPreviewModel. It raises PropertyChanged on every set.
 */
using SoltaRix.Enums.NavigationBar;

namespace SoltaRix.Models.NavigationBar
{
    public class TranslatorPreviewOptionModel:BaseOptionModel
    {
        TranslatorPreviewEnum translatorPreviewModel;
        public TranslatorPreviewEnum TranslatorPreviewModel
        {
            get { return translatorPreviewModel; }
            set 
            {
                translatorPreviewModel = value;
                RaisePropertyChanged("TranslatorPreviewModel");
            }
        }

    }
}
