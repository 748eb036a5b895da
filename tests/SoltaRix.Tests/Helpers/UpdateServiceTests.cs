/*
 * Tests UpdateService's HTTP calls against a real HttpListener on a free loopback port, with no
 * outside network involved. Serve runs a server task that answers a fixed list of responses in
 * order while the call runs on the test thread. For each request it records the query string plus
 * the body, and the tests assert on those records. The server-down test uses a port where nothing
 * listens, and Truncate is checked without any server.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
        /// <summary>
        /// Binding port 0 lets the system choose a free port. The listener is stopped straight away
        /// so that HttpListener can take that port next.
        /// </summary>
        private static string FreeUrl()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        /// <summary>
        /// Runs call against a listener on 127.0.0.1 that gives the answers in turn; returns the
        /// query and body of each request.
        /// </summary>
        private static List<string> Serve(Action<string> call, params string[] answers)
        {
            string url = FreeUrl();
            var seen = new List<string>();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                // Handles exactly answers.Length requests, and GetContext blocks until each one
                // arrives. If call makes fewer requests, the task never ends, and the 10-second
                // Wait turns that into a failed assertion instead of a hang.
                Task server = Task.Run(() =>
                {
                    foreach (string answer in answers)
                    {
                        HttpListenerContext context = listener.GetContext();
                        using (var reader = new StreamReader(context.Request.InputStream))
                        {
                            // Url.Query includes the leading '?', and the body is appended to it,
                            // so a GET gives "?a=b" and a form POST gives "a=b".
                            seen.Add(context.Request.Url.Query + reader.ReadToEnd());
                        }
                        byte[] body = Encoding.UTF8.GetBytes(answer);
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
                call(url);
                // seen is read only after Wait has returned true, once the server task has
                // finished adding to it.
                Assert.True(server.Wait(TimeSpan.FromSeconds(10)));
            }
            return seen;
        }

        [Fact]
        public void GetReturnsTheBody()
        {
            string body = null;
            Serve(url => body = UpdateService.Instance.Get(url + "config?language=en"), "{\"result\":1}");

            Assert.Equal("{\"result\":1}", body);
        }

        [Fact]
        public void UpdateCheckReadsANewerVersionAndReportsNoneWhenTheServerHasNone()
        {
            // none starts out non-null, so the final Assert.Null shows that the second call really
            // returned null.
            ResultContent newer = null, none = new ResultContent();
            List<string> seen = Serve(url =>
            {
                // Asking with 2.0.1 gets version 203 and its description back. Asking with 2.0.3
                // gets the server's version 0, and the call returns null. The recorded query shows
                // that the space in the app name is sent as %20.
                newer = UpdateService.Instance.CheckUpdateStatus("Solta Rix", "2.0.1", url + "?", 3);
                none = UpdateService.Instance.CheckUpdateStatus("Solta Rix", "2.0.3", url + "?", 3);
            }, "{\"version\":203,\"desc\":\"fixes\"}", "{\"version\":0,\"desc\":\"\"}");

            Assert.Equal("?appname=Solta%20Rix&version=2.0.1&scope=3", seen[0]);
            Assert.Equal(203, newer.version);
            Assert.Equal("fixes", newer.desc);
            Assert.Null(none);
        }

        [Fact]
        public void ServerDownThrowsForTheUpdateCheckAndGivesAnEmptyPostAnswer()
        {
            string url = FreeUrl();

            // Nothing listens on this URL. The update check lets the WebException through, while
            // PostData returns an empty string instead.
            Assert.Throws<WebException>(() => UpdateService.Instance.CheckUpdateStatus("SoltaRix", "2.0.1", url + "?", 3));
            Assert.Equal(string.Empty, UpdateService.Instance.PostData(url, new Dictionary<string, string> { { "docType", "json" } }));
        }

        [Fact]
        public void PostDataSendsTheFormFields()
        {
            // The recorded body shows "ab%2Bc" sent exactly as given, with no second round of
            // encoding.
            var form = new Dictionary<string, string> { { "docType", "json" }, { "img", "ab%2Bc" }, { "signType", "v3" } };
            List<string> seen = Serve(url => UpdateService.Instance.PostData(url, form), "{}");

            Assert.Equal("docType=json&img=ab%2Bc&signType=v3", seen[0]);
        }

        [Fact]
        public void LongSigningInputIsShortenedToHeadLengthAndTail()
        {
            // The 50-character text keeps its first 10 characters, then its length 50, then its
            // last 10: "ABCDEFGHIJ" + "50" + "0123456789". The 5-character "short" comes back
            // unchanged.
            string text = "ABCDEFGHIJ" + new string('x', 30) + "0123456789";

            Assert.Equal("ABCDEFGHIJ500123456789", UpdateService.Instance.Truncate(text));
            Assert.Equal("short", UpdateService.Instance.Truncate("short"));
        }
    }
}
