using System.Collections.ObjectModel;
using System.Windows;
using SoltaRix.Enums;
using SoltaRix.Models.Navigation;
using SoltaRix.Services.SubWindows;
using SoltaRix.Services.Windows.SubWindows.TakingPictures;
using Xunit;

namespace SoltaRix.Tests.Services
{
    /// <summary>
    /// The rules by which a snapshot gets its file: extension, JPEG quality, and the options the
    /// settings offer.
    /// </summary>
    public class TakingPicturesTests
    {
        private class FixedCompression : IJPGCompression
        {
            private readonly int quality;

            public FixedCompression(int quality)
            {
                this.quality = quality;
            }

            public Visibility GetJPGCompressionSetting()
            {
                return Visibility.Visible;
            }

            public int GetJPGCompressionValue()
            {
                return quality;
            }
        }

        [Fact]
        public void CombinedOutputGivesThePictureOrTheDataFileExtension()
        {
            var extension = new FileExtension();
            Assert.Equal("jpg", extension.GetExtensionNameFromType(OutputFormatEnum.Excel_JPG, false));
            Assert.Equal("xlsx", extension.GetExtensionNameFromType(OutputFormatEnum.Excel_JPG, true));
            Assert.Equal("txt", extension.GetExtensionNameFromType(OutputFormatEnum.Text_JPG, true));
        }

        [Fact]
        public void EveryPdfKindIsWrittenAsPdf()
        {
            var extension = new FileExtension();
            Assert.Equal("pdf", extension.GetExtensionNameFromType(OutputFormatEnum.PDF));
            Assert.Equal("pdf", extension.GetExtensionNameFromType(OutputFormatEnum.PDF_Searchable));
            Assert.Equal("pdf", extension.GetExtensionNameFromType(OutputFormatEnum.PDF_Text));
        }

        [Fact]
        public void FormatWithoutAFileOfItsOwnHasNoExtension()
        {
            Assert.Equal(string.Empty, new FileExtension().GetExtensionNameFromType(OutputFormatEnum.Line));
        }

        [Fact]
        public void JpegOutputTakesTheCompressionSettingAndOthersFullQuality()
        {
            var compression = new FixedCompression(50);
            Assert.Equal(50, ImageOutputFormatService.GetQuality(OutputFormatEnum.JPG, compression));
            Assert.Equal(50, ImageOutputFormatService.GetQuality(OutputFormatEnum.Excel_JPG, compression));
            Assert.Equal(100, ImageOutputFormatService.GetQuality(OutputFormatEnum.PNG, compression));
        }

        [Fact]
        public void EdgeFixingIsOfferedOnlyForDetectedEdges()
        {
            var options = new OptionIsEnabledService();
            Assert.True(options.EdgeFixingIsEnabledByCropping(CroppingEnum.Automatic));
            Assert.True(options.EdgeFixingIsEnabledByCropping(CroppingEnum.AutomaticMultiDesktop));
            Assert.False(options.EdgeFixingIsEnabledByCropping(CroppingEnum.None));
            Assert.False(options.EdgeFixingIsEnabledByCropping(CroppingEnum.SelfDefined));
        }

        [Fact]
        public void DesktopDetectionTurnsTheAutomaticCroppingsIntoDesktopOnes()
        {
            Assert.Equal(CroppingEnum.AutomaticDesktop, OptionContentService.ToDesktopCropping(CroppingEnum.Automatic));
            Assert.Equal(CroppingEnum.AutomaticMultiDesktop, OptionContentService.ToDesktopCropping(CroppingEnum.Multi));
            Assert.Equal(CroppingEnum.None, OptionContentService.ToDesktopCropping(CroppingEnum.None));
        }

        [Fact]
        public void PngAndBmpAreAddedOnceAfterTheConfiguredFormats()
        {
            var options = new ObservableCollection<OutputFormatOptionModel>
            {
                new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.JPG },
                new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.PNG }
            };
            OutputOptionWithPNGService.WithPngAndBmp(options);
            Assert.Equal(new[] { OutputFormatEnum.JPG, OutputFormatEnum.PNG, OutputFormatEnum.BMP },
                         System.Linq.Enumerable.Select(options, o => o.OutputFormatMode));
        }
    }
}
