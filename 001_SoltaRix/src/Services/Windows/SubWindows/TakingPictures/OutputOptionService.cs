using System.Collections.ObjectModel;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using SoltaRix.Services.Navigation;

namespace SoltaRix.Services.Windows.SubWindows.TakingPictures
{
    /// <summary>
    /// The output formats each navigation offers, read from the configuration
    /// (OutputFormatCollectionFor...). Book scanning offers the document formats; the book's own
    /// list is used only by OutputOptionDiffBookService.
    /// </summary>
    public class OutputOptionService : IOutputOption
    {
        public virtual ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForDocument()
        {
            return Create(App.SoftwareModel.OutputFormatCollectionForDocument);
        }

        public virtual ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForBook()
        {
            return GetOutputFormatCollectionForDocument();
        }

        public virtual ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForBarcode()
        {
            return Create(App.SoftwareModel.OutputFormatCollectionForBarcode);
        }

        public virtual ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForEmail()
        {
            return Create(App.SoftwareModel.OutputFormatCollectionForEmail);
        }

        public virtual ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForPhotoCopy()
        {
            return Create(App.SoftwareModel.OutputFormatCollectionForPhotocopy);
        }

        public virtual ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForVideo()
        {
            return Create(App.SoftwareModel.OutputFormatCollectionForVideo);
        }

        /// <summary>
        /// Builds the options from a configuration list such as "BMP:;PDF:Key_OutputFormat_PDFImage;".
        /// </summary>
        protected static ObservableCollection<OutputFormatOptionModel> Create(string config)
        {
            return ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(config);
        }
    }
}
