using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using SoltaRix.Helpers.WindowsAPI;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Shell calls: opening a document or link with its default program, and shell verbs on
    /// files.
    /// </summary>
    public class ShellHelpers
    {
        private const uint SEE_MASK_INVOKEIDLIST = 0x0000000C;
        private const int SW_SHOW = 5;

        /// <summary>
        /// Opens a file, folder or URL with the program the shell associates with it.
        /// </summary>
        public static void StartProcess(string fileName)
        {
            Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
        }

        /// <summary>
        /// Runs the shell verb (e.g. "properties") on each file through WindowShell. The position
        /// is where the menu was asked for; the shell places its own windows.
        /// </summary>
        public void ShowContextMenu(FileInfo[] files, string verb, System.Drawing.Point position)
        {
            foreach (FileInfo file in files)
            {
                var info = new WindowShell.SHELLEXECUTEINFO
                {
                    fMask = SEE_MASK_INVOKEIDLIST,
                    lpVerb = verb,
                    lpFile = file.FullName,
                    nShow = SW_SHOW
                };
                info.cbSize = Marshal.SizeOf(info);
                WindowShell.ShellExecuteEx(ref info);
            }
        }
    }
}
