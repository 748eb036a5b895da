/*
 * Finds network cameras by sending UDP ping requests and collecting the first replies.
 * GetDeviceInfo gathers the local MACs and host addresses and sends the pings. It then hands the
 * shared socket to a background thread, which reads up to three replies, publishes them as a
 * DesCoryClientEventArg and sets ResetEvent. A caller resets ResetEvent, calls GetDeviceInfo and
 * waits, as SelectTypeViewModel does, then calls StopDescory. ParaseStr extracts a tagged value
 * from one reply.
 */
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using LanleVel.MVVM.Framework;
using System.Text;

namespace SoltaRix.VisualizerTool.Models
{
    /// <summary>
    /// UDP broadcast discovery of cameras on port 3455, or of the one camera at the program's
    /// DiscoveryAddress setting when that is set. All state is static, so only one search may run
    /// at a time.
    /// </summary>
    public class DescoverClient
    {
        /// <summary>
        /// Shared by GetDeviceInfo, the receive thread and StopDescory; the receive thread checks
        /// it for null only before its first read.
        /// </summary>
        private static Socket so;

        /// <summary>
        /// Filled with every host address by GetActiveIpAndMac2 and read by GetLocalBroadcastIPs,
        /// so the former must run first in each search.
        /// </summary>
        private static List<string> mIps = new List<string>();

        private static EventHandler CallbackHandle;
        /// <summary>
        /// Set only after at least one reply has arrived. A search with no reply leaves it
        /// unsignalled, so the waiter's timeout is the failure signal.
        /// </summary>
        public static ManualResetEvent ResetEvent = new ManualResetEvent(false);

        /// <summary>
        /// Holds the replies of the current search and is cleared at the start of GetDeviceInfo;
        /// this same list instance is handed to subscribers as Message.
        /// </summary>
        private static List<string> stringData = new List<string>();

        /// <summary>
        /// The one address to ping instead of the broadcasts: the program's setting
        /// DiscoveryAddress (SoftwareInfo.dat); when it is empty the broadcasts are sent.
        /// </summary>
        public static Func<string> DiscoveryAddress = () => App.SoftwareModel.DiscoveryAddress;

        /// <summary>
        /// Sends both ping formats for each active local MAC, first to the global broadcast address
        /// and then to each subnet broadcast (or only to DiscoveryAddress), 50 ms apart, and then
        /// starts the receive thread.
        /// Errors are only logged, so the caller sees a timeout.
        /// </summary>
        public static void GetDeviceInfo()
        {
            try
            {
                stringData.Clear();
                so = new Socket(AddressFamily.InterNetwork, SocketType.Dgram,
                    ProtocolType.Udp);
                so.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast,
                    true);
                // Each ReceiveFrom on the receive thread gives up after 1000 ms, and the resulting
                // exception ends the read loop through the catch block.
                so.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout,
                    1000);

                IList<string> mLocalMacs = GetActiveIpAndMac2();


                int mRestPort = 3455;

