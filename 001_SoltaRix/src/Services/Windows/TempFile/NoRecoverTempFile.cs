/*
 * Implements IRecoverTempFile without touching page files, so session recovery is effectively
 * turned off. Queries report that no temp files exist. Readers return empty lists or new blank
 * models rather than null, so callers can use the result without a null check. Writers and
 * deleters do nothing and report success. The one real action is in DeleteTempDir, which removes
 * the temp root directly.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.NavigationBar;

namespace SoltaRix.Services.Windows.TempFile
{
    public class NoRecoverTempFile : IRecoverTempFile
    {
        public bool IsHaveTempFiles(NavigationEnum navigation)
        {
            return false;
        }

        public List<MultiPageModel> ReadMultiPageListFormDir(string dir)
        {
            return new List<MultiPageModel>();
        }

        public List<MergePageModel> ReadMergePageListFormDir(string dir)
        {
            return new List<MergePageModel>();
        }

        public List<BookPageModel> ReadBookBasePageFormFiles(string dir)
        {
            return new List<BookPageModel>();
        }

        public MultiPageModel ReadMultiPageFormFiles(string jsonFilePath)
        {
            // Returns a new default model, not null. A caller that treats null as "missing file"
            // will get an empty page instead.
            return new MultiPageModel();
        }

        public MergePageModel ReadMergePageFormFiles(string jsonFilePath)
        {
            return new MergePageModel();
        }

        public BookPageModel ReadBookPageFormFiles(string jsonFilePath)
        {
            return new BookPageModel();
        }

        public bool WriteBasePageToFiles(BasePageModel basePage)
        {
            // Nothing is written, yet true is returned, so callers go on as if saving worked.
            return true;
        }

        public bool WriteBookBasePageToFiles(BookPageModel bookPage)
        {
            return true;
        }

        public bool DeleteMultiTempFile(MultiPageModel multiPage, bool isNeedUpdateIndex)
        {
            return true;
        }

        public void DeleteTempFileByDir(string dir)
        {
        }

        public bool DeleteMegerTempFile(MergePageModel mergePage, string oldPath)
        {
            return true;
        }

        public void DeleteBookPageTempFile(int pageIndex)
        {
        }

        public void MoveBookPage(BookPageModel upPage, BookPageModel downPage)
        {
        }

        public void MoveBasePage(BasePageModel upMultiPage, BasePageModel downMultiPage)
        {
        }

        public void DeleteTempDir(ObservableCollection<BaseNavigationViewModel> navigationVmObc)
        {
            // Unlike RecoverTempFile, there is no check for leftover files and no confirmation
            // dialog; the temp root is deleted at once.
            PathHelper.DeleteTemplePath();
        }

        public List<BookSinglePageModel> ReadCoverPageFormFiles(string dir)
        {
            return new List<BookSinglePageModel>();
        }
    }
}
