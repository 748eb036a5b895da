using System.Collections.Generic;
using SoltaRix.Enums;
using SoltaRix.Models.TempFile;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Keeps the pages of the temp-file list on disk so that they can be read back after a restart.
    /// </summary>
    public interface IRecoverTempFile
    {
        bool IsHaveTempFiles(NavigationEnum navigation);

        List<MultiPageModel> ReadMultiPageListFormDir(string dir);

        List<MergePageModel> ReadMergePageListFormDir(string dir);

        List<BookPageModel> ReadBookBasePageFormFiles(string dir);

        List<BookSinglePageModel> ReadCoverPageFormFiles(string dir);

        bool WriteBasePageToFiles(BasePageModel basePage);

        bool WriteBookBasePageToFiles(BookPageModel bookPage);
    }
}