                string address = DiscoveryAddress();
                var mEndPoint = new IPEndPoint(string.IsNullOrEmpty(address) ? IPAddress.Broadcast : IPAddress.Parse(address), mRestPort);
                var boradcastIps = string.IsNullOrEmpty(address) ? GetLocalBroadcastIPs(mRestPort) : new List<IPEndPoint>();
                foreach (var deviceMac in mLocalMacs)
                {
                    byte[] senddata = Encoding.UTF8
                .GetBytes(
                    string.Format(
                        "<discover version=doccam1.3 action=ping_request>\r\n<from Mac>{0}</from Mac>\r\n</discover>\r\n\r\n", deviceMac));

                    byte[] senddata2 = Encoding.UTF8
                .GetBytes(
                     string.Format("<discover ver=mz1.0 action=ping_request>\r\n<from Mac>{0}</from Mac>\r\n</discover>\r\n\r\n", deviceMac));
                    so.SendTo(senddata, 0, senddata.Length, SocketFlags.None, mEndPoint);
                    so.SendTo(senddata2, 0, senddata2.Length, SocketFlags.None, mEndPoint);

                    // Worked timing: two MACs and three subnet endpoints take about 2 × (1 + 3) ×
                    // 50 = 400 ms of pauses.
                    System.Threading.Thread.Sleep(50);

                    foreach (var item in boradcastIps)
                    {
                        so.SendTo(senddata, 0, senddata.Length, SocketFlags.None, item);
                        so.SendTo(senddata2, 0, senddata2.Length, SocketFlags.None, item);
                        System.Threading.Thread.Sleep(50);
                    }
                }
                EndPoint ep = new IPEndPoint(IPAddress.Any, mRestPort);
                // Receiving starts when a reply is already waiting or any network is available;
                // otherwise the socket is closed and ResetEvent is never set.
                if (so.Available > 0)
                {
                    StartRecive(ep);
                }
                else if (NetworkInterface.GetIsNetworkAvailable())
                {
                    StartRecive(ep);
                }
                else
                {
                    so.Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private static List<IPEndPoint> GetLocalBroadcastIPs(int restPort)
        {
            var broadcasts = new List<IPEndPoint>();
            if (mIps.Count > 0)
            {
                foreach (var item in mIps)
                {
                    if (item.Contains("192.168"))
                    {
                        var strFirst = item.Substring(0, item.LastIndexOf('.'));
                        broadcasts.Add(new IPEndPoint(IPAddress.Parse(strFirst + ".255"), restPort));
                    }
                }
            }
            // This fixed endpoint is appended in every case unless the list already holds an equal
            // endpoint, so the list is never empty.
            var w5DevEp = new IPEndPoint(IPAddress.Parse("192.168.100.66"), restPort);
            if (!broadcasts.Contains(w5DevEp))
                broadcasts.Add(w5DevEp);
            return broadcasts;
        }

        private static void StartRecive(EndPoint ep)
        {
            var mRecvDataThread = new Thread(() =>
            {
                try
                {
                    if (so == null)
                        return;
                    // At most three replies are read. After the third, the socket is closed and
                    // the list is published without waiting for more.
                    for (int i = 0; i < 3; i++)
                    {
                        byte[] recvBuffer = new byte[10240];
                        var nRecvSize = so.ReceiveFrom(recvBuffer, ref ep);
                        var strInfo = Encoding.UTF8.GetString(recvBuffer, 0, nRecvSize);
                        stringData.Add(strInfo);
                        LogHelper.LogInfo("Recv data:" + strInfo);

                    }
                    so.Close();
                    EventAggregator<DesCoryClientEventArg>.Instance.Publish(null,
                        new DesCoryClientEventArg()
                        {
                            Message = stringData
                        });
                    Thread.Sleep(50);
                    ResetEvent.Set();
                }
                catch (Exception ex)
                {
                    // A timeout or a closed socket lands here. Replies gathered so far are still
                    // published and signalled, but with none the waiter is left to time out.
                    if (stringData != null && stringData.Count > 0)
                    {
                        EventAggregator<DesCoryClientEventArg>.Instance.Publish(null,
                        new DesCoryClientEventArg()
                        {
                            Message = stringData
                        });
                        ResetEvent.Set();
                    }
                    LogHelper.LogError(ex.Message +
                                       "\r\n" + ex.StackTrace);
                    so?.Close();
                }
            }
        );
            mRecvDataThread.Start();
        }

        public static bool ParaseStr(string msg, string name, ref string val)
        {
            var strLabStart = string.Format("<{0}>", name);
            var strLabEnd = string.Format("</{0}>", name);
            // Only the first opening tag and the first closing tag are used, and the closing one
            // must come after the opening one; for msg "<a>xy</a>" and name "a", val becomes "xy".
            var nPosStart = msg.IndexOf(strLabStart);
            var nPosEnd = msg.IndexOf(strLabEnd);
            if (nPosStart >= 0 && nPosEnd >= 0 && nPosEnd > nPosStart)
            {
                val = msg.Substring(nPosStart + strLabStart.Length, nPosEnd - nPosStart - strLabStart.Length);
                return true;
            }
            val = "";
            return false;
        }
        public static bool GetRecvData()
        {
            // Publishes the same shared list again, so subscribers receive the replies of the last
            // search even after that search has ended.
            if (stringData != null && stringData.Count > 0)
            {
                EventAggregator<DesCoryClientEventArg>.Instance.Publish(null,
                        new DesCoryClientEventArg()
                        {
                            Message = stringData
                        });
                return true;
            }
            return false;
        }

        public static void StopDescory()
        {
            try
            {
                if (so != null)
                {
                    // Closing the socket while the receive thread waits in ReceiveFrom makes that
                    // read fail, which sends the thread into its catch path.
                    so.Close();
                    so.Dispose();
                    so = null;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.Message);
            }
        }

        private static IList<string> GetActiveIpAndMac2()
        {
            var strMac = "";
            List<string> macs = new List<string>();
            foreach (var item in NetworkInterface.GetAllNetworkInterfaces())
            {
                // An interface counts only when it is up and holds a unicast address; interfaces
                // with an empty physical address, such as loopback, are dropped by the blank
                // check.
                if (item.GetIPProperties().UnicastAddresses.Count > 0 && item.OperationalStatus == OperationalStatus.Up)
                {
                    strMac = item.GetPhysicalAddress().ToString();
                    if (!string.IsNullOrWhiteSpace(strMac))
                    {
                        macs.Add(strMac);
                    }
                }
            }
            mIps.Clear();
            foreach (var item in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                var ip = item.ToString();
                mIps.Add(ip);
            }
            return macs;
        }
    }
}
