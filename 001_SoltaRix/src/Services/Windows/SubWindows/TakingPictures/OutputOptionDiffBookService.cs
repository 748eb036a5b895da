using System.Collections.ObjectModel;
using SoltaRix.Models.Navigation;

namespace SoltaRix.Services.Windows.SubWindows.TakingPictures
{
    /// <summary>
    /// OutputOptionWithPNGAndBMP = 2: book scanning offers its own configured list
    /// (OutputFormatCollectionForBook) instead of the document formats.
    /// </summary>
    public class OutputOptionDiffBookService : OutputOptionService
    {
        public override ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForBook()
        {
            return Create(App.SoftwareModel.OutputFormatCollectionForBook);
        }
    }
}
