/*
 * Builds blank multi-page entries with an empty path, ModelType 1 and IsEnabled false. The three
 * variants differ in whether the export check is visible and whether IsProcessing is set.
 * SubCameraCapture takes the export variant and changes its ModelType to 2.
 */
namespace SoltaRix.Services.Navigation
{
    using SoltaRix.Models.TempFile;
    using System.Windows;

    public class MultiPageFactory
    {
        public static MultiPageModel CreateMultiPage()
        {
            return new MultiPageModel { 
                FileInfo = new FileModel { Path = string.Empty, ModelType = 1 },
                ExportCheckedVisibility = Visibility.Collapsed,
                IsEnabled = false
            };
        }

        public static MultiPageModel CreateMultiPageWithExport()
        {
            return new MultiPageModel { 
                FileInfo = new FileModel { Path = string.Empty, ModelType = 1 },
                ExportCheckedVisibility = Visibility.Visible,
                IsEnabled = false
            };
        }

        public static MultiPageModel CreateMultiPageWithExportAndProcessing()
        {
            return new MultiPageModel { 
                FileInfo = new FileModel { Path = string.Empty, ModelType = 1 },
                ExportCheckedVisibility = Visibility.Visible,
                IsEnabled = false,
                IsProcessing = true
            };
        }
    }
}
