using System.IO;
using System.Windows.Input;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Cursors loaded from .cur files beside the program.
    /// </summary>
    public static class CursorHelper
    {
        /// <summary>
        /// Loads the .cur file with its hot spot set to (hotX, hotY).
        /// </summary>
        public static Cursor CreateCursor(string path, int hotX, int hotY)
        {
            // Callers test for null: a cursor file that isn't shipped gives no cursor.
            if (!File.Exists(path))
            {
                return null;
            }
            byte[] bytes = File.ReadAllBytes(path);
            // A .cur file is an ICONDIR (type 2 at offset 2) whose first entry holds the hot spot
            // as two little-endian words at offsets 10 and 12.
            if (bytes.Length > 14 && bytes[2] == 2)
            {
                bytes[10] = (byte)hotX;
                bytes[11] = (byte)(hotX >> 8);
                bytes[12] = (byte)hotY;
                bytes[13] = (byte)(hotY >> 8);
            }
            return new Cursor(new MemoryStream(bytes));
        }
    }
}
