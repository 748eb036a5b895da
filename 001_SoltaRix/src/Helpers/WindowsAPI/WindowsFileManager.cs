using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers.WindowsAPI
{
    /// <summary>
    /// Deletes files through the shell (SHFileOperation), so they can go to the recycle bin.
    /// </summary>
    public static class WindowsFileManager
    {
        private const uint FO_DELETE = 0x0003;
        private const ushort FOF_SILENT = 0x0004;
        private const ushort FOF_NOCONFIRMATION = 0x0010;
        private const ushort FOF_ALLOWUNDO = 0x0040;
        private const ushort FOF_NOERRORUI = 0x0400;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            public uint wFunc;
            public string pFrom;
            public string pTo;
            public ushort fFlags;
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHFileOperation(ref SHFILEOPSTRUCT lpFileOp);

        /// <summary>
        /// 0 on success, otherwise the shell's error code, with error describing it.
        /// </summary>
        public static int DeleteFile(string path, bool isRecycle, bool deleteSilently, bool isAddUndoStack, ref string error)
        {
            return DeleteFiles(new[] { path }, isRecycle, deleteSilently, isAddUndoStack, ref error);
        }

        /// <summary>
        /// Deletes all the files in one shell operation. isRecycle sends them to the recycle bin;
        /// deleteSilently asks no confirmation and shows no progress; isAddUndoStack lets the shell
        /// undo the deletion. 0 on success (also for an empty list).
        /// </summary>
        public static int DeleteFiles(IEnumerable<string> paths, bool isRecycle, bool deleteSilently, bool isAddUndoStack, ref string error)
        {
            // pFrom is a list of paths, each ended by a NUL, with one more NUL at the end.
            string from = string.Join("\0", paths) + "\0\0";
            if (from == "\0\0")
            {
                return 0;
            }
            ushort flags = FOF_NOERRORUI;
            if (isRecycle || isAddUndoStack)
            {
                flags |= FOF_ALLOWUNDO;
            }
            if (deleteSilently)
            {
                flags |= FOF_SILENT | FOF_NOCONFIRMATION;
            }
            var operation = new SHFILEOPSTRUCT { wFunc = FO_DELETE, pFrom = from, fFlags = flags };
            int result = SHFileOperation(ref operation);
            if (result != 0)
            {
                error = "SHFileOperation delete failed, code 0x" + result.ToString("X") + ": " + from.Replace('\0', ';');
            }
            else if (operation.fAnyOperationsAborted)
            {
                result = -1;
                error = "delete aborted: " + from.Replace('\0', ';');
            }
            return result;
        }
    }
}
