/*
 * Each override takes the list the base class builds from configuration and passes it through
 * WithPngAndBmp. Book scanning is not overridden, yet the base's book method calls the virtual
 * document method, so books also get the document list with PNG and BMP added.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SoltaRix.Enums;
using SoltaRix.Models.Navigation;

namespace SoltaRix.Services.Windows.SubWindows.TakingPictures
{
    /// <summary>
    /// OutputOptionWithPNGAndBMP = 1: every navigation that writes pictures offers PNG and BMP too,
    /// added at the end when its configured list lacks them. Video is left as configured.
    /// </summary>
    public class OutputOptionWithPNGService : OutputOptionService
    {
        public override ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForDocument()
        {
            return WithPngAndBmp(base.GetOutputFormatCollectionForDocument());
        }

        public override ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForBarcode()
        {
            return WithPngAndBmp(base.GetOutputFormatCollectionForBarcode());
        }

        public override ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForEmail()
        {
            return WithPngAndBmp(base.GetOutputFormatCollectionForEmail());
        }

        public override ObservableCollection<OutputFormatOptionModel> GetOutputFormatCollectionForPhotoCopy()
        {
            return WithPngAndBmp(base.GetOutputFormatCollectionForPhotoCopy());
        }

        /// <summary>
        /// Adds to the given collection in place and returns that same collection. PNG is checked
        /// before BMP, so a configured "JPG;PDF" becomes JPG, PDF, PNG, BMP, while "JPG;BMP"
        /// becomes JPG, BMP, PNG.
        /// </summary>
        public static ObservableCollection<OutputFormatOptionModel> WithPngAndBmp(ObservableCollection<OutputFormatOptionModel> options)
        {
            foreach (var format in new[] { OutputFormatEnum.PNG, OutputFormatEnum.BMP })
            {
                // A format already in the list is not added again, wherever it sits.
                if (!options.Any(o => o.OutputFormatMode == format))
                {
                    options.Add(new OutputFormatOptionModel { OutputFormatMode = format, DisplayName = format.ToString() });
                }
            }
            return options;
        }
    }
}
