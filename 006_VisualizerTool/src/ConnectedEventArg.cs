using System;

namespace VisualizerTool
{
    /// <summary>
    /// Published by WifiUC each time the PC has joined a Wi-Fi network; MainViewModel then starts
    /// the device discovery.
    /// </summary>
    public class ConnectedEventArg : EventArgs
    {
    }
}
