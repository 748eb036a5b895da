/*
 * Finds devices on the local network over UDP. It sends ping requests from one shared static
 * socket, then a background thread collects replies into a shared list, signals `ResetEvent` and
 * publishes the list through the event aggregator. `GetDeviceInfo` needs `GetActiveIpAndMac2` to
 * run first, because that call fills `mIps`, which `GetLocalBroadcastIPs` reads. `GetRecvData`
 * publishes the last replies again, `ParaseStr` pulls tag values out of a reply, and `StopDescory`
 * shuts the socket so a pending receive thread does nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Security.Permissions;
using LanleVel.Log;
using System.Configuration;
using VisualizerTool.Enums;
using System.Windows.Threading;
using System.Windows;
using LanleVel.MVVM.Framework;

namespace VisualizerTool
{
    public class DescoverClient
    {
        /// <summary>
        /// UDP广播发现服务端
        /// </summary>
        private static Socket so;

        /// <summary>
        /// Local host addresses, refilled on each discovery run, from which the subnet broadcast
        /// endpoints are derived.
        /// </summary>
        private static List<string> mIps = new List<string>();

        public static ManualResetEvent ResetEvent = new ManualResetEvent(false);

        /// <summary>
        /// The app.config settings discovery reads: RestPort, the devices' port, and
        /// DiscoveryAddress, which when set is the one address pinged instead of the broadcasts.
        /// </summary>
        public static NameValueCollection Settings = ConfigurationManager.AppSettings;

        /// <summary>
        /// The connection mode chosen in the start window; it sets how many replies are awaited.
        /// </summary>
        public static Func<WifiMode> Mode = () => App.WifiMode;

        /// <summary>
        ///获取服务信息
        /// </summary>
        public static void GetDeviceInfo()
        {
            try
            {
                // Drops the previous run's replies so the publish at the end carries only this
                // run's replies.
                stringData.Clear();
                so = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                so.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
                // A receive that waits 1000 ms with nothing arriving throws a timeout. The receive
                // loop relies on this to end its waits.
                so.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1000);
                IList<string> macs = GetActiveIpAndMac2();
                var restPort = int.Parse(Settings["RestPort"]);
                string address = Settings["DiscoveryAddress"];
                // Without a DiscoveryAddress setting the main target is the limited broadcast
                // address; with one, it is the parsed address.
                IPEndPoint point = new IPEndPoint(string.IsNullOrEmpty(address) ? IPAddress.Broadcast : IPAddress.Parse(address), restPort);
                // Per-subnet endpoints are added only in broadcast mode; a configured address is
                // the sole target.
                var points = string.IsNullOrEmpty(address) ? GetLocalBroadcastIPs(restPort) : new List<IPEndPoint>();
                foreach (var mac in macs)
                {
                    // Each MAC gets two ping requests in different message formats, and each
                    // request carries that MAC.
                    byte[] DesBuff = Encoding.UTF8.GetBytes(string.Format("<discover version=doccam1.3 action=ping_request>\r\n<from Mac>{0}</from Mac>\r\n</discover>\r\n\r\n", mac));
                    byte[] OtherBuff = Encoding.UTF8.GetBytes(string.Format("<discover ver=mz1.0 action=ping_request>\r\n<from Mac>{0}</from Mac>\r\n</discover>\r\n\r\n", mac));
                    so.SendTo(DesBuff, 0, DesBuff.Length, SocketFlags.None, point);
                    so.SendTo(OtherBuff, 0, OtherBuff.Length, SocketFlags.None, point);
                    // With N MACs and M extra endpoints, 2·N·(M+1) datagrams go out with a 50 ms
                    // pause after each pair. For example, 2 MACs and 2 endpoints give 12 sends and
                    // about 300 ms of pauses.
                    Thread.Sleep(50);
                    //发送到各个网段
                    foreach (var p in points)
                    {
                        so.SendTo(DesBuff, 0, DesBuff.Length, SocketFlags.None, p);
                        so.SendTo(OtherBuff, 0, OtherBuff.Length, SocketFlags.None, p);
                        Thread.Sleep(50);
                    }
                }
                // Starts as "any address"; `ReceiveFrom` replaces it with each reply's sender.
                EndPoint ep = new IPEndPoint(IPAddress.Any, restPort);
                if(so.Available > 0)
                {
                    StartRecive(ep);
                }
                else
                {
                    // With no data waiting, receiving still starts if any network is up. Otherwise
                    // the socket closes and nothing is published, and `ResetEvent` is not set.
                    if (NetworkInterface.GetIsNetworkAvailable())
                    {
                        StartRecive(ep);
                    }
                    else
                    {
                        so.Close();
                    }
                }
              
            }
            catch (Exception e)
            {
                // Errors are only logged: no publish happens and `ResetEvent` stays unset.
                LogHelper.LogError($"{e.Message}\r\n{e.StackTrace}");
            }
        }

        /// <summary>
        /// For each local address that contains the fixed private prefix, the text after the last
        /// dot is replaced by 255, giving that subnet's broadcast address on the device port. A
        /// fixed endpoint is then appended unless it is already in the list; `IPEndPoint` equality
        /// compares both address and port.
        /// </summary>
        private static List<IPEndPoint> GetLocalBroadcastIPs(int restPort)
        {
            var points = new List<IPEndPoint>();
            if (mIps.Count > 0)
            {

                foreach (var ipstr in mIps)
                {
                    if (ipstr.Contains("192.168"))
                    {
                        var str = ipstr.Substring(0, ipstr.LastIndexOf('.'));
                        points.Add(new IPEndPoint(IPAddress.Parse(str + ".255"), restPort));
                    }
                }
            }
            var item = new IPEndPoint(IPAddress.Parse("192.168.100.66"), restPort);
            if (!points.Contains(item))
            {
                points.Add(item);
            }
            return points;
        }

        private static void StartRecive(EndPoint ep)
        {
            Thread thread = new Thread(() =>
            {
                try
                {
                    // `StopDescory` may already have nulled the socket before this thread runs.
                    if (so == null)
                        return;
                    // STA mode waits for up to three replies, other modes for one; each wait ends
                    // after the 1000 ms receive timeout. A timeout after at least one reply publishes
                    // what arrived; with no reply it throws and skips publishing.
                    var times = 1;
                    if (Mode() == VisualizerTool.Enums.WifiMode.STA)
                    {
                        times = 3;
                    }

                    for (int i = 0; i < times; i++)
                    {
                        // Each reply is read into a 10240-byte buffer and decoded as UTF-8 up to
                        // the received length.
                        byte[] recData = new byte[10240];
                        int receivedLength;
                        try
                        {
                            receivedLength = so.ReceiveFrom(recData, ref ep);
                        }
                        catch (SocketException ex) when (ex.SocketErrorCode == SocketError.TimedOut && stringData.Count > 0)
                        {
                            break;
                        }
                        string strData = Encoding.UTF8.GetString(recData, 0, receivedLength);
                        stringData.Add(strData);
                        LogHelper.LogInfo($"Recv data:{strData}");
                    }
                    so.Close();
                    ResetEvent.Set();
                    Thread.Sleep(50);
                    // Publishes the shared list itself, not a copy, so the next `GetDeviceInfo`
                    // call clears what subscribers received.
                    EventAggregator<DesCoryClientEventArg>.Instance.Publish(null, new DesCoryClientEventArg() { Message = stringData });
                }
                catch (Exception e)
                {
                    LogHelper.LogError($"{e.Message}\r\n{e.StackTrace}");
                    so?.Close();
                }
            });
            thread.Start();
        }

        /// <summary>
        /// Returns the text between the first `&lt;name&gt;` and the first `&lt;/name&gt;`. For
        /// example, msg "&lt;ip&gt;x&lt;/ip&gt;" with name "ip" sets val to "x" and returns true. A
        /// missing tag or an end tag before the start tag sets val to "" and returns false.
        /// </summary>
        public static bool ParaseStr(string msg, string name, ref string val)
        {
            string strBegin = string.Format("<{0}>", name);
            string strEnd = string.Format("</{0}>", name);
            int iBegin = msg.IndexOf(strBegin);
            int iEnd = msg.IndexOf(strEnd);
            if ((iBegin >= 0) && (iEnd >= 0) && (iEnd > iBegin))
            {
                val = msg.Substring(iBegin + strBegin.Length, iEnd - iBegin - strBegin.Length);
                return true;
            }
            else
            {
                val = "";
                return false;
            }
        }

        /// <summary>
        /// Raw reply strings from the latest run, written by the receive thread and read by
        /// `GetRecvData`.
        /// </summary>
        static List<string> stringData = new List<string>();

        /// <summary>
        /// Publishes the stored replies again and returns true, or returns false when none are
        /// stored.
        /// </summary>
        public static bool GetRecvData()
        {
            if (stringData != null && stringData.Count > 0)
            {
                EventAggregator<DesCoryClientEventArg>.Instance.Publish(null, new DesCoryClientEventArg() { Message = stringData });
                return true;
            }
            return false;
        }

        public static void StopDescory()
        {
            if (so != null)
            {
                so.Close();
                so.Dispose();
                // Nulling the field lets a receive thread that has not started yet return at its
                // null check.
                so = null;
            }
        }

        //获取每一个活动的ip
        private static IList<string> GetActiveIpAndMac2()
        {
            string strMacAdd = "";
            List<string> mIpAndMacList = new List<string>();
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in adapters)
            {

                //获取 Internet 协议 (IP) 属性
                IPInterfaceProperties properties = adapter.GetIPProperties();

                //示获取此适配器中的单播地址信息
                UnicastIPAddressInformationCollection uniCast = properties.UnicastAddresses;

                // An adapter counts only if it has a unicast address, is Up and has a non-blank
                // physical address. Its MAC is added as the hex digits that
                // `PhysicalAddress.ToString` returns.
                if (uniCast.Count > 0)
                {
                    if (adapter.OperationalStatus == OperationalStatus.Up)
                    {
                        strMacAdd = adapter.GetPhysicalAddress().ToString();

                        if (!String.IsNullOrWhiteSpace(strMacAdd))
                        {
                            mIpAndMacList.Add(strMacAdd);
                        }
                    }
                }
            }
            mIps.Clear();
            string name = Dns.GetHostName();  // 获取本地主机名
            // All addresses resolved for the host name, IPv4 and IPv6 alike, go into `mIps`; only
            // those containing the subnet prefix become broadcast targets.
            IPHostEntry ipEntry = Dns.GetHostEntry(name);   // 解析主机IP地址
            foreach (IPAddress item in ipEntry.AddressList)
            {
                string // 转换为点分十进制IP地址格式
                      ip = item.ToString();

                mIps.Add(ip);
            }

            return mIpAndMacList;
        }
    }
}
