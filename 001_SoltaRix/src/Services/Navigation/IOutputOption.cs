/*
 * Supplies a separate collection of output-format options for each mode: document, book, barcode,
 * email, photocopy and video. Each returns an ObservableCollection, so lists bound to it update
 * when items are added or removed.
 */
using System.Collections.ObjectModel;
using SoltaRix.Models.Navigation;

namespace SoltaRix.Services.Navigation
{
    public interface IOutputOption
    {
        ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForDocument();
        ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForBook();
        ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForBarcode();
        ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForEmail();
        ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForPhotoCopy();
        ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForVideo();
    }
}
