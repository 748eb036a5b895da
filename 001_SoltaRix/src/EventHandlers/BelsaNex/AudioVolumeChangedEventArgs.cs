/*
 * Event payload carrying a volume level as a public int field.
 */
using System;

namespace SoltaRix.EventHandlers.BelsaNex
{
    public class AudioVolumeChangedEventArgs:EventArgs
    {
        public int volume;
    }
}
