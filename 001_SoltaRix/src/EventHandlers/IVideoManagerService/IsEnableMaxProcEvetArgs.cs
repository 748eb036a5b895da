using System;

namespace SoltaRix.EventHandlers.IVideoManagerService
{
    /// <summary>
    /// Whether capturing is enabled again, with the current and total process counts.
    /// </summary>
    public class IsEnableMaxProcEvetArgs : EventArgs
    {
        public bool IsEnable { get; set; }
        public int CurProcessNum { get; set; }
        public int AllProcessNum { get; set; }
    }
}
