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
            // The Number format starts at 0001, with four digits. The JPG format gives the
            // lower-case .jpg extension.
            string path = OCRPathHelper.CreateFileFullPath("OCRHelperTests", "Scan", OCRNameFormatEnum.Number, OCROutputFormatEnum.JPG);
            Assert.EndsWith("Scan0001.jpg", path);
        }
    }
}
