/*
 * Builds blank merge-page entries with an empty path and ModelType 1; the two variants differ only
 * in whether IsProcessing starts as true.
 */
namespace SoltaRix.Services.Navigation
{
    using SoltaRix.Models.TempFile;

    public class MergePageFactory
    {
        public static MergePageModel CreateMergePage()
        {
            return new MergePageModel { 
                FileInfo = new FileModel { Path = string.Empty, ModelType = 1 },
                IsProcessing = false
            };
        }

        public static MergePageModel CreateMergePageWithProcess()
        {
            return new MergePageModel { 
                FileInfo = new FileModel { Path = string.Empty, ModelType = 1 },
                IsProcessing = true
            };
        }
    }
}
