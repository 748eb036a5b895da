/*
 * Translator settings built on NavigationParameterModel. They hold the source and target
 * languages, the current word-selection, preview and dictionary options, a file-name format
 * string, and audio and mask-saving flags. Each setter stores the value and raises PropertyChanged
 * under its own name, with no equality check. The option properties hold whole option models, not
 * bare enums, so the enum is read through the model.
 */
using SoltaRix.Models.Navigation;
using SoltaRix.Models.SubWindows;

namespace SoltaRix.Models.NavigationBar
{
    public class TranslatorParameterModel : NavigationParameterModel
    {
        /// <summary>
        /// Both languages start null, so code that reads SrcCurrentLanguage or DestCurrentLanguage
        /// must handle an unset language.
        /// </summary>
        FigTransLanguage srcCurrentLanguage = null;
        public FigTransLanguage SrcCurrentLanguage
        {
            get { return srcCurrentLanguage; }
            set
            {
                srcCurrentLanguage = value;
                RaisePropertyChanged("SrcCurrentLanguage");
            }
        }

        FigTransLanguage destCurrentLanguage = null;
        public FigTransLanguage DestCurrentLanguage
        {
            get { return destCurrentLanguage; }
            set
            {
                destCurrentLanguage = value;
                RaisePropertyChanged("DestCurrentLanguage");
            }
        }

        /// <summary>
        /// The word-selection, preview and dictionary options also start null until one is
        /// assigned.
        /// </summary>
        SelectWordOptionModel currentSelectWordType;
        public SelectWordOptionModel CurrentSelectWordType
        {
            get { return currentSelectWordType; }
            set
            {
                currentSelectWordType = value;
                RaisePropertyChanged("CurrentSelectWordType");
            }
        }

        TranslatorPreviewOptionModel currentPreviewOptionModel;
        public TranslatorPreviewOptionModel CurrentPreviewOptionModel
        {
            get { return currentPreviewOptionModel; }
            set
            {
                currentPreviewOptionModel = value;
                RaisePropertyChanged("CurrentPreviewOptionModel");
            }
        }

        TranslatorDictionaryOptionModel currentDictionary;
        public TranslatorDictionaryOptionModel CurrentDictionary
        {
            get { return currentDictionary; }
            set
            {
                currentDictionary = value;
                RaisePropertyChanged("CurrentDictionary");
            }
        }

        /// <summary>
        /// FileNameFormatNo is a string, not a number, and starts null.
        /// </summary>
        string fileNameFormatNo;
        public string FileNameFormatNo
        {
            get { return fileNameFormatNo; }
            set 
            { 
                fileNameFormatNo = value;
                RaisePropertyChanged("FileNameFormatNo"); 
            }
        }

        /// <summary>
        /// IsPlayAudio and IsSaveMasks start false.
        /// </summary>
        bool isPlayAudio;
        public bool IsPlayAudio
        {
            get { return isPlayAudio; }
            set
            {
                isPlayAudio = value;
                RaisePropertyChanged("IsPlayAudio");
            }
        }

        bool isSaveMasks;
        public bool IsSaveMasks
        {
            get { return isSaveMasks; }
            set 
            {
                isSaveMasks = value;
                RaisePropertyChanged("IsSaveMasks");
            }
        }
    }
}
