/*
 * Carries no data, so handlers learn only that the event fired.
 */
using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class DeviceInitSucessEventArg : EventArgs
    {
    }
}
