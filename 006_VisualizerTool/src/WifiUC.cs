/*
 * The constructor opens one WLAN client handle and registers OnNotification for ACM events.
 * ScanSSID asks each adapter to scan and copies the visible networks into ssids. ConnectToSSID
 * saves a profile built by CreateProfileXml and then connects by that profile. ScanSSID and
 * OnNotification share scanEvent: ScanSSID resets it before scanning and may wait on it, and the
 * notification thread sets it when a scan completes or fails. Native lists are read by pointer
 * arithmetic and released with WlanFreeMemory.
 */
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

namespace VisualizerTool
{
    /// <summary>
    /// Scans and joins Wi-Fi networks through the Windows Native Wifi API (wlanapi.dll). The
    /// handle is opened once for the life of the object, and the ACM notifications tell when a
    /// scan has finished and when a connection has been made; each successful connection is
    /// published as a ConnectedEventArg.
    /// </summary>
    public class WifiUC
    {
        #region wlanapi.dll

        /// <summary>
        /// Client version asked of WlanOpenHandle in the constructor.
        /// </summary>
        private const uint WLAN_CLIENT_VERSION_VISTA = 2;
        /// <summary>
        /// Only ACM notifications are registered, which is the source that carries the scan and
        /// connection events OnNotification handles.
        /// </summary>
        private const uint WLAN_NOTIFICATION_SOURCE_ACM = 0x00000008;

        /// <summary>
        /// Scan complete and scan failed both release a waiting ScanSSID; connection complete may
        /// publish a ConnectedEventArg.
        /// </summary>
        private const int wlan_notification_acm_scan_complete = 7;
        private const int wlan_notification_acm_scan_fail = 8;
        private const int wlan_notification_acm_connection_complete = 10;

        /// <summary>
        /// Mode that connects by a stored profile name; ConnectToSSID passes the profile it has
        /// just saved under the SSID.
        /// </summary>
        private const int wlan_connection_mode_profile = 0;

        /// <summary>
        /// Authentication values that CreateProfileXml maps to profile names; any other value
        /// becomes WPA2PSK.
        /// </summary>
        private const int DOT11_AUTH_ALGO_80211_OPEN = 1;
        private const int DOT11_AUTH_ALGO_80211_SHARED_KEY = 2;
        private const int DOT11_AUTH_ALGO_WPA_PSK = 4;

        /// <summary>
        /// Three distinct WEP values all map to WEP, NONE maps to no key, TKIP to TKIP, and
        /// anything else to AES.
        /// </summary>
        private const int DOT11_CIPHER_ALGO_NONE = 0x00;
        private const int DOT11_CIPHER_ALGO_WEP40 = 0x01;
        private const int DOT11_CIPHER_ALGO_TKIP = 0x02;
        private const int DOT11_CIPHER_ALGO_WEP104 = 0x05;
        private const int DOT11_CIPHER_ALGO_WEP = 0x101;

        /// <summary>
        /// One element of the interface list; GetInterfaces steps through the list by the marshaled
        /// size of this struct, so the field sizes must match the native layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WLAN_INTERFACE_INFO
        {
            public Guid InterfaceGuid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string strInterfaceDescription;
            public int isState;
        }

        /// <summary>
        /// Raw SSID bytes: only the first uSSIDLength of the 32 bytes count, and ScanSSID decodes
        /// them as UTF-8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DOT11_SSID
        {
            public uint uSSIDLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] ucSSID;
        }

