using SoltaRix.Models;
using System;

namespace SoltaRix.EventHandlers.HeaderBar
{
    /// <summary>
    /// Announces an available update with its details and description.
    /// </summary>
    public class AutoUpdateEventArg : EventArgs
    {
        public UpdateInfo updateInfo { get; set; }
        public string UpdateDesc { get; set; }
    }
}
