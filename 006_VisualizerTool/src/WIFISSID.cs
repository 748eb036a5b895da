using System;

namespace VisualizerTool
{
    /// <summary>
    /// One Wi-Fi network seen by WifiUC.ScanSSID. Besides the name it keeps what WifiUC needs to
    /// build a profile and join the network: the adapter that saw it and its security.
    /// </summary>
    public class WIFISSID
    {
        public string SSID { get; set; }

        /// <summary>
        /// Adapter (WLAN interface) that reported the network.
        /// </summary>
        public Guid InterfaceGuid { get; set; }

        /// <summary>
        /// DOT11_BSS_TYPE of the network (1 infrastructure, 2 ad hoc).
        /// </summary>
        public int BssType { get; set; }

        /// <summary>
        /// DOT11_AUTH_ALGORITHM reported as the network's default authentication.
        /// </summary>
        public int AuthAlgorithm { get; set; }

        /// <summary>
        /// DOT11_CIPHER_ALGORITHM reported as the network's default cipher.
        /// </summary>
        public int CipherAlgorithm { get; set; }
    }
}
