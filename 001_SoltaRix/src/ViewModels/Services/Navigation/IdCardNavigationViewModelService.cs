/*
 * Runs the ID-card capture mode: it fills the mode's option lists from saved settings, prepares
 * each capture's output paths and folder preview entries, and processes captured images on a
 * background worker that can run card recognition, write text or Excel records, rename files from
 * recognised fields and build PDFs. Control runs from BeforeCapture (target paths and preview
 * keys) through CaptureM (camera shot) to AfterCapture, which queues the capture.
 * FolderImageProcessThread_DoWork then drains that queue one capture at a time. The queue lives in
 * static fields shared by every call and guarded by a lock on folderWaitProcessPath. Preview state
 * changes reach the folder view only through EventAggregator events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SoltaRix.Enums;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.Windows.Navigation;
using SoltaRix.ViewModels.NavigationBar;
using LanleVel.MVVM.Framework;
using LanleVel.Log;

namespace SoltaRix.ViewModels.Services.Navigation
{
    public class IdCardNavigationViewModelService
    {
        /// <summary>
        /// Source image paths waiting for processing, in capture order; the worker always takes
        /// index 0 and looks up its entry in folderWaitProcessImage by SrcPath. This list is also
        /// the lock object for both queue collections.
        /// </summary>
        static List<string> folderWaitProcessPath = new List<string>();
        /// <summary>
        /// Maps each queued capture to the preview keys created for it in BeforeCapture. Entries
        /// are removed by RemoveWaitProcessList once processing ends, whether it succeeded or not.
        /// </summary>
        static Dictionary<ServiceModel, List<string>> folderWaitProcessImage = new Dictionary<ServiceModel, List<string>>();
        /// <summary>
        /// 预览文件集合
        /// </summary>
        static List<string> folderPreviews = new List<string>();

        /// <summary>
        /// 保存配置文件
        /// </summary>
        public static void WriteLastSetting()
        {
            // Settings are read back from the located view model, so nothing is written when that
            // model does not exist yet.
            IdCardNavigationViewModel iDCard = ViewModelLocator.GetInstance().IdCardNavigationViewModel;
            if (iDCard == null)
                return;

            // Each key written here is read back by the matching Initialized or Initailized
            // method, for example "IDCard_Crop" by InitializedCropping, so key names must stay in
            // step.
            LastSettingHelper.WriteValue("IDCard_Crop", iDCard.IDCardParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("IDCard_Region", iDCard.IDCardParameter.Region.RegionMode);
            LastSettingHelper.WriteValue("IDCard_Type", iDCard.IDCardParameter.SelectedIDCardType.IDCardTypeMode);
            LastSettingHelper.WriteValue("IDCard_Effect", iDCard.IDCardParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("IDCard_Output", iDCard.IDCardParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("IDCard_Prefix", iDCard.IDCardParameter.Prefix);
            LastSettingHelper.WriteValue("IDCard_Names", iDCard.IDCardParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("IDCard_Path", iDCard.FolderParameter.CurrentFolderPath);

            // Watermark and sub-camera settings are stored by the view model itself, under keys
            // that start with the same "IDCard_" prefix.
            iDCard.WriteWatermarkAndSubCamera("IDCard_");
        }

        /// <summary>
        /// Sets up the view model for ID-card mode and wires the background worker. It must run
        /// before any capture, because AddToWaitProcess starts FolderImageProcessThread.
        /// </summary>
        public static void InitializedModel(IdCardNavigationViewModel idCardVm)
        {
            idCardVm.Navigation = NavigationEnum.IDCard;
            // InitModel runs before the parameters are assigned, and last-setting writes stay off
            // while the option lists are being restored.
            idCardVm.InitModel();
            idCardVm.IsCanWriteLastSetting = false;

            idCardVm.NavigationParameter = idCardVm.IDCardParameter;
            idCardVm.ToolBarParameter.NavigationParameterModel = idCardVm.IDCardParameter;
            idCardVm.ToolBarParameter.IsA3OrA4 = false;

            // WorkerSupportsCancellation is enabled, but the processing loop stops on SoftClosing
            // rather than on a cancel request.
            idCardVm.FolderImageProcessThread = new BackgroundWorker();
            idCardVm.FolderImageProcessThread.DoWork += FolderImageProcessThread_DoWork;
            idCardVm.FolderImageProcessThread.WorkerSupportsCancellation = true;

            // The recognition engine is prepared here, before InitializedIdentityFormat asks the
            // same service for its card templates.
            ViewModelLocator.GetInstance().IIDCardRecogniseService.InitRecognise();
        }

        #region 裁切事件
        /// <summary>
        /// Builds the cropping menu from the ID-card cropping collection and lets IOptionContent
        /// adjust it from configuration. The saved "IDCard_Crop" value is then selected from the
        /// adjusted list.
        /// </summary>
        public static void InitializedCropping(IdCardNavigationViewModel idCardVm)
        {
            idCardVm.CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(App.SoftwareModel.CroppingCollectionForIdCard);
            IocContainer.Resolve<IOptionContent>().GetAutomaticDesktopCroppingByConfig(idCardVm.CroppingOptionModels);
            idCardVm.IDCardParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(idCardVm.CroppingOptionModels, "IDCard_Crop");
        }

        /// <summary>
        /// 手动点击裁切方式
        /// </summary>
        /// <param name="obj"></param>
        public static void SelectedCroppingChanged(EventCommandParameter obj)
        {
            IdCardNavigationViewModel iDCard = ViewModelLocator.GetInstance().IdCardNavigationViewModel;
            // Changes made through a hot key do not publish the manual-cropping event, so only
            // clicks in the menu count as manual changes.
            if (!iDCard.IsHotKey)
            {
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs
                {
                    Cropping = iDCard.IDCardParameter.Cropping.CroppingMode
                });
            }
        }
        #endregion

        #region 区域事件
        /// <summary>
        /// Loads the region options and restores the saved "IDCard_Region" selection; the enabled
        /// state that follows from the region is applied later by Loaded.
        /// </summary>
        public static void InitializedRegion(IdCardNavigationViewModel idCardVm)
        {
            idCardVm.RegionOptionModels = ContextMenuHelper.GetContextMenuCollection<RegionOptionModel, RegionEnum>(App.SoftwareModel.RegionOptionCollectionForIdCard);
            idCardVm.IDCardParameter.Region = NavigationHelper.GetRegionOptionByKey(idCardVm.RegionOptionModels, "IDCard_Region");
        }

        /// <summary>
        /// Rebuilds the card-type list for the current region. For China, the None entry is removed
        /// and a real card type is selected when none is set or its name is empty. Card types and
        /// capture are then enabled. For any other region, a localized None entry is added if
        /// missing and the last option is selected. That is the None entry whenever it has just
        /// been added. Card types and capture are then disabled.
        /// </summary>
        private static void SetEnableByRegion(IdCardNavigationViewModel idCardVm)
        {
            if (idCardVm.IDCardParameter.Region.RegionMode == RegionEnum.China)
            {
                var none = idCardVm.IDCardTypeOptionModels.Where(f => f.IDCardTypeMode == IDCardTypeEnum.None).FirstOrDefault();
                if (none != null)
                    idCardVm.IDCardTypeOptionModels.Remove(none);
                // Checks for null before reading IDCardName, so a missing selection falls back to
                // the first template. That fallback is null when the list is empty.
                if (idCardVm.IDCardParameter.SelectedIDCardType == null || idCardVm.IDCardParameter.SelectedIDCardType.IDCardName.Length < 1)
                    idCardVm.IDCardParameter.SelectedIDCardType = idCardVm.IDCardTypeOptionModels.FirstOrDefault();

                // IsButtonEnabledByRegion is one of the three conditions in CanPhoto, so capture
                // is allowed only for the China region.
                idCardVm.IsButtonEnabledByRegion = idCardVm.IDCardTypeIsEnabled = true;
            }
            else
            {

                if (idCardVm.IDCardTypeOptionModels.Where(f => f.IDCardTypeMode == IDCardTypeEnum.None).FirstOrDefault() == null)
                {
                    //如果不存在"无"则添加；存在则不添加
                    var idCardNoneText = LanguageHelper.languages[LanguageHelper.CurrentLanguage].Package["Key_Navigation_IDCardNone"];
                    idCardVm.IDCardTypeOptionModels.Add(new IDCardTypeOptionModel
                    {
                        IDCardTypeMode = IDCardTypeEnum.None,
                        DisplayKey = "Key_Navigation_IDCardNone",
                        DisplayName = idCardNoneText
                    });
                }

                idCardVm.IDCardParameter.SelectedIDCardType = idCardVm.IDCardTypeOptionModels.LastOrDefault();
                idCardVm.IsButtonEnabledByRegion = idCardVm.IDCardTypeIsEnabled = false;
            }

            // The event is published on both branches, so listeners always learn the region that
            // has just been applied.
            EventAggregator<IDCardNonsupportChangedEventArgs>.Instance.Publish(null, new IDCardNonsupportChangedEventArgs
            {
                RegionName = idCardVm.IDCardParameter.Region.RegionMode
            });
        }

        /// <summary>
        /// 初始化的时候
        /// </summary>
        /// <param name="obj"></param>
        internal static void Loaded(EventCommandParameter obj)
        {
            // Runs once the view has loaded and applies the region rules to the restored
            // selection.
            SetEnableByRegion(obj.Parameter as IdCardNavigationViewModel);
        }

        /// <summary>
        /// 切换区域之后
        /// </summary>
        /// <param name="obj"></param>
        public static void SelectedRegionChanged(EventCommandParameter obj)
        {
            SetEnableByRegion(obj.Parameter as IdCardNavigationViewModel);
        }
        #endregion

        #region 证件类型
        /// <summary>
        /// Card types come from the recognition service's templates, not from a fixed collection,
        /// so InitModel must have run InitRecognise first.
        /// </summary>
        public static void InitializedIdentityFormat(IdCardNavigationViewModel idCardVm)
        {
            idCardVm.IDCardTypeOptionModels = ViewModelLocator.GetInstance().IIDCardRecogniseService.GetIDCardTemplates();
            idCardVm.IDCardParameter.SelectedIDCardType = NavigationHelper.GetIDCardTypeOptionByKey(idCardVm.IDCardTypeOptionModels, "IDCard_Type");
        }
        #endregion

        #region 输出格式
        /// <summary>
        /// Loads the output formats for ID cards and restores the saved "IDCard_Output" choice.
        /// </summary>
        public static void InitailizedOutputFormat(IdCardNavigationViewModel idCardVm)
        {
            idCardVm.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForIdCard);
            idCardVm.IDCardParameter.OutputFormat = NavigationHelper.GetOutputOptionByKey(idCardVm.OutputFormatOptionModels, "IDCard_Output");
        }

        /// <summary>
        /// 设置禁用状态（图像设置，名称和系列编号和文件名内容）通过输出格式
        /// </summary>
        /// <param name="idCardVm">证件助手界面对象</param>
        private static void SetEnabledByOutput(IdCardNavigationViewModel idCardVm)
        {
            OutputFormatEnum outputFormatEnum = idCardVm.IDCardParameter.OutputFormat.OutputFormatMode;
            // Text and Excel produce no image files, so image settings, name format and prefix are
            // disabled for them. Text_JPG and Excel_JPG still save images and keep these options
            // enabled.
            if (outputFormatEnum == OutputFormatEnum.Text || outputFormatEnum == OutputFormatEnum.Excel)
            {
                idCardVm.IsImageSettingOptionEnabled = idCardVm.IsNameFormatOptionEnabled = 
                    idCardVm.IsPrefixEnabled = false;
            }
            else
            {
                idCardVm.IsImageSettingOptionEnabled = idCardVm.IsNameFormatOptionEnabled =
                    idCardVm.IsPrefixEnabled = true;
            }
        }

        /// <summary>
        /// 切换了输出格式之后
        /// </summary>
        /// <param name="eventArg"></param>
        public static void SelectedOutputFormatChanged(EventCommandParameter eventArg)
        {
            IdCardNavigationViewModel iDCard = ViewModelLocator.GetInstance().IdCardNavigationViewModel;
            if (iDCard == null)
                return;

            // Listeners are told about the new format before the option states change for it.
            EventAggregator<OutputFormatChangedEventArg>.Instance.Publish(iDCard, new OutputFormatChangedEventArg()
            {
                OutputFormat = iDCard.IDCardParameter.OutputFormat.OutputFormatMode
            });

            SetEnabledByOutput(iDCard);
        }
        #endregion

        #region 图像设置
        /// <summary>
        /// Loads the image-effect options and restores "IDCard_Effect".
        /// </summary>
        public static void InitailizedImageSetting(IdCardNavigationViewModel idCardVm)
        {
            idCardVm.ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForIdCard);
            idCardVm.IDCardParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(idCardVm.ImageSettingOptionModels, "IDCard_Effect");
        }

        public static void SelectedImageSettingChanged(EventCommandParameter eventArg)
        {
            IdCardNavigationViewModel iDCard = ViewModelLocator.GetInstance().IdCardNavigationViewModel;
            if (iDCard == null)
                return;

            EventAggregator<ImageSettingChangedEventArg>.Instance.Publish(iDCard, new ImageSettingChangedEventArg
            {
                ImageSetting = iDCard.IDCardParameter.ImageSetting.ImageSettingMode
            });
        }
        #endregion

        #region 前缀名称
        public static void InitailizedPrefix(IdCardNavigationViewModel idCardVm)
        {
            // An empty or missing saved prefix falls back to "IMG_".
            idCardVm.IDCardParameter.Prefix = LastSettingHelper.ReadValue<string>("IDCard_Prefix");
            if (string.IsNullOrEmpty(idCardVm.IDCardParameter.Prefix))
                idCardVm.IDCardParameter.Prefix = "IMG_";
        }
        #endregion

        #region 名称和系列编号和文件名内容
        /// <summary>
        /// Loads the naming options and restores "IDCard_Names"; IDCardName and IDCardSN later make
        /// the worker name files from recognised fields.
        /// </summary>
        public static void InitailizedNameFormat(IdCardNavigationViewModel idCardVm)
        {
            idCardVm.NameFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<NameFormatOptionModel, NameFormatEnum>(App.SoftwareModel.NameFormatCollectionForIdCard);
            idCardVm.IDCardParameter.NameFormat = NavigationHelper.GetNameFormatOptionByKey(idCardVm.NameFormatOptionModels, "IDCard_Names");
        }
        #endregion

        #region 拍摄按钮
        /// <summary>
        /// 拍摄前的操作
        /// </summary>
        /// <param name="service"></param>
        /// <returns></returns>
        public static bool BeforeCapture(ServiceModel service, IdCardNavigationViewModel idCardVm)
        {
            // UpdateServiceModel receives the service by ref and may replace it. A false result
            // aborts the capture before any path or preview is created.
            if (!idCardVm.UpdateServiceModel(ref service))
                return false;

            // Gets the base record file name with no field count, such as "IDCARD.xls" for Excel.
            // CreateFolderPreview uses the same name for its placeholder preview.
            var identifyName = GetIdentifyName(service.OutputInfo.OutputFormat, service.IdentityFormat.IDCardTypeMode);
            //判断下是否之前EXCEL已经打开
            if (CheckedExcelIsOpen(idCardVm, identifyName))
                return false;
            // A new list is assigned instead of clearing the old one, because the previous list is
            // still owned by a queued entry in folderWaitProcessImage.
            folderPreviews = new List<string>();
            var outputFormat = service.OutputInfo.OutputFormat;
            // Cropping rectangles are set before the switch, because every branch adds one
            // destination path per rectangle in CroppingModel.ListRect.
            IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(service);
            switch (outputFormat)
            {
                case OutputFormatEnum.JPG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    service.IsImage = true;
                    break;
                // PDF output gets a temporary image per rectangle plus one GUID-named PDF in the
                // current folder. A single preview marked as processing stands for the whole PDF.
                // CreatePDFPreview later combines the images and moves the PDF to its final name.
                case OutputFormatEnum.PDF:
                    service.IsImage = false;
                    service.DstPath =
                        Path.Combine(idCardVm.FolderParameter.CurrentFolderPath,
                        Guid.NewGuid() + ".pdf");
                    foreach (MRectR item in service.CroppingModel.ListRect)
                    {
                        string dstTempFilePath = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                        service.DstPathList.Add(dstTempFilePath);
                    }

                    var pdfPreviewKey = PathHelper.GetItemKey();
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(pdfPreviewKey)
                    {
                        ItemPath = service.DstPath,
                        IsImage = false,
                        IsProcess = true
                    });

                    folderPreviews.Add(pdfPreviewKey);
                    break;
                // Text and Excel still need temporary images for recognition, but their only
                // preview is the record file.
                case OutputFormatEnum.Text:
                    foreach (MRectR item in service.CroppingModel.ListRect)
                    {
                        service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath));
                    }

                    CreateFolderPreview(folderPreviews, service, identifyName);
                    break;
                // The JPG previews are created first so that their keys fill indices 0 to N-1,
                // which the worker matches to DstPathList indices. IsImage is set back to true
                // because CreateFolderPreview clears it.
                case OutputFormatEnum.Text_JPG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    CreateFolderPreview(folderPreviews, service, identifyName);

                    service.IsImage = true;
                    break;
                case OutputFormatEnum.Excel:
                    foreach (MRectR item in service.CroppingModel.ListRect)
                    {
                        service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath));
                    }

                    CreateFolderPreview(folderPreviews, service, identifyName);
                    break;
                case OutputFormatEnum.Excel_JPG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    CreateFolderPreview(folderPreviews, service, identifyName);

                    service.IsImage = true;
                    break;
            }

            // Returning true lets the capture go ahead; DstPathList and folderPreviews now
            // describe every output this capture will produce.
            return true;
        }

        /// <summary>
        /// 创建图像预览
        /// </summary>
        /// <param name="folders">文件预览集合</param>
        /// <param name="service">拍摄对象</param>
        internal static void CreateJpgFolderPreview(List<string> folders, ServiceModel service)
        {
            // Adds one temporary destination path and one image preview key per cropping
            // rectangle. For example, two rectangles give two paths and two keys, in the same
            // order, so that preview key i belongs to DstPathList[i].
            foreach (MRectR item in service.CroppingModel.ListRect)
            {
                //生成一个新的带指定路径的临时文件，用于图像处理，因为Has是待处理集合（此时未创建文件），Dst是已经处理且已经保存文件
                string path = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                service.DstPathList.Add(path);

                var pdfPreviewKey = PathHelper.GetItemKey();
                folders.Add(pdfPreviewKey);
                EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(pdfPreviewKey)
                {
                    IsImage = true,
                    ModelType = 1
                });
            }
        }

        /// <summary>
        /// JPG预览+文本文件
        /// </summary>
        /// <param name="folders"></param>
        /// <param name="service"></param>
        /// <param name="desPath">本地存储的文件名称</param>
        internal static void CreateFolderPreview(List<string> folders, ServiceModel service, string desPath)
        {
            // Clears IsImage and stores the record path in ExcelName, then publishes a preview
            // that is not marked as processing. The record file is added to the folder view before
            // it exists.
            service.IsImage = false;
            string itemPath = Path.Combine(service.CurrentNavigationFolderPath, desPath);
            service.ExcelName = itemPath;//用于判断文件是否存在
            var textPreviewKey = PathHelper.GetItemKey();//生成文件预览key值，作为预览集合的Key值
            folders.Add(textPreviewKey);
            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(textPreviewKey)
            {
                IsImage = service.IsImage,
                IsProcess = false,
                ItemPath = itemPath,
                ModelType = 1
            });
        }

        /// <summary>
        /// 判断EXCEL是已经打开
        /// </summary>
        /// <param name="idCardVm"></param>
        /// <param name="fName"></param>
        private static bool CheckedExcelIsOpen(IdCardNavigationViewModel idCardVm, string fName)
        {
            // Only Excel outputs are checked. The candidates are the base workbook plus every
            // "<type>_*Model<ext>" file in the current folder. For "IDCARD.xls" the pattern is
            // "IDCARD_*Model.xls", which matches names such as "IDCARD_8Model.xls" that the worker
            // creates.
            bool isOpen = false;
            if (idCardVm.IDCardParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Excel
                || idCardVm.IDCardParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Excel_JPG)
            {
                var _excelService = ViewModelLocator.GetInstance().IExcelService;
                var excelNames = new List<string> { Path.Combine(idCardVm.FolderParameter.CurrentFolderPath, fName) };
                if (Directory.Exists(idCardVm.FolderParameter.CurrentFolderPath))
                    excelNames.AddRange(Directory.GetFiles(idCardVm.FolderParameter.CurrentFolderPath, Path.GetFileNameWithoutExtension(fName) + "_*Model" + Path.GetExtension(fName)));
                foreach (string excelName in excelNames)
                {
                    if (_excelService.ExcelIsExist(excelName))
                    {
                        try
                        {
                            // A file that exists but cannot be opened for reading counts as open
                            // elsewhere; the first such file shows the warning and stops the
                            // search.
                            File.OpenRead(excelName).Close();
                        }
                        catch
                        {
                            isOpen = true;
                            ShowDialogHelper.ShowExcelOpenWarn(GetIdentifyName(idCardVm.IDCardParameter.OutputFormat.OutputFormatMode, idCardVm.IDCardParameter.SelectedIDCardType.IDCardTypeMode));
                            break;
                        }
                    }
                }
            }

            // A true result makes BeforeCapture abort, so nothing is captured while a target
            // workbook is locked.
            return isOpen;
        }

        /// <summary>
        /// 点击开始拍摄按钮执行的操作
        /// </summary>
        /// <param name="obj"></param>
        public static void Photo(object obj)
        {
            // Capture runs through the view model's ExcuteAction with the ID-card parameters and
            // tool bar settings.
            IdCardNavigationViewModel idCardVm = obj as IdCardNavigationViewModel;
            idCardVm.ExcuteAction(idCardVm.Navigation,
                   idCardVm.IDCardParameter,
                   idCardVm.ToolBarParameter, null);
        }

        /// <summary>
        /// 判断是否可拍摄
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static bool CanPhoto(object arg)
        {
            // Capture is allowed only when the button flag is set, the view model's own check
            // passes and the region allows it; a null argument always gives false.
            if (arg == null)
                return false;
            IdCardNavigationViewModel idCardVm = arg as IdCardNavigationViewModel;
            return idCardVm.CaptureButtonIsEnable && idCardVm.CaptureButtonCanIsEnable() && idCardVm.IsButtonEnabledByRegion;
        }

        /// <summary>
        /// 拍摄
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="idCardVm"></param>
        /// <returns></returns>
        public static bool CaptureM(ServiceModel serviceModel, IdCardNavigationViewModel idCardVm)
        {
            // The capture button is disabled before the shot; AfterCapture enables it again in its
            // finally block.
            ApplicationHelper.Invoke(() =>
            {
                idCardVm.CaptureButtonIsEnable = false;
            });
            // The image is captured from the current main device straight to SrcPath; the worker
            // loads it from there later.
            return idCardVm.VideoManager.CaptureM(serviceModel.SrcPath, idCardVm.VideoManager.MainDeviceScene.CurrentDevice);
        }


        /// <summary>
        /// 拍摄后的操作
        /// </summary>
        /// <param name="service"></param>
        /// <param name="idCardVm"></param>
        public static void AfterCapture(ServiceModel service, IdCardNavigationViewModel idCardVm)
        {
            try
            {
                // A null service or Src returns at once, and the finally block still enables the
                // button again.
                if (service?.Src == null)
                    return;
                // A non-zero Src means the capture succeeded, so it is queued. A zero Src means it
                // failed, so every preview created in BeforeCapture is deleted on the dispatcher
                // thread.
                if (service?.Src != IntPtr.Zero)
                {
                    AddToWaitProcess(idCardVm, folderPreviews, service);
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        for (int i = 0; i < folderPreviews.Count; i++)
                        {
                            DeleteTempFolder(folderPreviews[i]);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                // The button is enabled again asynchronously, and the command requery makes
                // CanPhoto run again for the new state.
                ApplicationHelper.BeginInvoke(() =>
                {
                    idCardVm.CaptureButtonIsEnable = true;
                    System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                });
            }
        }

        /// <summary>
        /// 添加到待处理列表
        /// </summary>
        /// <param name="idCardVm"></param>
        /// <param name="folders"></param>
        /// <param name="service"></param>
        private static void AddToWaitProcess(IdCardNavigationViewModel idCardVm, List<string> folders, ServiceModel service)
        {
            // Both collections are changed under the same lock the worker uses. Adding a service
            // that is already in the dictionary fails, because a dictionary does not allow
            // duplicate keys.
            ApplicationHelper.Invoke(() =>
            {
                lock (folderWaitProcessPath)
                {
                    folderWaitProcessPath.Add(service.SrcPath);
                    folderWaitProcessImage.Add(service, folders);
                }
                // The worker starts only when it is idle. A running worker still finds the new
                // entry, because its loop checks the queue count again before each item.
                if (!idCardVm.FolderImageProcessThread.IsBusy)
                {
                    idCardVm.FolderImageProcessThread.RunWorkerAsync(idCardVm);
                }
            });
        }

        private static void SetCroppingRect(ServiceModel service)
        {
        }

        #endregion

        /// <summary>
        /// 拍摄后处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void FolderImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // Processes queued captures in order until the queue is empty or the application is
            // closing. The capture button stays disabled while each item is processed.
            var idCardVm = e.Argument as IdCardNavigationViewModel;
            while (folderWaitProcessPath.Count > 0 && !CommoMainViewModelService.SoftClosing)
            {
                ApplicationHelper.Invoke(() =>
                {
                    idCardVm.CaptureButtonIsEnable = false;
                });

                idCardVm.IsImageProcess = true;
                KeyValuePair<ServiceModel, List<string>> kvp = new KeyValuePair<ServiceModel, List<string>>();
                lock (folderWaitProcessPath)
                {
                    // The capture is found by the SrcPath at the head of the queue, so every
                    // queued path needs a matching dictionary entry, and the path is dequeued
                    // under the same lock.
                    kvp = folderWaitProcessImage.First(x => x.Key.SrcPath == folderWaitProcessPath[0]);
                    if (folderWaitProcessPath.Count > 0)
                        folderWaitProcessPath.RemoveAt(0);
                }
                ServiceModel serviceModel = kvp.Key;//服务对象
                List<string> folderModel = kvp.Value;//文件预览的Key值对象
                try
                {
                    // The image is loaded from disk, not taken from Src. INavigationBeforeProcess
                    // then prepares it using the current preview resolution.
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath);
                    //图片旋转

                    IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, idCardVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width, idCardVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height);
                    // Holds the recognised fields of the latest destination. name keeps the most
                    // recent name or number found, and the PDF step after the loop uses it.
                    Dictionary<string, string> collection = new Dictionary<string, string>();
                    var name = string.Empty;
                    for (int i = 0; i < serviceModel.DstPathList.Count; i++)
                    {
                        ApplicationHelper.Invoke(() =>
                        {
                            // The begin event is sent only while a preview key exists for this
                            // index. For example, Excel with two rectangles has two destination
                            // paths but one preview key, so the event is sent for i = 0 only.
                            if (i < folderModel.Count)//如果预览集合小于List个数，则执行预览Begin事件
                                EventAggregator<FolderBeginItemProcessEventArg>.Instance.Publish(null, new FolderBeginItemProcessEventArg(folderModel[i]));
                        });
                        //图片处理
                        IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, i);

                        //按照原始路径保存图片
                        ImageProcessHelper.SaveImage(serviceModel.DstPathList[i], serviceModel.DstList[i], serviceModel.xDPI, serviceModel.yDPI);

                        // Recognition runs only when the output needs records or the file name
                        // comes from card fields; see CheckIdentify.
                        if (CheckIdentify(serviceModel.OutputInfo))
                        {
                            //保存完文件之后，进行图片处理/重命名文件等操作
                            string tempFilePath = Path.Combine(serviceModel.CurrentNavigationFolderPath, GetIdentifyName(serviceModel.OutputInfo.OutputFormat, serviceModel.IdentityFormat.IDCardTypeMode));
                            collection = ViewModelLocator.GetInstance().IIDCardRecogniseService.Recognise(serviceModel.IdentityFormat.IDCardIndex, serviceModel.DstPathList[i]);
                            // IsCollectionInvalid returns false for empty or incomplete results,
                            // so an incomplete result shows a warning and no record or rename
                            // happens for this destination.
                            if (!IsCollectionInvalid(collection))
                                ShowDialogHelper.ShowWarnMessage();
                            else if (IsRepair(collection) && (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF))
                                ShowDialogHelper.ShowWarnMessage();
                            else
                            {
                                // The record file name includes the number of recognised fields.
                                // For example, an ID card with 8 fields in Excel gives
                                // "IDCARD_8Model.xls", so cards with different field sets go to
                                // different files.
                                string filePath = Path.Combine(serviceModel.CurrentNavigationFolderPath,
                                   GetIdentifyName(serviceModel.OutputInfo.OutputFormat, serviceModel.IdentityFormat.IDCardTypeMode, collection.Count));
                                if (IsExcelOrText(serviceModel.OutputInfo.OutputFormat))
                                {
                                    // The placeholder preview is deleted by path, and a preview
                                    // for the real record file is added, so the folder view shows
                                    // one entry per record file.
                                    ApplicationHelper.Invoke(() =>
                                    {
                                        //先删除文件集合，以便Excel，text预览不会造成重复（个数问题）
                                        EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = tempFilePath });

                                        //加入excel文件预览
                                        FolderAddItemEventArg folderTextEventArgs = new FolderAddItemEventArg(null);
                                        folderTextEventArgs.InitalizationWhenExistFile(filePath, false);
                                        EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, folderTextEventArgs);
                                    });
                                }

                                if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text_JPG)
                                    IDCardRecogniseService.CreateText(filePath);
                                else if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel_JPG)
                                {
                                    // A new workbook is created only when none exists, so later
                                    // captures with the same field count add rows to the same
                                    // file.
                                    if (!File.Exists(filePath))
                                        IDCardRecogniseService.CreateExcel(filePath, new Dictionary<string, string>());
                                }

                                // The default final file name is used unless a recognised name or
                                // number is found. In that case the recognised value replaces the
                                // file name part of the path.
                                var itemPath = PathHelper.GetFinalFilePath(serviceModel);
                                var fName = Path.GetFileNameWithoutExtension(itemPath);
                                if (serviceModel.OutputInfo.NameFormat == NameFormatEnum.IDCardName)
                                {
                                    name = GetIDName(serviceModel.IdentityFormat.IDCardTypeMode, collection);
                                    if (!string.IsNullOrEmpty(name))
                                        itemPath = itemPath.Replace(fName, name);
                                }
                                else if (serviceModel.OutputInfo.NameFormat == NameFormatEnum.IDCardSN)
                                {
                                    name = GetIDNumber(serviceModel.IdentityFormat.IDCardTypeMode, collection);
                                    if (!string.IsNullOrEmpty(name))
                                        itemPath = itemPath.Replace(fName, name);
                                }

                                // The path goes through CreateNewNameIsExistSameFileName before it
                                // is recorded or written.
                                itemPath = PathHelper.CreateNewNameIsExistSameFileName(itemPath);

                                // The record row stores itemPath as its image reference, so the
                                // renaming above must happen first.
                                if (IsExcelOrText(serviceModel.OutputInfo.OutputFormat))
                                    ViewModelLocator.GetInstance().IIDCardRecogniseService.AppendData(filePath, itemPath, serviceModel.OutputInfo.OutputFormat, collection);

                                // This is true for JPG, Text_JPG and Excel_JPG, whose enum names
                                // contain "jpg". Only these write a final image here, under
                                // preview key i.
                                if (serviceModel.OutputInfo.OutputFormat.ToString().ToLower().Contains(OutputFormatEnum.JPG.ToString().ToLower()))
                                {
                                    UpdateFolderView(i, itemPath, folderModel[i], serviceModel);
                                }
                            }
                        }
                        else if (serviceModel.OutputInfo.OutputFormat != OutputFormatEnum.PDF)
                        {
                            var itemPath = PathHelper.GetFinalFilePath(serviceModel);
                            UpdateFolderView(i, itemPath, folderModel[i], serviceModel);
                        }

                        // This per-index end event is sent only when the capture has more than one
                        // preview key.
                        ApplicationHelper.Invoke(() =>
                        {
                            //只有预览有两个（JPG与PDF）的情况下才会触发事件
                            if (i < folderModel.Count && folderModel.Count > 1)
                                EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderModel[i]));
                        });
                    }

                    // After all pages are saved, a PDF capture is combined into one document.
                    if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF)
                    {
                        ExcuteWhenPDFOutPut(serviceModel, name, idCardVm);
                    }

                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                    // After an error the worker moves on to the next capture; the finally block
                    // still cleans up the failed one.
                    continue;
                }
                finally
                {
                    // The entry leaves the dictionary first. Saving the source, disposing and
                    // clearing memory then run on a separate task so the loop can go on.
                    RemoveWaitProcessList(serviceModel);
                    Task.Factory.StartNew(() =>
                    {
                        SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                        serviceModel.Dispose();
                        User32Helper.ClearMemory();
                    });

                    ApplicationHelper.Invoke(() =>
                    {
                        // An end event is sent for every preview key of the capture, so no preview
                        // stays in the processing state, even after a failure.
                        folderModel.ForEach(x => EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(x)));
                        idCardVm.CaptureButtonIsEnable = true;
                    });
                }
            }
            // IsImageProcess is cleared only once the queue is empty or the application is
            // closing.
            idCardVm.IsImageProcess = false;
        }

        /// <param name="serviceModel"></param>
        /// <param name="fName"></param>
        /// <param name="iDCardVm"></param>
        private static void ExcuteWhenPDFOutPut(ServiceModel serviceModel, string fName, IdCardNavigationViewModel iDCardVm)
        {
            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF)
            {
                if (!string.IsNullOrEmpty(fName))
                {
                    CreatePDFPreview(iDCardVm, serviceModel, fName);
                }
                else if (serviceModel.OutputInfo.NameFormat != NameFormatEnum.IDCardName && serviceModel.OutputInfo.NameFormat != NameFormatEnum.IDCardSN)
                {
                    CreatePDFPreview(iDCardVm, serviceModel, fName);
                }
                else
                {
                    ApplicationHelper.Invoke(() =>
                    {
                        EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null)
                        {
                            ItemPath = serviceModel.DstPath
                        });
                    });
                }
            }
        }

        /// <summary>
        /// Combines DstPathList into the PDF at DstPath with the quality set for the compression
        /// type. Only when that succeeds is the file moved to its final name and the preview
        /// replaced.
        /// </summary>
        private static void CreatePDFPreview(IdCardNavigationViewModel iDCardVm, ServiceModel serviceModel, string fName)
        {
            if (PdfTifCreateHelper.PDF_Image_Create(serviceModel.DstPathList, serviceModel.DstPath, ExportApplictionHelper.Instance.SetPDFQuality(serviceModel.CompressionType)))
            {
                string destPath = string.Empty;
                string extension = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(serviceModel.OutputInfo.OutputFormat);
                // For field-based naming, the recognised value plus the output extension forms the
                // name in the current folder. Otherwise the name is built from prefix, naming
                // format and output format.
                if (serviceModel.OutputInfo.NameFormat == NameFormatEnum.IDCardName || serviceModel.OutputInfo.NameFormat == NameFormatEnum.IDCardSN)
                {
                    string fullPath = Path.Combine(iDCardVm.FolderParameter.CurrentFolderPath, fName + "." + extension);
                    destPath = PathHelper.CreateNewNameIsExistSameFileName(fullPath);
                }
                else
                {
                    destPath = PathHelper.CreateFileFullPath(iDCardVm.FolderParameter.CurrentFolderPath,
                                 iDCardVm.IDCardParameter.Prefix,
                                 iDCardVm.IDCardParameter.NameFormat.NameFormatMode,
                                 iDCardVm.IDCardParameter.OutputFormat.OutputFormatMode,
                                 extension, false);
                }

                // Any preview already listed under the destination path is removed before the
                // move, so the view does not show the file twice.
                ApplicationHelper.Invoke(() =>
                {
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null)
                    {
                        ItemPath = destPath
                    });
                });

                FileHelper.Move(serviceModel.DstPath, destPath);

                // The preview of the temporary GUID path is replaced by one built from the moved
                // file.
                ApplicationHelper.Invoke(() =>
                {
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null)
                    {
                        ItemPath = serviceModel.DstPath
                    });

                    FolderAddItemEventArg pdfEventArgs = new FolderAddItemEventArg(null);
                    pdfEventArgs.InitalizationWhenExistFile(destPath, false);
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, pdfEventArgs);

                });
            }
        }

        /// <summary>
        /// 增加预览图片
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newPath"></param>
        /// <param name="folderKey"></param>
        /// <param name="serviceModel"></param>
        internal static void UpdateFolderView(int index, string newPath, string folderKey, ServiceModel serviceModel)
        {
            IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(serviceModel.DstList[index], newPath, serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);

            ApplicationHelper.Invoke(() =>
            {
                EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folderKey)
                { ItemPath = newPath });

                EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null,
                new FolderEndItemProcessEventArg(folderKey, true));
            });
        }

        /// <summary>
        /// 检测是否含有补办章
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        internal static bool IsRepair(Dictionary<string, string> collection)
        {
            if (collection == null || collection.Count < 1)
                return false;

            if (collection.Keys.Any(s => s == "签发机关"))
                return true;

            return false;
        }

        /// <summary>
        /// 判断识别出来的内容是否合法(姓名或者姓，名；身份证号码或者证件号码内容任一为空都不合法)
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        internal static bool IsCollectionInvalid(Dictionary<string, string> collection)
        {
            if (collection == null || collection.Count < 1)
                return false;

            if ((collection.Keys.Any(s => s == "姓名") && collection.First(s => s.Key == "姓名").Value.Length < 1) ||
                (collection.Keys.Any(s => s.Contains("姓")) && collection.First(s => s.Key.Contains("姓")).Value.Length < 1) ||
                (collection.Keys.Any(s => s.Contains("名")) && collection.First(s => s.Key.Contains("名")).Value.Length < 1) ||
                (collection.Keys.Any(s => s == "身份证号码") && collection.First(s => s.Key == "身份证号码").Value.Length < 1) ||
                (collection.Keys.Any(s => s == "证件号码") && collection.First(s => s.Key == "证件号码").Value.Length < 1))
                return false;

            return true;
        }

        /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="iDCardTypeMode"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        private static string GetIDName(IDCardTypeEnum iDCardTypeMode, Dictionary<string, string> collection)
        {
            var name = string.Empty;
            switch (iDCardTypeMode)
            {
                case IDCardTypeEnum.DLC:
                    break;
                case IDCardTypeEnum.IDCARD:
                    if (collection.Keys.Contains("姓名"))
                        return
                            collection.First(s => s.Key == "姓名").Value;
                    break;
                case IDCardTypeEnum.PCN:
                    if (collection.Keys.Any(s => s.Contains("姓")) && collection.Keys.Any(s => s.Contains("名")))
                        return collection.First(s => s.Key.Contains("姓")).Value
                            + collection.First(s => s.Key.Contains("名")).Value;
                    break;
                case IDCardTypeEnum.VAT:
                    break;
                case IDCardTypeEnum.VLC:
                    break;
                case IDCardTypeEnum.None:
                    break;
                default:
                    break;
            }
            return name;
        }

        /// <summary>
        /// 获取序列号
        /// </summary>
        /// <param name="iDCardTypeMode"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        private static string GetIDNumber(IDCardTypeEnum iDCardTypeMode, Dictionary<string, string> collection)
        {
            var SN = string.Empty;
            switch (iDCardTypeMode)
            {
                case IDCardTypeEnum.DLC:
                    break;
                case IDCardTypeEnum.IDCARD:
                    if (collection.Keys.Contains("身份证号码"))
                        return collection.First(s => s.Key == "身份证号码").Value;
                    break;
                case IDCardTypeEnum.PCN:
                    if (collection.Keys.Contains("证件号码"))
                        return
                            collection.First(s => s.Key == "证件号码").Value;
                    break;
                case IDCardTypeEnum.VAT:
                    break;
                case IDCardTypeEnum.VLC:
                    break;
                case IDCardTypeEnum.None:
                    break;
            }

            return SN;
        }

        /// <summary>
        /// 根据身份证类型获取名称
        /// </summary>
        /// <param name="outputFormatEnum"></param>
        /// <param name="iDCardTypeEnum"></param>
        /// <param name="dicCount"></param>
        /// <returns></returns>
        internal static string GetIdentifyName(OutputFormatEnum outputFormatEnum, IDCardTypeEnum iDCardTypeEnum, int dicCount = 0)
        {
            if (outputFormatEnum == OutputFormatEnum.Excel || outputFormatEnum == OutputFormatEnum.Excel_JPG)
            {
                if (dicCount <= 0)
                    return iDCardTypeEnum.ToString() + ".xls";
                else
                {
                    return iDCardTypeEnum.ToString() + "_" + dicCount.ToString() + "Model.xls";
                }
            }
            else if (outputFormatEnum == OutputFormatEnum.Text || outputFormatEnum == OutputFormatEnum.Text_JPG)
            {
                if (dicCount <= 0)
                    return iDCardTypeEnum.ToString() + ".txt";
                else
                {
                    return iDCardTypeEnum.ToString() + "_" + dicCount.ToString() + "Model.txt";
                }
            }
            else
            {
                if (dicCount <= 0)
                    return iDCardTypeEnum.ToString() + ".txt";
                else
                {
                    return iDCardTypeEnum.ToString() + "_" + dicCount.ToString() + "Model.txt";
                }
            }
        }

        /// <summary>
        /// True for the four formats that write recognised data to a record file.
        /// </summary>
        private static bool IsExcelOrText(OutputFormatEnum outputFormatEnum)
        {
            return outputFormatEnum == OutputFormatEnum.Excel
                || outputFormatEnum == OutputFormatEnum.Excel_JPG
                || outputFormatEnum == OutputFormatEnum.Text
                || outputFormatEnum == OutputFormatEnum.Text_JPG;
        }

        /// <summary>
        /// Recognition is needed when a record file is written or when the file name comes from the
        /// card name or number.
        /// </summary>
        internal static bool CheckIdentify(ServiceOutputImageModel serviceOutputImageModel)
        {
            if (IsExcelOrText(serviceOutputImageModel.OutputFormat) || serviceOutputImageModel.NameFormat == NameFormatEnum.IDCardName
                || serviceOutputImageModel.NameFormat == NameFormatEnum.IDCardSN)
                return true;
            return false;
        }

        /// <summary>
        /// 安全删除处理过的对象
        /// </summary>
        /// <param name="serviceModel">服务对象</param>
        internal static void RemoveWaitProcessList(ServiceModel serviceModel)
        {
            // Uses the same lock as the queue so the dictionary is never changed during a lookup
            // in DoWork.
            lock (folderWaitProcessPath)
                folderWaitProcessImage.Remove(serviceModel);
        }

        /// <summary>
        /// 删除临时文件
        /// </summary>
        /// <param name="itemKey">删除的项目Key</param>
        private static void DeleteTempFolder(string itemKey)
        {
            // Removes a preview by its key; AfterCapture uses it to drop the previews of a failed
            // capture.
            EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(itemKey));
        }
    }
}
