using System.Collections.Generic;

namespace LanleVel.MVVM.Framework
{
    /// <summary>
    /// One language package: its key (e.g. "en-us"), its display name and its texts by key.
    /// </summary>
    public class LanguageModel
    {
        public string Key { get; set; }

        public string Name { get; set; }

        public Dictionary<string, string> Package { get; set; }
    }
}
