/*
 * Feeds fixed strings to the camera-reply parsers and checks what comes out. Reply is also what
 * the UDP responder in DescoverClientTests sends, so both test classes expect the same device
 * fields.
 */
using VisualizerTool;
using VisualizerTool.Services;
using Xunit;

namespace SoltaRix.Tests.VisualizerTool
{
    /// <summary>
    /// How the Visualizer tool reads what a camera answers: the discovery reply (DescoverClient,
    /// NetDevInfo) and the Wi-Fi mode text of the camera's web page (HttpService.SplitValue).
    /// </summary>
    public class DiscoveryParsingTests
    {
        internal const string Reply =
            "<discover version=doccam1.3 action=ping_reply>\r\n" +
            "<devname>P4W-0815</devname>\r\n" +
            "<camvrid>2B16</camvrid>\r\n" +
            "<camprid>6689</camprid>\r\n" +
            "<ip address>192.168.100.66</ip address>\r\n" +
            "<wlanmod>client</wlanmod>\r\n" +
            "<MAC address>A0B1C2D3E4F5</MAC address>\r\n" +
            "</discover>\r\n\r\n";

        [Fact]
        public void ParaseStrTakesTheTextBetweenTheFirstOpeningAndClosingTag()
        {
            string val = null;

            // The b element appears twice, and only the first pair counts, giving one.
            bool found = DescoverClient.ParaseStr("<a>x</a><b>one</b><b>two</b>", "b", ref val);

            Assert.True(found);
            Assert.Equal("one", val);
        }

        [Fact]
        public void ParaseStrGivesFalseAndEmptyWhenATagIsMissingOrOutOfOrder()
        {
            string missing = "old";
            string reversed = "old";

            // One input lacks a closing tag and the other has it before the opening tag; each
            // returns false and overwrites the ref value with an empty string.
            Assert.False(DescoverClient.ParaseStr("<b>one", "b", ref missing));
            Assert.False(DescoverClient.ParaseStr("</b>one<b>", "b", ref reversed));
            Assert.Equal("", missing);
            Assert.Equal("", reversed);
        }

        [Fact]
        public void KeysMissingFromAReplyKeepTheirValues()
        {
            var dev = new NetDevInfo();
            dev.SetParamByXML(Reply);

            // This reply carries only ip address, so SetParamByXML changes only Ip and the fields
            // from the first reply remain.
            dev.SetParamByXML("<discover ver=mz1.0 action=ping_reply>\r\n<ip address>192.168.1.20</ip address>\r\n</discover>");

            Assert.Equal("192.168.1.20", dev.Ip);
            Assert.Equal("P4W-0815", dev.DevName);
            Assert.Equal("A0B1C2D3E4F5", dev.MacAddress);
        }

        [Fact]
        public void SplitValueReturnsEverythingAfterTheWifiModeKey()
        {
            // The value is what follows wifimode= up to the end of the string.
            Assert.Equal("ap", global::VisualizerTool.Services.HttpService.SplitValue("var x&wifimode=ap"));
        }

        [Fact]
        public void SplitValueIsEmptyWhenTheKeyIsAbsentOrAtTheStart()
        {
            Assert.Equal(string.Empty, global::VisualizerTool.Services.HttpService.SplitValue("mode=sta"));
            // Even with the key present, a key at index 0 gives an empty result.
            Assert.Equal(string.Empty, global::VisualizerTool.Services.HttpService.SplitValue("wifimode=sta"));
        }
    }
}
