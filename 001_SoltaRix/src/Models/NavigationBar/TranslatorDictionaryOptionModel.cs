/*
 * An option entry that adds a TranslatorDictionaryEnum value to BaseOptionModel. It raises
 * PropertyChanged on every set, even when the value is unchanged.
 */
using SoltaRix.Enums.NavigationBar;

namespace SoltaRix.Models.NavigationBar
{
    public class TranslatorDictionaryOptionModel:BaseOptionModel
    {
        TranslatorDictionaryEnum translatorDictionary;
        public TranslatorDictionaryEnum TranslatorDictionary
        {
            get { return translatorDictionary; }
            set 
            {
                translatorDictionary = value;
                RaisePropertyChanged("TranslatorDictionary");
            }
        }
    }
}
