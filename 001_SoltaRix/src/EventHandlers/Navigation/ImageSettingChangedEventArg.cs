using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.Navigation
{
    /// <summary>
    /// Carries the image setting chosen.
    /// </summary>
    public class ImageSettingChangedEventArg : EventArgs
    {
        public ImageSettingEnum ImageSetting { get; set; }
    }
}