        /// <summary>
        /// Field order and sizes must match the native struct exactly, because ScanSSID finds
        /// element i at 8 + i * Marshal.SizeOf of this type; of its fields, only the SSID, BSS type
        /// and default algorithms are read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WLAN_AVAILABLE_NETWORK
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string strProfileName;
            public DOT11_SSID dot11Ssid;
            public int dot11BssType;
            public uint uNumberOfBssids;
            public int bNetworkConnectable;
            public uint wlanNotConnectableReason;
            public uint uNumberOfPhyTypes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public int[] dot11PhyTypes;
            public int bMorePhyTypes;
            public uint wlanSignalQuality;
            public int bSecurityEnabled;
            public int dot11DefaultAuthAlgorithm;
            public int dot11DefaultCipherAlgorithm;
            public uint dwFlags;
            public uint dwReserved;
        }

        /// <summary>
        /// Passed by ref to WlanConnect; strProfile is marshaled as a wide-string pointer for the
        /// duration of the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WLAN_CONNECTION_PARAMETERS
        {
            public int wlanConnectionMode;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string strProfile;
            public IntPtr pDot11Ssid;
            public IntPtr pDesiredBssidList;
            public int dot11BssType;
            public uint dwFlags;
        }

        /// <summary>
        /// Header of every notification; pData points at code-specific data of dwDataSize bytes,
        /// which OnNotification reads only for connection complete.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WLAN_NOTIFICATION_DATA
        {
            public uint NotificationSource;
            public int NotificationCode;
            public Guid InterfaceGuid;
            public uint dwDataSize;
            public IntPtr pData;
        }

        /// <summary>
        /// In WLAN_CONNECTION_NOTIFICATION_DATA, wlanReasonCode follows the connection mode (4),
        /// the profile name (512), the DOT11_SSID (36), the BSS type (4) and bSecurityEnabled (4).
        /// </summary>
        private const int ConnectionReasonCodeOffset = 560;

        /// <summary>
        /// StdCall matches the calling convention wlanapi.dll uses when it invokes the callback.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void WLAN_NOTIFICATION_CALLBACK(IntPtr pNotificationData, IntPtr pContext);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanOpenHandle(uint dwClientVersion, IntPtr pReserved, out uint pdwNegotiatedVersion, out IntPtr phClientHandle);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanEnumInterfaces(IntPtr hClientHandle, IntPtr pReserved, out IntPtr ppInterfaceList);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanScan(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pDot11Ssid, IntPtr pIeData, IntPtr pReserved);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanGetAvailableNetworkList(IntPtr hClientHandle, ref Guid pInterfaceGuid, uint dwFlags, IntPtr pReserved, out IntPtr ppAvailableNetworkList);

        /// <summary>
        /// Unicode marshals the profile XML as a wide string; bOverwrite lets a profile of the same
        /// name be replaced.
        /// </summary>
        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        private static extern uint WlanSetProfile(IntPtr hClientHandle, ref Guid pInterfaceGuid, uint dwFlags, string strProfileXml, string strAllUserProfileSecurity, bool bOverwrite, IntPtr pReserved, out uint pdwReasonCode);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanConnect(IntPtr hClientHandle, ref Guid pInterfaceGuid, ref WLAN_CONNECTION_PARAMETERS pConnectionParameters, IntPtr pReserved);

        /// <summary>
        /// The delegate is turned into a native function pointer that stays valid only while the
        /// delegate is alive, which is why the constructor stores it in a field.
        /// </summary>
        [DllImport("wlanapi.dll")]
        private static extern uint WlanRegisterNotification(IntPtr hClientHandle, uint dwNotifSource, bool bIgnoreDuplicate, WLAN_NOTIFICATION_CALLBACK funcCallback, IntPtr pCallbackContext, IntPtr pReserved, out uint pdwPrevNotifSource);

        /// <summary>
        /// Each list from WlanEnumInterfaces or WlanGetAvailableNetworkList is released through
        /// this in a finally block.
        /// </summary>
        [DllImport("wlanapi.dll")]
        private static extern void WlanFreeMemory(IntPtr pMemory);

        #endregion

        /// <summary>
        /// Networks found by the last ScanSSID, one entry per SSID.
        /// </summary>
        public List<WIFISSID> ssids = new List<WIFISSID>();

        /// <summary>
        /// Set once by WlanOpenHandle in the constructor and used by every later native call.
        /// </summary>
        private IntPtr clientHandle = IntPtr.Zero;

        /// <summary>
        /// Kept in a field so the delegate handed to wlanapi.dll is not collected.
        /// </summary>
        private WLAN_NOTIFICATION_CALLBACK notificationCallback;

        /// <summary>
        /// Manual-reset and created unsignaled, so after a Set it stays signaled until ScanSSID
        /// resets it for the next round.
        /// </summary>
        private ManualResetEvent scanEvent = new ManualResetEvent(false);

        public WifiUC()
        {
            try
            {
                uint version;
                // A nonzero return is a Win32 error code; it is logged and notifications are not
                // registered.
                uint ret = WlanOpenHandle(WLAN_CLIENT_VERSION_VISTA, IntPtr.Zero, out version, out clientHandle);
                if (ret != 0)
                {
                    LogHelper.LogError("WlanOpenHandle error:" + ret);
                    return;
                }
                notificationCallback = OnNotification;
                uint prevSource;
                // bIgnoreDuplicate is true, and no context pointer is passed because the callback
                // is an instance method already bound to this object.
                ret = WlanRegisterNotification(clientHandle, WLAN_NOTIFICATION_SOURCE_ACM, true, notificationCallback, IntPtr.Zero, IntPtr.Zero, out prevSource);
                if (ret != 0)
                {
                    // A failure here is only logged. The handle still scans and connects, but
                    // ScanSSID's wait then ends only by timeout, and no ConnectedEventArg is ever
                    // published.
                    LogHelper.LogError("WlanRegisterNotification error:" + ret);
                }
            }
            catch (Exception e)
            {
                LogHelper.LogError($"{e.Message}\r\n{e.StackTrace}");
            }
        }

        /// <summary>
        /// Asks every adapter for a new scan and refills ssids from the networks the system sees.
        /// With isWait the call blocks until the adapters report the scan finished (at most 4 s),
        /// so the list holds the new results; without it the list is read at once, from what the
        /// system saw last, and the call does not block (MainViewModel calls it so on the UI
        /// thread). Hidden networks (empty SSID) are left out.
        /// </summary>
        public void ScanSSID(bool isWait)
        {
            // Results collect in a local list that replaces ssids in a single assignment after the
            // catch; after an exception, ssids holds whatever was read before it.
            List<WIFISSID> list = new List<WIFISSID>();
            try
            {
                List<Guid> interfaces = GetInterfaces();
                // Reset before the scan requests so that a signal left over from an earlier round
                // cannot release this wait.
                scanEvent.Reset();
                foreach (var guid in interfaces)
                {
                    Guid g = guid;
                    // A failed request on one adapter is logged and the others still scan; that
                    // adapter's list below then holds what it saw before.
                    uint ret = WlanScan(clientHandle, ref g, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                    if (ret != 0)
                    {
                        LogHelper.LogError("WlanScan error:" + ret);
                    }
                }
                // Skipped when there is no adapter, since no notification would come to end the
                // wait early.
                if (isWait && interfaces.Count > 0)
                {
                    // Any adapter's completion or failure sets the shared event, so with several
                    // adapters the wait ends at the first one, or at 4000 ms with none. The result
                    // of the wait is ignored, and the lists are read either way.
                    scanEvent.WaitOne(4000);
                }

                foreach (var guid in interfaces)
                {
                    Guid g = guid;
                    IntPtr pList;
                    // Each adapter's list is read separately; an adapter whose call fails is
                    // skipped, so its networks are missing from the result.
                    uint ret = WlanGetAvailableNetworkList(clientHandle, ref g, 0, IntPtr.Zero, out pList);
                    if (ret != 0)
                    {
                        LogHelper.LogError("WlanGetAvailableNetworkList error:" + ret);
                        continue;
                    }
                    try
                    {
                        // The native list begins with a count and an index of 4 bytes each, so the
                        // elements start at byte 8.
                        int count = Marshal.ReadInt32(pList);
                        int size = Marshal.SizeOf(typeof(WLAN_AVAILABLE_NETWORK));
                        for (int i = 0; i < count; i++)
                        {
                            // The address is computed in 64 bits so it stays correct in 64-bit
                            // processes; for example, the third network (i = 2) sits at pList + 8
                            // + 2 * size.
                            var network = (WLAN_AVAILABLE_NETWORK)Marshal.PtrToStructure(new IntPtr(pList.ToInt64() + 8 + (long)i * size), typeof(WLAN_AVAILABLE_NETWORK));
                            // Only uSSIDLength bytes are decoded, so a 4-byte SSID ignores the
                            // other 28 bytes of the array; bytes that are not valid UTF-8 decode
                            // to replacement characters.
                            string ssid = System.Text.Encoding.UTF8.GetString(network.dot11Ssid.ucSSID, 0, (int)network.dot11Ssid.uSSIDLength);
                            // The system lists a network once per saved profile and once without
                            // one; the first entry of each SSID is kept.
                            if (string.IsNullOrEmpty(ssid) || list.Any(o => o.SSID == ssid))
                            {
                                continue;
                            }
                            // The adapter GUID is kept because ConnectToSSID must save the profile
                            // on, and connect through, the adapter that saw the network. When two
                            // adapters see one SSID, the first one enumerated wins because of the
                            // duplicate check.
                            list.Add(new WIFISSID()
                            {
                                SSID = ssid,
                                InterfaceGuid = g,
                                BssType = network.dot11BssType,
                                AuthAlgorithm = network.dot11DefaultAuthAlgorithm,
                                CipherAlgorithm = network.dot11DefaultCipherAlgorithm
                            });
                        }
                    }
                    finally
                    {
                        // In finally so the native list is freed even if marshaling an element
                        // throws.
                        WlanFreeMemory(pList);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.LogError($"{e.Message}\r\n{e.StackTrace}");
            }
            ssids = list;
        }

        /// <summary>
        /// Saves a profile named after the SSID (replacing an older one) with the given password,
        /// and asks the adapter to connect with it. The call returns at once; a ConnectedEventArg
        /// is published when the connection is made.
        /// </summary>
        public void ConnectToSSID(WIFISSID ssid, string password)
        {
            try
            {
                // Copied to a local because the native calls take the GUID by ref, and a property
                // cannot be passed by ref.
                Guid g = ssid.InterfaceGuid;
                uint reason;
                // Overwriting replaces an earlier profile of the same name, so a retyped password
                // takes effect; reason holds the WLAN reason code when the profile is rejected.
                uint ret = WlanSetProfile(clientHandle, ref g, 0, CreateProfileXml(ssid, password), null, true, IntPtr.Zero, out reason);
                if (ret != 0)
                {
                    LogHelper.LogError($"WlanSetProfile error:{ret},reason:{reason}");
                    // Without a saved profile there is nothing to connect by, so a failure stops
                    // here.
                    return;
                }
                // strProfile must equal the name element that CreateProfileXml writes, which is
                // the SSID, so the two must change together. The SSID and BSSID pointers stay zero
                // because the profile already names the network.
                WLAN_CONNECTION_PARAMETERS parameters = new WLAN_CONNECTION_PARAMETERS()
                {
                    wlanConnectionMode = wlan_connection_mode_profile,
                    strProfile = ssid.SSID,
                    pDot11Ssid = IntPtr.Zero,
                    pDesiredBssidList = IntPtr.Zero,
                    dot11BssType = ssid.BssType,
                    dwFlags = 0
                };
                // A zero return only means the request was accepted; the outcome arrives later as
                // a connection-complete notification.
                ret = WlanConnect(clientHandle, ref g, ref parameters, IntPtr.Zero);
                if (ret != 0)
                {
                    LogHelper.LogError("WlanConnect error:" + ret);
                }
            }
            catch (Exception e)
            {
                LogHelper.LogError($"{e.Message}\r\n{e.StackTrace}");
            }
        }

        /// <summary>
        /// An enumeration failure gives an empty list, which makes ScanSSID request no scans, skip
        /// its wait and leave ssids empty.
        /// </summary>
        private List<Guid> GetInterfaces()
        {
            List<Guid> interfaces = new List<Guid>();
            IntPtr pList;
            uint ret = WlanEnumInterfaces(clientHandle, IntPtr.Zero, out pList);
            if (ret != 0)
            {
                LogHelper.LogError("WlanEnumInterfaces error:" + ret);
                return interfaces;
            }
            try
            {
                // Same header as the network list: a count and an index, then the elements from
                // byte 8.
                int count = Marshal.ReadInt32(pList);
                int size = Marshal.SizeOf(typeof(WLAN_INTERFACE_INFO));
                for (int i = 0; i < count; i++)
                {
                    var info = (WLAN_INTERFACE_INFO)Marshal.PtrToStructure(new IntPtr(pList.ToInt64() + 8 + (long)i * size), typeof(WLAN_INTERFACE_INFO));
                    interfaces.Add(info.InterfaceGuid);
                }
            }
            finally
            {
                WlanFreeMemory(pList);
            }
            return interfaces;
        }

        /// <summary>
        /// Runs on a system thread for every ACM notification of this handle.
        /// </summary>
        private void OnNotification(IntPtr pNotificationData, IntPtr pContext)
        {
            // Everything is caught here, because an exception escaping a callback on a native
            // thread would end the process.
            try
            {
                var data = (WLAN_NOTIFICATION_DATA)Marshal.PtrToStructure(pNotificationData, typeof(WLAN_NOTIFICATION_DATA));
                // Other ACM codes fall through the switch and are ignored.
                switch (data.NotificationCode)
                {
                    case wlan_notification_acm_scan_complete:
                    case wlan_notification_acm_scan_fail:
                        // A failed scan also sets the event, so the wait ends at once and the
                        // adapter's earlier list is read instead.
                        scanEvent.Set();
                        break;
                    case wlan_notification_acm_connection_complete:
                        // Reason code 0 is WLAN_REASON_CODE_SUCCESS.
                        if (data.pData != IntPtr.Zero && Marshal.ReadInt32(data.pData, ConnectionReasonCodeOffset) == 0)
                        {
                            // Publish is called on the system notification thread, not the UI
                            // thread.
                            EventAggregator<ConnectedEventArg>.Instance.Publish(this, new ConnectedEventArg());
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                LogHelper.LogError($"{e.Message}\r\n{e.StackTrace}");
            }
        }

        /// <summary>
        /// WLAN profile for the network's own security: open, WEP, WPA-Personal or WPA2-Personal
        /// (what camera hotspots and home routers use); any other kind is tried as WPA2-Personal.
        /// </summary>
        private static string CreateProfileXml(WIFISSID ssid, string password)
        {
            string authentication;
            string encryption;
            // For example, an open hotspot reporting auth 1 and cipher 0 gives open/none and no
            // key; an auth value outside these three cases falls to WPA2PSK.
            switch (ssid.AuthAlgorithm)
            {
                case DOT11_AUTH_ALGO_80211_OPEN:
                    authentication = "open";
                    break;
                case DOT11_AUTH_ALGO_80211_SHARED_KEY:
                    authentication = "shared";
                    break;
                case DOT11_AUTH_ALGO_WPA_PSK:
                    authentication = "WPAPSK";
                    break;
                default:
                    authentication = "WPA2PSK";
                    break;
            }
            switch (ssid.CipherAlgorithm)
            {
                case DOT11_CIPHER_ALGO_NONE:
                    encryption = "none";
                    break;
                case DOT11_CIPHER_ALGO_WEP40:
                case DOT11_CIPHER_ALGO_WEP104:
                case DOT11_CIPHER_ALGO_WEP:
                    encryption = "WEP";
                    break;
                case DOT11_CIPHER_ALGO_TKIP:
                    encryption = "TKIP";
                    break;
                default:
                    encryption = "AES";
                    break;
            }

            // Escaped because SSIDs and passwords may contain XML special characters such as & or
            // <, which would break the profile.
            string name = SecurityElement.Escape(ssid.SSID);
            string sharedKey = "";
            // Open networks get no sharedKey element, so the password is ignored for them.
            if (encryption != "none")
            {
                // WEP keys are written as networkKey and WPA passwords as passPhrase; protected
                // false means keyMaterial holds the key as given.
                string keyType = encryption == "WEP" ? "networkKey" : "passPhrase";
                sharedKey = $"<sharedKey><keyType>{keyType}</keyType><protected>false</protected><keyMaterial>{SecurityElement.Escape(password ?? "")}</keyMaterial></sharedKey>";
            }
            // The escaped SSID appears twice, as the profile name that ConnectToSSID connects by
            // and as the SSID to match. BssType 2 becomes IBSS and anything else becomes ESS.
            return "<?xml version=\"1.0\"?>"
                + "<WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\">"
                + $"<name>{name}</name>"
                + $"<SSIDConfig><SSID><name>{name}</name></SSID></SSIDConfig>"
                + $"<connectionType>{(ssid.BssType == 2 ? "IBSS" : "ESS")}</connectionType>"
                + "<connectionMode>manual</connectionMode>"
                + "<MSM><security>"
                + $"<authEncryption><authentication>{authentication}</authentication><encryption>{encryption}</encryption><useOneX>false</useOneX></authEncryption>"
                + sharedKey
                + "</security></MSM>"
                + "</WLANProfile>";
        }
    }
}
