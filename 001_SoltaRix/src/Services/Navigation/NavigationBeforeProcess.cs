/*
 * Prepares a capture for preview. It first computes point positions for the crop rectangles on the
 * service model, then rotates the image for preview. Cropping then returns the image info, given
 * the first display path, or null when the list is empty.
 */
namespace SoltaRix.Services.Navigation
{
    using SoltaRix.Helpers;
    using SoltaRix.Helpers.ImageManager;
    using SoltaRix.Models.Services;
    using System.Collections.Generic;

    public class NavigationBeforeProcess : INavigationBeforeProcess
    {
        public List<ImageInfoModel> BeforeProcess(ServiceModel serviceModel, double previewWidth, double previewHeight, bool isNeedConvertA5 = false)
        {
            PointHelper.CalPointPostion(serviceModel.CroppingModel.ListRect, serviceModel);
            ImageProcessHelper.Capture_Rotate4Prview(serviceModel);
            return ImageProcessHelper.Cropping(serviceModel, serviceModel.CroppingModel, serviceModel.Src, serviceModel.IsManualCropping, serviceModel.IsPunchHoleRemoval, (serviceModel.DisplayPathList.Count > 0) ? serviceModel.DisplayPathList[0] : null);
        }
    }
}
