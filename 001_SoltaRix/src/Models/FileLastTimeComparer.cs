/*
 * Orders FileInfo objects by last write time, oldest first; a null argument throws.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SoltaRix.Models
{
    public class FileLastTimeComparer : IComparer<FileInfo>
    {
        public int Compare(FileInfo x, FileInfo y)
        {
            return x.LastWriteTime.CompareTo(y.LastWriteTime);
        }
    }
}
