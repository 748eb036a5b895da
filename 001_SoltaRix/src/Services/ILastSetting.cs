/*
 * Reads saved last settings as string pairs and can unload them.
 */
using System.Collections.Generic;

namespace SoltaRix.Services
{
    public interface ILastSetting
    {
        Dictionary<string, string> ReadLastSetting();
        bool UnloadLastSetting();
    }
}
