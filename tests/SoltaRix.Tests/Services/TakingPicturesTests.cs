/*
 * Pins down lookups that depend only on enum values: FileExtension.GetExtensionNameFromType maps
 * an output format to an extension without a dot, and the option services decide whether edge
 * fixing is offered and which cropping replaces the chosen one when desktop detection applies.
 */
using SoltaRix.Enums;
using SoltaRix.Services.Windows.SubWindows.TakingPictures;
using Xunit;

namespace SoltaRix.Tests.Services
{
    /// <summary>
    /// The rules by which a snapshot gets its file: its extension, and the options the
    /// settings offer.
    /// </summary>
    public class TakingPicturesTests
    {
        [Fact]
        public void CombinedOutputGivesThePictureOrTheDataFileExtension()
        {
            var extension = new FileExtension();
            // For combined formats the flag picks the file: false gives the picture (jpg), true
            // gives the data file, xlsx for Excel_JPG and txt for Text_JPG.
            Assert.Equal("jpg", extension.GetExtensionNameFromType(OutputFormatEnum.Excel_JPG, false));
            Assert.Equal("xlsx", extension.GetExtensionNameFromType(OutputFormatEnum.Excel_JPG, true));
            Assert.Equal("txt", extension.GetExtensionNameFromType(OutputFormatEnum.Text_JPG, true));
        }

        [Fact]
        public void EveryPdfKindIsWrittenAsPdf()
        {
            var extension = new FileExtension();
            // Called with one argument, so the flag is optional; all three PDF kinds share one
            // extension.
            Assert.Equal("pdf", extension.GetExtensionNameFromType(OutputFormatEnum.PDF));
            Assert.Equal("pdf", extension.GetExtensionNameFromType(OutputFormatEnum.PDF_Searchable));
            Assert.Equal("pdf", extension.GetExtensionNameFromType(OutputFormatEnum.PDF_Text));
        }

        [Fact]
        public void FormatWithoutAFileOfItsOwnHasNoExtension()
        {
            // Line has no file of its own and yields an empty string, not null.
            Assert.Equal(string.Empty, new FileExtension().GetExtensionNameFromType(OutputFormatEnum.Line));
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
            // Only the automatic croppings change; None passes through unchanged.
            Assert.Equal(CroppingEnum.AutomaticDesktop, OptionContentService.ToDesktopCropping(CroppingEnum.Automatic));
            Assert.Equal(CroppingEnum.AutomaticMultiDesktop, OptionContentService.ToDesktopCropping(CroppingEnum.Multi));
            Assert.Equal(CroppingEnum.None, OptionContentService.ToDesktopCropping(CroppingEnum.None));
        }
    }
}
