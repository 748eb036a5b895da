/*
 * Deserializes the Configuration/SoftwareInfo.dat that is copied into the test output folder and
 * checks its name, render model and missing update URL. It then checks that the about icon exists
 * among the WPF resources compiled into SoltaRix.exe.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using SoltaRix.Helpers;
using SoltaRix.Models;
using Xunit;

namespace SoltaRix.Tests.Data
{
    public class SoftwareInfoTests
    {
        [Fact]
        public void ShippedSoftwareInfoSelectsTheSdlStartWithAnAboutLogoBuiltIn()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuration", "SoftwareInfo.dat");

            SoftwareInfoModel model = XmlHelper.DeserializeFromXml<SoftwareInfoModel>(path);

            Assert.Equal("Soltarix", model.Soft_Name);
            Assert.Equal("0", model.RenderModel);
            Assert.Null(model.CheckUpdateBaseUrl);
            // AboutIcon is read as pack://application:,,,<AboutIcon>, a resource of SoltaRix.exe.
            using (Stream stream = typeof(SoftwareInfoModel).Assembly.GetManifestResourceStream("SoltaRix.g.resources"))
            using (ResourceReader reader = new ResourceReader(stream))
            {
                // WPF stores its g.resources keys as lowercase relative paths without a leading
                // slash, so the configured icon path is trimmed and lowercased before the
                // comparison.
                Assert.Contains(model.AboutIcon.TrimStart('/').ToLowerInvariant(),
                    reader.Cast<System.Collections.DictionaryEntry>().Select(e => (string)e.Key));
            }
        }
    }
}
