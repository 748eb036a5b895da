/*
 * Drives sub-camera captures in three steps. A Before method picks the output path and announces
 * the pending item. Capture asks the video manager to take the picture at a path, and AfterCapture
 * applies the watermark and reports the finished file. The two static fields carry state from the
 * Before step to AfterCapture, so calls must come in that order, and a capture started in between
 * would overwrite them.
 */
namespace SoltaRix.Services.SubCamera
{
    using SoltaRix.EventHandlers.Folder;
    using SoltaRix.EventHandlers.TempFile;
    using SoltaRix.Helpers;
    using SoltaRix.Helpers.ImageManager;
    using SoltaRix.Models.Services;
    using SoltaRix.ViewModels;
    using LanleVel.Log;
    using LanleVel.MVVM.Framework;
    using System;

    public class SubCameraCapture : ISubCameraCapture
    {
        /// <summary>
        /// Key of the folder item announced by a single-capture Before method. Being static, it is
        /// shared by every instance.
        /// </summary>
        private static string folderItemKey;
        private static SoltaRix.Models.TempFile.MultiPageModel multiPage;

        public void AfterCapture(ServiceModel serviceModel)
        {
            try
            {
                // The watermark is applied to the saved file itself: it is loaded, marked and
                // saved over the same path, and both native images are released along the way.
                if (serviceModel.WatermarkParameter.IsEnable)
                {
                    IntPtr srcImageData = ImageProcessHelper.LoadImage(serviceModel.SubCameraSrcPath);
                    IntPtr watermarkedImage = ImageProcessHelper.WaterMark(srcImageData, serviceModel.WatermarkParameter);
                    ImageProcessHelper.ReleaseImage(srcImageData);
                    ImageProcessHelper.SaveImage(serviceModel.SubCameraSrcPath, watermarkedImage, serviceModel.xDPI, serviceModel.yDPI, 100);
                    ImageProcessHelper.ReleaseImage(watermarkedImage);
                }
                if (serviceModel.ScanModel == SoltaRix.Enums.ScanEnum.Single)
                {
                    // Folder events are sent only for image output or Excel_JPG, the cases whose
                    // Before methods set folderItemKey.
                    if (serviceModel.IsImage || (serviceModel.OutputInfo.OutputFormat == SoltaRix.Enums.OutputFormatEnum.Excel_JPG))
                    {
                        EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folderItemKey) { ItemPath = serviceModel.SubCameraSrcPath });
                        EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(this, new FolderEndItemProcessEventArg(folderItemKey, true));
                    }
                }
                else
                {
                    // Multi-page captures fill in the entry made by BeforeMultiCapture and mark it
                    // complete. If that method was never called, multiPage is null and the
                    // exception is only logged.
                    multiPage.FileInfo.Path = serviceModel.SubCameraSrcPath;
                    multiPage.FileInfo.Name = PathHelper.GetFileNameByFullPath(serviceModel.SubCameraSrcPath);
                    multiPage.IsProcessComplate = true;
                }
            }
            catch (Exception exception)
            {
                // Every failure ends here and is only logged, so the caller gets no signal.
                LogHelper.LogError(exception);
            }
        }

        public void BeforeMultiCapture(ServiceModel serviceModel)
        {
            // A new entry is made for each multi capture, with ModelType changed to 2 and a
            // temporary image path. It is added to the temp file list only when montage mode is
            // off, but AfterCapture still completes it.
            multiPage = SoltaRix.Services.Navigation.MultiPageFactory.CreateMultiPageWithExport();
            multiPage.FileInfo.ModelType = 2;
            serviceModel.SubCameraSrcPath = PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath);
            if (!ViewModelLocator.GetInstance().SmallVideoSetViewModel.IsMontage)
            {
                EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(this, new TempFileCollectionChangedEventArgs { FileModel = multiPage });
            }
        }

        public void BeforeSingleCapture(ServiceModel serviceModel)
        {
            if (serviceModel.IsImage)
            {
                // Image output goes straight to its final path under a new item key. Other formats
                // except Excel_JPG go to a temporary path. For Excel_JPG nothing is set here;
                // BeforeSingleCaptureWhenOutputExcelJPG covers that case.
                serviceModel.SubCameraSrcPath = PathHelper.GetFinalFilePath(serviceModel, false, false);
                folderItemKey = PathHelper.GetItemKey();
                if (!ViewModelLocator.GetInstance().SmallVideoSetViewModel.IsMontage)
                {
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(folderItemKey) { IsProcess = false, IsImage = true });
                }
            }
            else if (serviceModel.OutputInfo.OutputFormat != SoltaRix.Enums.OutputFormatEnum.Excel_JPG)
            {
                serviceModel.SubCameraSrcPath = PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath);
            }
        }

        public void BeforeSingleCaptureWhenOutputExcelJPG(ServiceModel serviceModel)
        {
            // These are the same steps as the image case of BeforeSingleCapture, except that the
            // add-item event is published even in montage mode.
            serviceModel.SubCameraSrcPath = PathHelper.GetFinalFilePath(serviceModel, false, false);
            folderItemKey = PathHelper.GetItemKey();
            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(folderItemKey) { IsProcess = false, IsImage = true });
        }

        public void Capture(string path)
        {
            ViewModelLocator.GetInstance().VideoManagerViewModel.SubCamCapture(path);
        }
    }
}
