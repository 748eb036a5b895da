/*
 * Checks OCR conversions between the OCR and main enums, the numbered output file name, and the
 * scale values behind the zoom entries of both programs.
 */
using SoltaRix.Enums;
using SoltaRix.OCR.Enums;
using SoltaRix.OCR.Helpers;
using Xunit;

namespace SoltaRix.Tests.Helpers
{
    public class OCRHelperTests
    {
        [Fact]
        public void FilterBlueImageSettingConvertsToFilterBlue()
        {
            Assert.Equal(ImageSettingEnum.FilterBlue, OCREnumConvertHelper.ConvertOCRImageSetting(OCRImageSettingEnum.FilterBlue));
        }

        [Fact]
        public void JpgOutputPathGetsJpgExtension()
        {
            string path = OCRPathHelper.CreateFileFullPath("OCRHelperTests", "Scan", OCRNameFormatEnum.Number, OCROutputFormatEnum.JPG);
            // With the Number format, the first file is expected to carry a four-digit counter,
            // 0001, after the given prefix.
            Assert.EndsWith("Scan0001.jpg", path);
        }

        [Fact]
        public void EachZoomEntryCarriesTheScaleOfItsLabel()
        {
            var ocr = SoltaRix.OCR.Models.StatusBar.OCRScaleOptionModel.CreateCutOptionModels();
            // The OCR list holds its 200% entry at index 3, one place later than the main list's
            // entry at index 2.
            Assert.Equal(OCRScaleEnum.ScaleTwoHundred, ocr[3].ScaleMode);
            Assert.Equal(OCRScaleEnum.ScaleThreeHundred, ocr[4].ScaleMode);
            var main = SoltaRix.Models.ScaleOptionModel.CreateCutOptionModels();
            Assert.Equal(ScaleEnum.ScaleTwoHundred, main[2].ScaleMode);
            Assert.Equal(ScaleEnum.ScaleThreeHundred, main[3].ScaleMode);
        }
    }
}
