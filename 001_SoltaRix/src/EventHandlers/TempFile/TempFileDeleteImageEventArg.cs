using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// Carries the paths of the images to delete from the waiting list.
    /// </summary>
    public class TempFileDeleteImageEventArg : EventArgs
    {
        public List<string> DeletePath { get; set; }
    }
}
