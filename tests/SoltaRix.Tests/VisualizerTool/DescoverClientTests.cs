using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LanleVel.MVVM.Framework;
using Xunit;
using Main = global::SoltaRix.VisualizerTool;
using Tool = global::VisualizerTool;

namespace SoltaRix.Tests.VisualizerTool
{
    /// <summary>
    /// Device discovery of both programs (006's DescoverClient and 001's), pointed at 127.0.0.1
    /// through their DiscoveryAddress setting, where the test runs a small UDP responder.
    /// Run alone: under Mono each garbage collection interrupts a waiting receive, which then
    /// starts its 1 s timeout again, so after busy tests a timeout can come seconds late.
    /// </summary>
    [Collection("UdpDiscovery")]
    public class DescoverClientTests
    {
        [Fact]
        public void Tool006FindsTheDeviceThatAnswersAndNoneWhenNothingDoes()
        {
            int port = FreePort();
            Tool.DescoverClient.Settings = new NameValueCollection { { "RestPort", port.ToString() }, { "DiscoveryAddress", "127.0.0.1" } };
            Tool.DescoverClient.Mode = () => Tool.Enums.WifiMode.AP;

            List<string> replies = Discover<Tool.DesCoryClientEventArg>(port, true, e => e.Message, Tool.DescoverClient.GetDeviceInfo, Tool.DescoverClient.StopDescory);
            var dev = new Tool.NetDevInfo();
            dev.SetParamByXML(replies[0]);

            Assert.Equal("P4W-0815", dev.DevName);
            Assert.Equal("2B16", dev.Vid);
            Assert.Equal("6689", dev.Pid);
            Assert.Equal("192.168.100.66", dev.Ip);
            Assert.Equal("client", dev.WlanMode);
            Assert.Equal("A0B1C2D3E4F5", dev.MacAddress);
            Assert.Null(Discover<Tool.DesCoryClientEventArg>(port, false, e => e.Message, Tool.DescoverClient.GetDeviceInfo, Tool.DescoverClient.StopDescory));
        }

        [Fact]
        public void Tool006InStaModeListsTheOneDeviceThatAnswers()
        {
            int port = FreePort();
            Tool.DescoverClient.Settings = new NameValueCollection { { "RestPort", port.ToString() }, { "DiscoveryAddress", "127.0.0.1" } };
            Tool.DescoverClient.Mode = () => Tool.Enums.WifiMode.STA;

            List<string> replies = Discover<Tool.DesCoryClientEventArg>(port, true, e => e.Message, Tool.DescoverClient.GetDeviceInfo, Tool.DescoverClient.StopDescory, 1, 10000);

            Assert.NotNull(replies);
            Assert.Single(replies);
        }

        [Fact]
        public void SoltaRixFindsTheDeviceThatAnswersAndNoneWhenNothingDoes()
        {
            Main.Models.DescoverClient.DiscoveryAddress = () => "127.0.0.1";

            List<string> replies = Discover<Main.Models.DesCoryClientEventArg>(3455, true, e => e.Message, Main.Models.DescoverClient.GetDeviceInfo, Main.Models.DescoverClient.StopDescory);
            var dev = new Main.NetDevInfo();
            dev.SetParamByXML(replies[0]);

            Assert.Equal("P4W-0815", dev.DevName);
            Assert.Equal("A0B1C2D3E4F5", dev.MacAddress);
            Assert.Null(Discover<Main.Models.DesCoryClientEventArg>(3455, false, e => e.Message, Main.Models.DescoverClient.GetDeviceInfo, Main.Models.DescoverClient.StopDescory));
        }

        /// <summary>
        /// Starts a discovery while a responder on 127.0.0.1:port answers up to answers pings
        /// (answer) or none, and returns the replies the client publishes within wait ms, or null.
        /// </summary>
        private static List<string> Discover<T>(int port, bool answer, Func<T, List<string>> message, Action start, Action stop, int answers = 20, int wait = 3000)
        {
            List<string> replies = null;
            var published = new ManualResetEvent(false);
            Action<object, T> handler = (s, e) =>
            {
                replies = message(e);
                published.Set();
            };
            EventAggregator<T>.Instance.Event += handler;
            try
            {
                using (var responder = new UdpClient(new IPEndPoint(IPAddress.Loopback, port)))
                {
                    if (answer)
                    {
                        // A thread of its own: the client waits only 1 s for the reply, longer
                        // than a busy thread pool may take to start a task.
                        Task.Factory.StartNew(() => Answer(responder, answers), TaskCreationOptions.LongRunning);
                    }
                    start();
                    published.WaitOne(wait);
                }
            }
            finally
            {
                EventAggregator<T>.Instance.Event -= handler;
                stop();
            }
            return replies;
        }

        /// <summary>
        /// Answers up to the given number of pings with a camera's reply; ends when the responder
        /// is closed.
        /// </summary>
        private static void Answer(UdpClient responder, int answers)
        {
            byte[] reply = Encoding.UTF8.GetBytes(DiscoveryParsingTests.Reply);
            try
            {
                for (int i = 0; i < answers; i++)
                {
                    IPEndPoint from = null;
                    responder.Receive(ref from);
                    responder.Send(reply, reply.Length, from);
                }
            }
            catch (Exception)
            {
            }
        }

        private static int FreePort()
        {
            using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            }
        }
    }

    [CollectionDefinition("UdpDiscovery", DisableParallelization = true)]
    public class UdpDiscoveryCollection
    {
    }
}
