using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Carries the display type of the translator view: FullScreen when it goes full screen, Normal
    /// when it comes back.
    /// </summary>
    public class TranslatorFullEventArg : EventArgs
    {
        public SoltarixDisplayType DisplayType { get; set; }

        /// <summary>
        /// Named display types that readers compare DisplayType against.
        /// </summary>
        public static class DisplayModel
        {
            /// <summary>
            /// The translator panel shows in the normal (not full-screen) display.
            /// </summary>
            public const SoltarixDisplayType Translator = SoltarixDisplayType.Normal;
        }
    }
}
