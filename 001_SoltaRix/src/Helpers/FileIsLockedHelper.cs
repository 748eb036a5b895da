using System.IO;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Tells whether another handle holds a file open so that it cannot be deleted.
    /// </summary>
    public static class FileIsLockedHelper
    {
        /// <summary>
        /// True when the file cannot be opened for exclusive read/write access (another process or
        /// stream has it open). A missing file is not occupied.
        /// </summary>
        public static bool IsFileOccupied(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
            catch (System.UnauthorizedAccessException)
            {
                return true;
            }
        }
    }
}
