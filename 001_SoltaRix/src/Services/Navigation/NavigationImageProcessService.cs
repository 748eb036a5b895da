/*
 * Post-processes one captured image, the entry at index in serviceModel.DstList, in place. The
 * steps are document processing, optional automatic rotation, a watermark step and finally a
 * resize toward the current video resolution. Later steps that produce a new native image store it
 * back into the same slot and release the one it replaces.
 */
namespace SoltaRix.Services.Navigation
{
    using SoltaRix.Enums;
    using SoltaRix.Helpers;
    using SoltaRix.Helpers.CmImage;
    using SoltaRix.Helpers.ImageManager;
    using SoltaRix.Models.Services;
    using SoltaRix.ViewModels;
    using SoltaRix.ViewModels.VideoManager;
    using LanleVel.MVVM.Framework;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    public class NavigationImageProcessService : INavigationImageProcess
    {
        public void NavigationImageProcess(ServiceModel serviceModel, int index, int PictureClassType = 0)
        {
            // A positive PictureClassType uses the overload that takes the image pointer and
            // returns the result, which is stored in the slot. Otherwise the whole model and index
            // are handed over.
            if (PictureClassType > 0)
            {
                IntPtr src = ImageProcessHelper.Capture_DocImageProcess(serviceModel.DstList[index], serviceModel.IsEdgeRestore, serviceModel.ScanModel, PictureClassType);
                serviceModel.DstList[index] = src;
            }
            else
            {
                ImageProcessHelper.Capture_DocImageProcess(serviceModel, index);
            }
            if (serviceModel.IsAutoRotate)
            {
                // Orientation detection works on a file. The image is saved as a temporary JPEG at
                // quality 100, the OCR service rewrites that same path, and the result is loaded
                // back before the temporary file is deleted. The last argument is true only for an
                // OCR output format in single scan mode with no watermark.
                string path = PathHelper.GenerateTempFileName(".jpg");
                ImageProcessHelper.SaveImage(path, serviceModel.DstList[index], serviceModel.xDPI, serviceModel.yDPI, 100);
                IocContainer.Resolve<IOCROrientationService>().DetectOrientation(path, path, serviceModel.Language, PathHelper.IsNeedOCRFormat(serviceModel.OutputInfo.OutputFormat) && ((serviceModel.ScanModel == ScanEnum.Single) && !serviceModel.WatermarkParameter.IsEnable));
                IntPtr rotatedImage = ImageProcessHelper.LoadImage(path);
                ImageProcessHelper.ReleaseImage(serviceModel.DstList[index]);
                serviceModel.DstList[index] = rotatedImage;
                File.Delete(path);
            }
            ImageProcessHelper.Capture_WaterMark(serviceModel, index);
            // Width and height are read from the native source image, not from the processed one.
            MImage image = (MImage) Marshal.PtrToStructure(serviceModel.Src, typeof(MImage));
            VideoManagerViewModel videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
            // With no cropping and a video angle of 0 or 180 degrees, the result is resized to
            // exactly the current resolution.
            if ((serviceModel.CroppingModel.Cropping == CroppingEnum.None) && ((serviceModel.VideoAngle % 180) == 0))
            {
                int currentResolutionWidth = videoManagerViewModel.GetCurrentResolutionWidth();
                int currentResolutionHeight = videoManagerViewModel.GetCurrentResolutionHeight();
                IntPtr dstImageData = CmImageHelper.mcvResize(serviceModel.DstList[index], currentResolutionWidth, currentResolutionHeight, 0f, 1);
                ImageProcessHelper.ReleaseImage(serviceModel.DstList[index]);
                serviceModel.DstList[index] = dstImageData;
            }
            else if ((image.Width != videoManagerViewModel.GetCurrentResolutionWidth()) || (image.Height != videoManagerViewModel.GetCurrentResolutionHeight()))
            {
                // Otherwise the image is scaled by resolution width over source width, and only
                // when the sizes differ: a 4000 pixel wide source with a 2000 pixel resolution
                // gives 0.5.
                float scale = ((float) videoManagerViewModel.GetCurrentResolutionWidth()) / ((float) image.Width);
                IntPtr scaledImage = CmImageHelper.mcvResize(serviceModel.DstList[index], 0, 0, scale, 1);
                ImageProcessHelper.ReleaseImage(serviceModel.DstList[index]);
                serviceModel.DstList[index] = scaledImage;
            }
        }
    }
}
