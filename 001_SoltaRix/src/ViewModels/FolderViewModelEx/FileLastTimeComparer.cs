/*
 * Orders FileInfo objects by LastWriteTime, earliest first, for IComparer-based sorting.
 */
namespace SoltaRix.ViewModels.FolderViewModelEx
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class FileLastTimeComparer : IComparer<FileInfo>
    {
        public int Compare(FileInfo x, FileInfo y)
        {
            return x.LastWriteTime.CompareTo(y.LastWriteTime);
        }
    }
}
