/*
 * Event payload carrying one PreviewInfoModel, which may be null.
 */
using SoltaRix.Models.VideoManager;
using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class DeviceInfoEventArgs:EventArgs
    {
        public PreviewInfoModel PreviewInfoModel { get; set; }
    }
}
