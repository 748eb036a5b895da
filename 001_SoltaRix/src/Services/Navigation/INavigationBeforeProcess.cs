/*
 * Builds a list of ImageInfoModel from service data and the preview size; isNeedConvertA5 defaults
 * to false.
 */
using System.Collections.Generic;
using SoltaRix.Models.Services;
using SoltaRix.Helpers.ImageManager;

namespace SoltaRix.Services.Navigation
{
    public interface INavigationBeforeProcess
    {
        List<ImageInfoModel> BeforeProcess(ServiceModel serviceModel, double previewWidth, double previewHeight, bool isNeedConvertA5 = false);
    }
}
