/*
 * Carries a device-list mode, toolbar parameters and an abort flag as plain auto-properties
 * without change notification.
 */
using SoltaRix.Enums.VideoManager;
using SoltaRix.Models.Navigation;

namespace SoltaRix.Models.Visualizer
{
    public class SwitchDeviceListModel
    {
        public DeviceListModelEnum ModelEnum { get; set; }

        public ToolBarParameterModel ToolBarParameter { get; set; }

        public bool IsAbortThread { get; set; }
    }
}
