using SoltaRix.Enums;
using SoltaRix.OCR.Enums;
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
    }
}
