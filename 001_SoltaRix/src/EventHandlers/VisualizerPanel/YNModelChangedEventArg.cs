using SoltaRix.Enums.VideoManager;
using SoltaRix.Models.Navigation;
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The device-list model switched to, with the toolbar parameters that go with it.
    /// </summary>
    public class YNModelChangedEventArg : EventArgs
    {
        public DeviceListModelEnum ModelEnum { get; set; }
        public ToolBarParameterModel ToolBarParameter { get; set; }
    }
}
