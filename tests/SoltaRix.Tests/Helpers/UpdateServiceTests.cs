using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using HttpService;
using HttpService.Models;
using Xunit;

namespace SoltaRix.Tests.Helpers
{
    public class UpdateServiceTests
    {
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void UpdateCheckAsksTheConfiguredServerAndReadsItsAnswer()
        {
            string prefix = "http://127.0.0.1:" + FreePort() + "/update/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                string query = null;
                Task server = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    query = context.Request.Url.Query;
                    byte[] body = Encoding.UTF8.GetBytes("{\"version\":203,\"desc\":\"fixes\"}");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });

                ResultContent result = UpdateService.Instance.CheckUpdateStatus("Solta Rix", "2.0.1", prefix + "?", 3);

                Assert.True(server.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal("?appname=Solta%20Rix&version=2.0.1&scope=3", query);
                Assert.Equal(203, result.version);
                Assert.Equal("fixes", result.desc);
            }
        }

        [Fact]
        public void LongSigningInputIsShortenedToHeadLengthAndTail()
        {
            string text = "ABCDEFGHIJ" + new string('x', 30) + "0123456789";

            Assert.Equal("ABCDEFGHIJ500123456789", UpdateService.Instance.Truncate(text));
            Assert.Equal("short", UpdateService.Instance.Truncate("short"));
        }
    }
}
