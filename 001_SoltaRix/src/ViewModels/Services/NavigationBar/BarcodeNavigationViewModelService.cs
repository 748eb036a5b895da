/*
 * Drives the barcode capture mode: static helpers set up the barcode view model's option lists
 * from stored settings, react to option changes, and run each captured image through recognition
 * and output. A capture goes through BeforeCapture, then Capture or CaptureM, then AfterCapture.
 * BeforeCapture fills the service model's destination paths and publishes placeholder folder
 * items. AfterCapture queues the model with those placeholder keys. One BackgroundWorker drains
 * the queue: it loads the image, preprocesses it, recognises codes per crop, saves, and writes
 * image, text, Excel or PDF output before disposing the model. All state is static and shared by
 * every view model instance: the queue, the last placeholder keys, the logo cache and the view
 * model used by timed capture.
 */
namespace SoltaRix.ViewModels.Services.NavigationBar
{
    using SoltaRix.Converters;
    using SoltaRix.Enums;
    using SoltaRix.EventHandlers.Folder;
    using SoltaRix.EventHandlers.Navigation;
    using SoltaRix.EventHandlers.NavigationBar;
    using SoltaRix.EventHandlers.TempFile;
    using SoltaRix.Helpers;
    using SoltaRix.Helpers.CmImage;
    using SoltaRix.Helpers.Export;
    using SoltaRix.Helpers.ImageManager;
    using SoltaRix.Models;
    using SoltaRix.Models.NavigationBar;
    using SoltaRix.Models.Navigation;
    using SoltaRix.Models.Services;
    using SoltaRix.Services;
    using SoltaRix.Services.Navigation;
    using SoltaRix.ViewModels.NavigationBar;
    using SoltaRix.ViewModels.VideoManager;
    using SoltaRix.Views;
    using LanleVel.MVVM.Framework;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// The barcode navigation view model service.
    /// </summary>
    public class BarcodeNavigationViewModelService
    {
        #region Field

        /// <summary>
        /// The folder wait process path.
        /// </summary>
        private static List<string> folderWaitProcessPath = new List<string>();

        /// <summary>
        /// The folder wait process image.
        /// </summary>
        private static Dictionary<ServiceModel, List<string>> folderWaitProcessImage = new Dictionary<ServiceModel, List<string>>();

        /// <summary>
        /// The dic file type icon.
        /// </summary>
        public static Dictionary<string, BitmapImage> _dicFileTypeIcon = new Dictionary<string, BitmapImage>();

        /// <summary>
        /// The tmp vm.
        /// </summary>
        private static BarcodeNavigationViewModel tmpVm = null;

        /// <summary>
        /// The folder previews.
        /// </summary>
        private static List<string> folderPreviews = new List<string>();

        #endregion

        #region Methods

        /// <summary>
        /// The intialied rect.
        /// </summary>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        public static void InitialiedRect(BarcodeNavigationViewModel barcodeVm)
        {
            // Restores the stored preview size and the four barcode frame corners, which
            // WriteLastSetting saves under the same Barcode_ keys. InitilizationBarcodeRect is
            // called only after all ten values are assigned.
            barcodeVm.VideoParameter.LastSettingHeight = LastSettingHelper.ReadValue<double>("Key_Software_PreviewHeight");
            barcodeVm.VideoParameter.LastSettingWidth = LastSettingHelper.ReadValue<double>("Key_Software_PreviewWidth");
            barcodeVm.VideoParameter.BarcodeLeftTopPointX = LastSettingHelper.ReadValue<double>("Barcode_LeftTopX");
            barcodeVm.VideoParameter.BarcodeLeftTopPointY = LastSettingHelper.ReadValue<double>("Barcode_LeftTopY");
            barcodeVm.VideoParameter.BarcodeLeftBottomPointX = LastSettingHelper.ReadValue<double>("Barcode_LeftBottomX");
            barcodeVm.VideoParameter.BarcodeLeftBottomPointY = LastSettingHelper.ReadValue<double>("Barcode_LeftBottomY");
            barcodeVm.VideoParameter.BarcodeRightTopPointX = LastSettingHelper.ReadValue<double>("Barcode_RightTopX");
            barcodeVm.VideoParameter.BarcodeRightTopPointY = LastSettingHelper.ReadValue<double>("Barcode_RightTopY");
            barcodeVm.VideoParameter.BarcodeRightBottomPointX = LastSettingHelper.ReadValue<double>("Barcode_RightBottomX");
            barcodeVm.VideoParameter.BarcodeRightBottomPointY = LastSettingHelper.ReadValue<double>("Barcode_RightBottomY");
            barcodeVm.VideoParameter.InitilizationBarcodeRect();
        }

        /// <summary>
        /// The initaliazed prefix.
        /// </summary>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        public static void InitailizedPrefix(BarcodeNavigationViewModel barcodeVm)
        {
            // Reads the prefix written by WriteLastSetting. A null or empty stored value falls
            // back to IMG_, so an empty prefix is never kept across a restart.
            barcodeVm.BarcodeParameter.Prefix = LastSettingHelper.ReadValue<string>("Barcode_Prefix");
            if (string.IsNullOrEmpty(barcodeVm.BarcodeParameter.Prefix))
            {
                barcodeVm.BarcodeParameter.Prefix = "IMG_";
            }
        }

        /// <summary>
        /// The initialized model.
        /// </summary>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        public static void InitializedModel(BarcodeNavigationViewModel barcodeVm)
        {
            // Navigation is set to Barcode before InitModel is called.
            barcodeVm.Navigation = NavigationEnum.Barcode;
            barcodeVm.InitModel();

            // One new BarcodeParameterModel is shared by three references: BarcodeParameter,
            // NavigationParameter and the toolbar's NavigationParameterModel. The rest of this
            // class reads and writes it through BarcodeParameter or NavigationParameter
            // interchangeably, so replacing only one of these references later would split the
            // settings apart.
            barcodeVm.BarcodeParameter = new BarcodeParameterModel();
            barcodeVm.NavigationParameter = barcodeVm.BarcodeParameter;
            barcodeVm.ToolBarParameter.NavigationParameterModel = barcodeVm.BarcodeParameter;

            // The worker is created and its DoWork handler attached once per model.
            // AddToWaitProcess starts it, with the view model as argument, whenever it is idle.
            // Cancellation is enabled on the worker, but the DoWork loop runs until the shared
            // queue is empty.
            barcodeVm.FolderImageProcessThread = new BackgroundWorker();
            barcodeVm.FolderImageProcessThread.DoWork += FolderImageProcessThread_DoWork;
            barcodeVm.FolderImageProcessThread.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// The folder image process thread_ do work.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void FolderImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // The view model arrives through RunWorkerAsync in AddToWaitProcess. The loop
            // re-checks the shared path queue on each pass, so images queued while one is being
            // processed are handled by the same worker run rather than by a second one.
            BarcodeNavigationViewModel barVm = e.Argument as BarcodeNavigationViewModel;
            while (folderWaitProcessPath.Count > 0)
            {
                // Set on every pass and cleared only after the loop ends, so the busy flag stays
                // true across back-to-back captures.
                barVm.IsImageProcess = true;
                KeyValuePair<ServiceModel, List<string>> serviceBarcode;
                // folderWaitProcessPath is the lock for both queues; AddToWaitProcess and
                // RemoveWaitProcessList take the same lock. The head path is matched to its
                // service model by SrcPath and then dequeued. The dictionary entry stays until
                // RemoveWaitProcessList runs in the finally block.
                lock (folderWaitProcessPath)
                {
                    serviceBarcode = folderWaitProcessImage.First(x => x.Key.SrcPath == folderWaitProcessPath[0]);
                    if (folderWaitProcessPath.Count > 0)
                    {
                        folderWaitProcessPath.RemoveAt(0);
                    }
                }

                // Key is the model to process. Value is its list of placeholder keys from
                // BeforeCapture, which for image outputs are indexed like DstPathList.
                ServiceModel serviceModel = serviceBarcode.Key;
                List<string> folderModel = serviceBarcode.Value;
                try
                {
                    // Loads the captured file, then the resolved INavigationBeforeProcess prepares
                    // the model using the main device's current preview resolution. The loop below
                    // runs once per DstPathList entry, which BeforeCapture filled with one path
                    // per crop rectangle, and indexes DstList with the same counter.
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                    IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, barVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width, barVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height, false);
                    List<string> barcodes = new List<string>();
                    for (int i = 0; i < (serviceModel.DstPathList).Count; i++)
                    {
                        // The begin event for placeholder i is published on the UI thread only
                        // when a key exists for that index. A PDF capture has one key for several
                        // crops, so crops after the first publish nothing here.
                        ApplicationHelper.Invoke(() =>
                        {
                         if (i < folderModel.Count)
                            {
                                EventAggregator<FolderBeginItemProcessEventArg>.Instance.Publish(null, new FolderBeginItemProcessEventArg(folderModel[i]));
                            }
                        });

                        // Recognition runs on the i-th image before it is post-processed and
                        // saved. barcodes is overwritten on each pass, so after the loop it holds
                        // only the last crop's codes, and that list is what
                        // BarcodeExcuteWhenPDFOutPut receives.
                        barcodes = BarcodeRecognize(serviceModel, barVm.BarcodeParameter.BarcodeScan.ScanMode, serviceModel.DstList[i]);

                        // Post-processing and saving happen for every crop whether or not a code
                        // was found. The file saved at DstPathList[i] is what the PDF merge in
                        // CreatePDFPreview reads.
                        IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, i, 0);
                        ImageProcessHelper.SaveImage(serviceModel.DstPathList[i], serviceModel.DstList[i], serviceModel.xDPI, serviceModel.yDPI);
                        // Picks the placeholder key for this crop and falls back to the first key
                        // when there are fewer keys than crops. Example: a PDF capture with three
                        // crop rectangles has one key, so i = 2 gives tempI = 0 and all three
                        // crops report against that single item.
                        int tempI = i;
                        if (folderModel.Count <= i)
                        {
                            tempI = 0;
                        }

                        // When no code is found, the crop goes to NoBarcodeExcute. Found codes go
                        // to BarcodeExcute for every format except PDF, whose output is built once
                        // after the loop. When recognition is skipped, BarcodeRecognize returns
                        // one empty string rather than an empty list, so that case also lands in
                        // BarcodeExcute.
                        if (barcodes.Count == 0)
                        {
                            NoBarcodeExcute(serviceModel, folderModel[tempI]);
                        }
                        else if (serviceModel.OutputInfo.OutputFormat != OutputFormatEnum.PDF)
                        {
                            BarcodeExcute(barcodes, serviceModel, i, folderModel[tempI]);
                        }

                        // This end event is sent only for captures with several keys. The finally
                        // block publishes an end event for every key in any case.
                        ApplicationHelper.Invoke(() =>
                        {
                            if (i < folderModel.Count && folderModel.Count > 1)
                            {
                                EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderModel[i], false));
                            }
                        });
                    }

                    // Runs once per service model after all crops. It does nothing unless the
                    // output is PDF and the last crop's list is non-empty.
                    BarcodeExcuteWhenPDFOutPut(serviceModel, barcodes, barVm);
                }
                catch (Exception ex)
                {
                    // A failure while processing one image is logged, and the loop moves on to the
                    // next queued image; the finally block still cleans up.
                    LanleVel.Log.LogHelper.LogError(ex);
                }
                finally
                {
                    // Cleanup runs on success and on failure. The model leaves the shared
                    // dictionary under the lock. Its source path is handed to SaveImageHelper and
                    // the model is disposed on a separate task, so the worker does not wait for
                    // that. Every placeholder key then gets a final end event on the UI thread.
                    RemoveWaitProcessList(serviceModel);

                    Task.Factory.StartNew(() =>
                    {
                        SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                        serviceModel.Dispose();
                        User32Helper.ClearMemory();
                    });

                    ApplicationHelper.Invoke(() =>
                    {
                        folderModel.ForEach(x =>
                        {
                            EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(x, false));
                        });
                    });
                }
            }

            // Cleared only once the queue has been drained.
            barVm.IsImageProcess = false;
        }

        /// <summary>
        /// The init file type icon dictionary.
        /// </summary>
        internal static void InitFileTypeIconDictionary()
        {
            // Fills the logo cache once; later calls return at once because the dictionary is no
            // longer empty. SetLogo reads it with the indexer, so this must run first, or the
            // lookup throws KeyNotFoundException.
            if (_dicFileTypeIcon.Count != 0)
            {
                return;
            }

            #region add

            // WPF pack URIs into a referenced resource assembly. Keys are enum member names, which
            // match the ToString lookups in SetLogo.
            string tPath = "pack://application:,,,/ShopResource;component/Images/Schemes/";
            Uri barCodeUri = new Uri(tPath + "barcodescheme.png", UriKind.RelativeOrAbsolute);
            _dicFileTypeIcon.Add(BarCodeFormatEnum.D1Barcode.ToString(), new BitmapImage(barCodeUri));
            Uri qrCodeUri = new Uri(tPath + "QRLogo.png", UriKind.RelativeOrAbsolute);
            _dicFileTypeIcon.Add(BarCodeFormatEnum.D2Barcode.ToString(), new BitmapImage(qrCodeUri));
            Uri urlLogoUri = new Uri(tPath + "URLAccessLogo.png", UriKind.RelativeOrAbsolute);
            _dicFileTypeIcon.Add(BarcodeScanEnum.URLAccess.ToString(), new BitmapImage(urlLogoUri));
            #endregion
        }

        /// <summary>
        /// The set logo.
        /// </summary>
        /// <param name="barcodeNavigationViewModel">
        /// The barcode navigation view model.
        /// </param>
        public static void SetLogo(BarcodeNavigationViewModel barcodeNavigationViewModel)
        {
            // URL access mode takes precedence: in that mode the URL logo is shown whatever the 1D
            // or 2D choice. Otherwise the logo follows the barcode format. Both branches read the
            // one shared parameter model, once through NavigationParameter and once through
            // BarcodeParameter.
            if (barcodeNavigationViewModel.NavigationParameter.BarcodeScan.ScanMode == BarcodeScanEnum.URLAccess)
            {
                barcodeNavigationViewModel.SechemeLogoIcon = _dicFileTypeIcon[BarcodeScanEnum.URLAccess.ToString()];
            }
            else
            {
                barcodeNavigationViewModel.SechemeLogoIcon = _dicFileTypeIcon[barcodeNavigationViewModel.BarcodeParameter.BarcodeFormat.BarCodeFormat.ToString()];
            }
        }

        /// <summary>
        /// The barcode excute when pdf out put.
        /// </summary>
        /// <param name="serviceModel">
        /// The service model.
        /// </param>
        /// <param name="barcodes">
        /// The barcodes.
        /// </param>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        private static void BarcodeExcuteWhenPDFOutPut(ServiceModel serviceModel, List<string> barcodes, BarcodeNavigationViewModel barcodeVm)
        {
            // An empty list means nothing to do. This runs after the per-crop loop, where an empty
            // list has already gone through NoBarcodeExcute.
            if (barcodes.Count <= 0)
            {
                return;
            }

            string firstBarcode = barcodes[0];
            // For PDF output, a non-empty first code, or any naming mode other than BarCode,
            // builds the PDF. An empty first code with BarCode naming leaves no name to use: no
            // PDF is written, and the folder item for the GUID-named path from BeforeCapture is
            // removed instead.
            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF)
            {
                if (!string.IsNullOrEmpty(firstBarcode))
                {
                    CreatePDFPreview(barcodeVm, serviceModel, firstBarcode);
                }
                else
                {
                    if (serviceModel.OutputInfo.NameFormat != NameFormatEnum.BarCode)
                    {
                        CreatePDFPreview(barcodeVm, serviceModel, firstBarcode);
                    }
                    else
                    {
                        // The path removed is the GUID-named PDF path set in BeforeCapture; the
                        // temp crop images are not touched here.
                        ApplicationHelper.Invoke(() => { EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = serviceModel.DstPath }); });
                    }
                }
            }
        }

        /// <summary>
        /// The get excel title list.
        /// </summary>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        private static List<string> GetExcelTitleList()
        {
            List<string> listTitle = new List<string>();
            // A setting of 1 takes the column titles from the current language package; any other
            // value uses fixed English titles. Both branches give the same five columns in the
            // same order: barcode, image file, hyperlink, date, time.
            if (App.SoftwareModel.IsExcelTitleLanguage == 1)
            {
                listTitle.Add(LanguageHelper.CurrentPackage["Key_Excel_Title_Barcode"]);
                listTitle.Add(LanguageHelper.CurrentPackage["Key_Excel_Title_ImageFile"]);
                listTitle.Add(LanguageHelper.CurrentPackage["Key_Excel_Title_Hyperlink"]);
                listTitle.Add(LanguageHelper.CurrentPackage["Key_Excel_Title_Date"]);
                listTitle.Add(LanguageHelper.CurrentPackage["Key_Excel_Title_Time"]);
            }
            else
            {
                listTitle = new List<string>() { "Barcode Value", "Image File", "Hyperlink", "Date", "Time" };
            }

            return listTitle;
        }

        /// <summary>
        /// The barcode excute.
        /// </summary>
        /// <param name="barcodes">
        /// The barcodes.
        /// </param>
        /// <param name="serviceModel">
        /// The service model.
        /// </param>
        /// <param name="processIndex">
        /// The process index.
        /// </param>
        /// <param name="itemKey">
        /// The item key.
        /// </param>
        private static void BarcodeExcute(List<string> barcodes, ServiceModel serviceModel, int processIndex, string itemKey)
        {
            // Only reached with at least one code, so barcodes[0] exists. The first code names the
            // image file, while every code is written to the text or Excel list.
            string firstBarcode = barcodes[0];
            switch (serviceModel.OutputInfo.OutputFormat)
            {
                // Image outputs write this crop to a file named after the first code, or by the
                // model's name format, and update the crop's placeholder.
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.BMP:
                case OutputFormatEnum.PNG:
                     CreateJpgFolderPreview(serviceModel, firstBarcode, processIndex, itemKey);
                    break;
                // Writes each distinct code to Barcode_List.txt in the capture's folder, creating
                // the file first when it is missing.
                case OutputFormatEnum.Text:
                    foreach (var item in barcodes)
                    {
                        AppentText(serviceModel.CurrentNavigationFolderPath, item);
                    }

                    break;
                // One row per code in Barcode_List.xls, sheet BarcodeSheet, with an empty image
                // path. The title list is rebuilt for each row.
                case OutputFormatEnum.Excel:
                    foreach (var item in barcodes)
                    {
                        FileHelper.AppentExcel(serviceModel.CurrentNavigationFolderPath, item, string.Empty, "Barcode_List.xls", "BarcodeSheet", GetExcelTitleList());
                    }

                    break;
                // The image is written first so that its final path can be passed with each Excel
                // row. Example: codes A and B with image path P give two calls, (A, P) and (B, P).
                case OutputFormatEnum.Excel_JPG:
                    string desPath = CreateJpgFolderPreview(serviceModel, firstBarcode, processIndex, itemKey);

                    foreach (var item in barcodes)
                    {
                        FileHelper.AppentExcel(serviceModel.CurrentNavigationFolderPath, item, desPath, "Barcode_List.xls", "BarcodeSheet", GetExcelTitleList());
                    }

                    break;
                // Image first, then one text entry per code. Unlike Excel_JPG, the image path is
                // not passed on.
                case OutputFormatEnum.Text_JPG:
                    CreateJpgFolderPreview(serviceModel, firstBarcode, processIndex, itemKey);
                    foreach (var item in barcodes)
                    {
                        AppentText(serviceModel.CurrentNavigationFolderPath, item);
                    }

                    break;
            }
        }

        /// <summary>
        /// The no barcode excute.
        /// </summary>
        /// <param name="serviceModel">
        /// The service model.
        /// </param>
        /// <param name="itemKey">
        /// The item key.
        /// </param>
        private static void NoBarcodeExcute(ServiceModel serviceModel, string itemKey)
        {
            // For JPG, Excel_JPG and Text_JPG, this crop's placeholder item is removed from the
            // folder view on the UI thread.
            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.JPG || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel_JPG || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text_JPG)
            {
                ApplicationHelper.Invoke(() =>
                {
                    DeleteTempFolder(itemKey);
                });
            }

            // The list formats still make sure Barcode_List.xls or Barcode_List.txt exists, even
            // though no entry is appended for this crop.
            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel_JPG || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel)
            {
                IExcelService excelService = ViewModelLocator.GetInstance().IExcelService;
                FileHelper.CreateExcelFolderWhenNotExist(serviceModel.CurrentNavigationFolderPath, excelService, "Barcode_List.xls", "BarcodeSheet", GetExcelTitleList());
            }

            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text_JPG || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text)
            {
                ITextService textService = ViewModelLocator.GetInstance().ITextService;
                CreateTxtFolderWhenNotExist(serviceModel.CurrentNavigationFolderPath, textService);
            }

            #region Modified 2016.2.22
            // The warning helper is called once for each crop that yields no code.
            ShowDialogHelper.ShowWarnMessage();
            #endregion
        }

        /// <summary>
        /// The barcode recognize.
        /// </summary>
        /// <param name="serviceModel">The service model.</param>
        /// <param name="barScan"> The bar scan.</param>
        /// <param name="pathPtr">The path ptr.</param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        internal static List<string> BarcodeRecognize(ServiceModel serviceModel, BarcodeScanEnum barScan, IntPtr pathPtr)
        {
            // Maps the model's settings to the recogniser's integer flags. The type flag is 1 for
            // 2D codes and 0 otherwise. The scan flag is 1 for single barcode and 0 for any other
            // mode.
            List<string> barcodes = new List<string>();
            int clibarcodeType = 0;
            if (serviceModel.BarcodeType == BarCodeFormatEnum.D2Barcode)
            {
                clibarcodeType = 1;
            }

            int cliscanMode = 0;
            if (serviceModel.BarcodeScanModel == BarcodeScanEnum.SingleBarcode)
            {
                cliscanMode = 1;
            }

            // Recognition is skipped for plain JPG, PDF, PNG and BMP output unless files are named
            // by barcode. In that case the list gets one empty string, so callers treat the crop
            // as having a code. Example: PNG with DateTime naming returns a list holding only an
            // empty string, while Text output always calls the recogniser.
            if ((serviceModel.OutputInfo.OutputFormat != OutputFormatEnum.JPG && serviceModel.OutputInfo.OutputFormat != OutputFormatEnum.PDF && serviceModel.OutputInfo.OutputFormat != OutputFormatEnum.PNG && serviceModel.OutputInfo.OutputFormat != OutputFormatEnum.BMP) || serviceModel.OutputInfo.NameFormat == NameFormatEnum.BarCode)
            {
                // The recogniser gets the crop image from DstList as a pointer, together with the
                // two flags computed above, and returns the codes as a list of strings.
                barcodes = ViewModelLocator.GetInstance().IBarCodeRecognize.CodeRecognize(pathPtr, clibarcodeType, cliscanMode);
            }
            else
            {
                barcodes.Add(string.Empty);
            }

            // Drops repeated codes, so a code seen twice in one image is written only once to text
            // or Excel.
            barcodes = barcodes.Distinct().ToList();

            // In URL access mode, each distinct code that passes CheckURL is opened through
            // ShellHelpers.StartProcess, one process per URL, before the list is returned.
            if (barScan == BarcodeScanEnum.URLAccess)
            {
                foreach (var tempBarcode in barcodes)
                {
                    if (ApplicationHelper.CheckURL(tempBarcode))
                    {
                        ShellHelpers.StartProcess(tempBarcode);
                    }
                }
            }

            return barcodes;
        }

        /// <summary>
        /// The create txt folder when not exist.
        /// </summary>
        /// <param name="currentFolderPath">
        /// The current folder path.
        /// </param>
        /// <param name="textService">
        /// The text service.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private static bool CreateTxtFolderWhenNotExist(string currentFolderPath, ITextService textService)
        {
            // Returns true when Barcode_List.txt already exists or when CreateText reports
            // success. AppentText appends only on true. It creates the file, not a folder.
            bool isExist = true;
            string txtPath = System.IO.Path.Combine(currentFolderPath, "Barcode_List.txt");
            if (!textService.TextIsExist(txtPath))
            {
                isExist = textService.CreateText(txtPath);
            }

            return isExist;
        }

        /// <summary>
        /// The create pdf preview.
        /// </summary>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        /// <param name="serviceModel">
        /// The service model.
        /// </param>
        /// <param name="firstBarcode">
        /// The first barcode.
        /// </param>
        private static void CreatePDFPreview(BarcodeNavigationViewModel barcodeVm, ServiceModel serviceModel, string firstBarcode)
        {
            // Merges the saved crop images in DstPathList into the GUID-named PDF at DstPath, at a
            // quality derived from the compression type. Nothing below runs if the merge returns
            // false.
            if (PdfTifCreateHelper.PDF_Image_Create(serviceModel.DstPathList, serviceModel.DstPath, ExportApplictionHelper.Instance.SetPDFQuality(serviceModel.CompressionType)))
            {
                string destPath = string.Empty;
                string extentionName = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(serviceModel.OutputInfo.OutputFormat, false);
                // Barcode naming uses the sanitised first code plus the format's extension in the
                // view's current folder, passed through CreateNewNameIsExistSameFileName. Other
                // modes build the name from the view's prefix, name format and output format.
                if (serviceModel.OutputInfo.NameFormat == NameFormatEnum.BarCode)
                {
                    string filePath = Path.Combine(barcodeVm.FolderParameter.CurrentFolderPath, GetBarcodeFileName(firstBarcode) + "." + extentionName);
                    destPath = PathHelper.CreateNewNameIsExistSameFileName(filePath);
                }
                else
                {
                    destPath = PathHelper.CreateFileFullPath(barcodeVm.FolderParameter.CurrentFolderPath, barcodeVm.BarcodeParameter.Prefix, barcodeVm.BarcodeParameter.NameFormat.NameFormatMode, barcodeVm.BarcodeParameter.OutputFormat.OutputFormatMode, extentionName, false);
                }

                // The steps run in this order. First, any folder item already shown at the final
                // path is removed. Then the file is moved from the GUID path. Finally, the GUID
                // item is removed and an item for the final path is added. All view updates run on
                // the UI thread.
                ApplicationHelper.Invoke(() => { EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = destPath }); });

                FileHelper.Move(serviceModel.DstPath, destPath);

                ApplicationHelper.Invoke(() =>
                {
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = serviceModel.DstPath });

                    FolderAddItemEventArg eventArgs = new FolderAddItemEventArg((string)null);
                    eventArgs.InitalizationWhenExistFile(destPath, false);

                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, eventArgs);
                });
            }
        }

        /// <summary>
        /// Gets a file name from the barcode text, replacing characters that cannot appear in a file name.
        /// </summary>
        /// <param name="barcode">
        /// The barcode.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private static string GetBarcodeFileName(string barcode)
        {
            // Null and empty are returned unchanged. Otherwise each character the platform forbids
            // in file names becomes an underscore, and the length stays the same. Example on
            // Windows: A/B:1 becomes A_B_1.
            if (string.IsNullOrEmpty(barcode))
            {
                return barcode;
            }

            char[] invalidChars = Path.GetInvalidFileNameChars();
            return new string(barcode.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// The delete temp folder.
        /// </summary>
        /// <param name="itemKey">
        /// The item key.
        /// </param>
        private static void DeleteTempFolder(string itemKey)
        {
            // The argument is a placeholder key from PathHelper.GetItemKey, not a file path.
            EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(itemKey));
        }

        /// <summary>
        /// The initialized Timing.
        /// </summary>
        /// <param name="barcodeVm">
        /// The barcode VM.
        /// </param>
        public static void InitializedTiming(BarcodeNavigationViewModel barcodeVm)
        {
            // Options come from the configured timing collection. The stored Barcode_Timing mode
            // is chosen when it is in that list; otherwise the first option is used. Button
            // visibility is then set to match.
            barcodeVm.TimingOptionModels = ContextMenuHelper.GetContextMenuCollection<TimingOptionModel, TimingEnum>(App.SoftwareModel.TimingOptionCollectionForBarcode);

            var timingOption = barcodeVm.TimingOptionModels.FirstOrDefault(x => x.TimingMode == LastSettingHelper.ReadValue<TimingEnum>("Barcode_Timing"));
            if (timingOption != null)
            {
                barcodeVm.NavigationParameter.Timing = timingOption;
            }
            else
            {
                barcodeVm.NavigationParameter.Timing = barcodeVm.TimingOptionModels.FirstOrDefault();
            }

            SetCaptureButtonStatus(barcodeVm);
        }

        /// <summary>
        /// The selected timing changed.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        public static void SelectedTimingChanged(EventCommandParameter obj)
        {
            // The view model arrives as the command parameter.
            SetCaptureButtonStatus(obj.Parameter as BarcodeNavigationViewModel);
        }

        /// <summary>
        /// The set capture button status.
        /// </summary>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        private static void SetCaptureButtonStatus(BarcodeNavigationViewModel barcodeVm)
        {
            // Auto timing shows the timing panel with its start button and hides the single-shot
            // capture button. Stop stays hidden until BarcodeStartTimingCommand swaps it in. Any
            // other mode shows only the capture button.
            if (barcodeVm.NavigationParameter.Timing.TimingMode == TimingEnum.Auto)
            {
                barcodeVm.BarcodeTimingVisibility = Visibility.Visible;
                barcodeVm.BarcodeStartTimingVisibility = Visibility.Visible;
                barcodeVm.BarcodeStopTimingVisibility = Visibility.Collapsed;
                barcodeVm.BarcodeCaptureVisibility = Visibility.Collapsed;
            }
            else
            {
                barcodeVm.BarcodeTimingVisibility = Visibility.Collapsed;
                barcodeVm.BarcodeStartTimingVisibility = Visibility.Collapsed;
                barcodeVm.BarcodeStopTimingVisibility = Visibility.Collapsed;
                barcodeVm.BarcodeCaptureVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The barcode start timing command.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        public static void BarcodeStartTimingCommand(object obj)
        {
            BarcodeNavigationViewModel barcodeViewModel = obj as BarcodeNavigationViewModel;
            // IsTiming is set before publishing, so listeners receive IsBegin true. The view model
            // is kept in tmpVm because AutoCaptureCallBack gets only the two counters.
            barcodeViewModel.IsTiming = true;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = barcodeViewModel.IsTiming });
            barcodeViewModel.BarcodeStartTimingVisibility = Visibility.Collapsed;
            barcodeViewModel.BarcodeStopTimingVisibility = Visibility.Visible;
            tmpVm = barcodeViewModel;
            // Starts automatic capture timing on the video manager, with AutoCaptureCallBack as
            // the progress callback.
            barcodeViewModel.VideoManager.StartAutoCaptureTiming(0, 3, AutoCaptureCallBack, false);
        }

        /// <summary>
        /// The barcode stop timing command.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        public static void BarcodeStopTimingCommand(object obj)
        {
            BarcodeNavigationViewModel barcodeViewModel = obj as BarcodeNavigationViewModel;
            // Uses the same stop path as StopTiming, with the view model taken from the command
            // parameter.
            StopTiming(barcodeViewModel);
        }

        /// <summary>
        /// The stop timing.
        /// </summary>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        public static void StopTiming(BarcodeNavigationViewModel barcodeVm)
        {
            // Returns early when no timing is running, so stop can be called repeatedly. Otherwise
            // it publishes the end of capture, resets progress to 0, swaps the start and stop
            // buttons back, and stops auto capture on the current device.
            if (!barcodeVm.IsTiming)
            {
                return;
            }

            barcodeVm.IsTiming = false;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = barcodeVm.IsTiming });
            EventAggregator<TempFileProcessValueChangedEventArg>.Instance.Publish(null, new TempFileProcessValueChangedEventArg() { ProcessValue = 0 });
            barcodeVm.BarcodeStartTimingVisibility = Visibility.Visible;
            barcodeVm.BarcodeStopTimingVisibility = Visibility.Collapsed;
            DeviceOpManager.StopAutoCaptureTiming(barcodeVm.VideoManager.MainDeviceScene.CurrentDevice);
        }

        /// <summary>
        /// The auto capture call back.
        /// </summary>
        /// <param name="curValue">
        /// The cur value.
        /// </param>
        /// <param name="totalValue">
        /// The total value.
        /// </param>
        private static void AutoCaptureCallBack(int curValue, int totalValue)
        {
            // Forwards each tick's current and total counts to the resolved ITimingCapture,
            // together with the view model stored by BarcodeStartTimingCommand. tmpVm is not
            // cleared on stop and keeps the last started view model.
            IocContainer.Resolve<ITimingCapture>().TimingCapture(curValue, totalValue, tmpVm);
        }

        /// <summary>
        /// The remove wait process list.
        /// </summary>
        /// <param name="serviceModel">
        /// The service model.
        /// </param>
        private static void RemoveWaitProcessList(ServiceModel serviceModel)
        {
            // Runs under the same lock as enqueueing and dequeueing. The path queue entry was
            // already removed when the worker took it.
            lock (folderWaitProcessPath)
            {
                folderWaitProcessImage.Remove(serviceModel);
            }
        }

        /// <summary>
        /// The create jpg folder preview.
        /// </summary>
        /// <param name="serviceModel">
        /// The service model.
        /// </param>
        /// <param name="barcode">
        /// The barcode.
        /// </param>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <param name="folderPreviewKey">
        /// The folder preview key.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private static string CreateJpgFolderPreview(ServiceModel serviceModel, string barcode, int index, string folderPreviewKey)
        {
            // The output name depends on naming mode and code type. BarCode naming with a 2D code
            // switches the shared OutputInfo to DateTime naming, which then applies to this
            // model's later crops as well. With a 1D code, the sanitised code plus extension is
            // used in the capture's folder. Other modes use PathHelper.GetFinalFilePath.
            string desPath = string.Empty;
            if (serviceModel.OutputInfo.NameFormat == NameFormatEnum.BarCode)
            {
                if (serviceModel.BarcodeType == BarCodeFormatEnum.D2Barcode)
                {
                    serviceModel.OutputInfo.NameFormat = NameFormatEnum.DateTime;
                    desPath = PathHelper.GetFinalFilePath(serviceModel, false, false);
                }
                else
                {
                    string extentionName = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(serviceModel.OutputInfo.OutputFormat, false);
                    string filePath = Path.Combine(serviceModel.CurrentNavigationFolderPath, GetBarcodeFileName(barcode) + "." + extentionName);
                    desPath = PathHelper.CreateNewNameIsExistSameFileName(filePath);
                }
            }
            else
            {
                desPath = PathHelper.GetFinalFilePath(serviceModel, false, false);
            }

            // An existing file at the chosen path is deleted before writing. Its folder item is
            // removed synchronously on the UI thread and its cached icon is dropped, so the view
            // keeps no stale entry or icon.
            if (File.Exists(desPath))
            {
                File.Delete(desPath);
                Application.Current.Dispatcher.Invoke(new Action(() =>
               {
                   EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = desPath });
               }), null);
                FileToIconConverter.GetInstance().DeleteValue(desPath);
            }

            // Writes this index's crop to the final path in the chosen format, using the model's
            // DPI.
            IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(serviceModel.DstList[index], desPath, serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);

            // BeginInvoke queues the view update without waiting: the crop's placeholder gets the
            // final path and is marked ended with true. The caller gets desPath at once, for use
            // in Excel rows.
            Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
            {
                EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folderPreviewKey) { ItemPath = desPath });
                EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderPreviewKey, true));
            }),
                null);
            
            return desPath;
        }

        /// <summary>
        /// The initialized cropping.
        /// </summary>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        public static void InitializedCropping(BarcodeNavigationViewModel barcodeVm)
        {
            // Options come from the configured cropping collection. IOptionContent may adjust them
            // according to configuration, and the stored Barcode_Crop choice is then picked by
            // key.
            barcodeVm.CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(App.SoftwareModel.CroppingCollectionForBarcode);
            IocContainer.Resolve<IOptionContent>().GetAutomaticDesktopCroppingByConfig(barcodeVm.CroppingOptionModels);
            barcodeVm.BarcodeParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(barcodeVm.CroppingOptionModels, "Barcode_Crop");
        }

        /// <summary>
        /// The selected cropping changed.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        public static void SelectedCroppingChanged(EventCommandParameter obj)
        {
            BarcodeNavigationViewModel barcodeVm = obj.Parameter as BarcodeNavigationViewModel;
            // Changes made by a hotkey are not republished. Otherwise the new mode is published as
            // a manual cropping change.
            CroppingEnum cropping = barcodeVm.NavigationParameter.Cropping.CroppingMode;
            if (!barcodeVm.IsHotKey)
            {
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs() { Cropping = cropping });
            }
        }

        /// <summary>
        /// The initialized scan.
        /// </summary>
        /// <param name="barcodeNavigationViewModel">
        /// The barcode navigation view model.
        /// </param>
        public static void InitializedScan(BarcodeNavigationViewModel barcodeNavigationViewModel)
        {
            // Same pattern as timing: the stored Barcode_Scan mode is used when it is in the
            // configured list; otherwise the first option is used.
            barcodeNavigationViewModel.ScanOptionModels = ContextMenuHelper.GetContextMenuCollection<BarcodeScanOptionModel, BarcodeScanEnum>(App.SoftwareModel.ScanOptionForBarcode);

            var scanOption = barcodeNavigationViewModel.ScanOptionModels.FirstOrDefault(x => x.ScanMode == LastSettingHelper.ReadValue<BarcodeScanEnum>("Barcode_Scan"));
            if (scanOption != null)
            {
                barcodeNavigationViewModel.NavigationParameter.BarcodeScan = scanOption;
            }
            else
            {
                barcodeNavigationViewModel.NavigationParameter.BarcodeScan = barcodeNavigationViewModel.ScanOptionModels.FirstOrDefault();
            }
        }

        /// <summary>
        /// The selected scan changed.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        public static void SelectedScanChanged(EventCommandParameter obj)
        {
            BarcodeNavigationViewModel barcodeVm = obj.Parameter as BarcodeNavigationViewModel;
            // Hotkey-driven changes return before the logo update and the scan event.
            if (barcodeVm.IsHotKey)
            {
                return;
            }

            SetLogo(barcodeVm);
            if (barcodeVm.BarcodeParameter.BarcodeScan.ScanMode == BarcodeScanEnum.URLAccess)
            {
                barcodeVm.CroppingIsEnabled = false;
            }
            else
            {
                barcodeVm.CroppingIsEnabled = false;
            }

            // Published with the view model as sender, after the logo has been refreshed.
            EventAggregator<BarcodeScanChangedEventArg>.Instance.Publish(barcodeVm, new BarcodeScanChangedEventArg() { Scan = barcodeVm.BarcodeParameter.BarcodeScan.ScanMode });
        }

        /// <summary>
        /// The barcode scan changed.
        /// </summary>
        /// <param name="scan">
        /// The scan.
        /// </param>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        public static void BarcodeScanChanged(BarcodeScanEnum scan, BarcodeNavigationViewModel barcodeVm)
        {
            // Adjusts the shared video view's overlays for the new mode. Single barcode hides all
            // overlays, shows only the barcode frame and clears the cropping style. Multi barcode
            // re-enables cropping, reapplies the chosen cropping mode and hides the frame. URL
            // access hides all overlays and clears cropping.
            VideoViewModel videoViewModel = ViewModelLocator.GetInstance().VideoViewModel;
            VideoParameterModel videoParameterModel = videoViewModel.VideoParameter;
            switch (scan)
            {
                case BarcodeScanEnum.SingleBarcode:
                    barcodeVm.CroppingIsEnabled = false;
                    videoParameterModel.HiddenAll();
                    videoParameterModel.BarcodeCroppingVisibility = Visibility.Visible;
                    videoViewModel.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.None);
                    break;
                case BarcodeScanEnum.MultiBarcode:
                    barcodeVm.CroppingIsEnabled = true;
                    VideoViewModelService.CroppingChanged(barcodeVm.BarcodeParameter.Cropping.CroppingMode, videoViewModel);
                    videoParameterModel.BarcodeCroppingVisibility = Visibility.Hidden;
                    break;
                case BarcodeScanEnum.URLAccess:
                    barcodeVm.CroppingIsEnabled = false;
                    videoParameterModel.HiddenAll();
                    videoViewModel.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.None);
                    break;
            }

            // The URL rectangle is shown only for a 2D code in URL access mode. The check is made
            // only while the video view's parameter is a barcode model; otherwise its visibility
            // is left as it was.
            if (videoViewModel.NavigationParameter is BarcodeParameterModel)
            {
                BarcodeParameterModel barcodeModel = videoViewModel.NavigationParameter as BarcodeParameterModel;
                if (barcodeModel.BarcodeFormat.BarCodeFormat == BarCodeFormatEnum.D2Barcode && barcodeModel.BarcodeScan.ScanMode == BarcodeScanEnum.URLAccess)
                {
                    videoViewModel.VideoParameter.URLRectVisibility = Visibility.Visible;
                }
                else
                {
                    videoViewModel.VideoParameter.URLRectVisibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// The init the image setting.
        /// </summary>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        public static void InitailizedImageSetting(BarcodeNavigationViewModel barcodeVm)
        {
            barcodeVm.ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForBarcode);
            // An empty stored Barcode_Effect selects the first option; otherwise the option is
            // found by that key.
            if (string.IsNullOrEmpty(LastSettingHelper.ReadValue<string>("Barcode_Effect")))
            {
                barcodeVm.BarcodeParameter.ImageSetting = barcodeVm.ImageSettingOptionModels.FirstOrDefault();
            }
            else
            {
                barcodeVm.BarcodeParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(barcodeVm.ImageSettingOptionModels, "Barcode_Effect");
            }
        }

        /// <summary>
        /// The output format changed.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        public static void OutputFormatChanged(EventCommandParameter obj)
        {
            BarcodeNavigationViewModel barcodeVm = obj.Parameter as BarcodeNavigationViewModel;
            SetOutputInfoIsEnable(barcodeVm, barcodeVm.NavigationParameter.OutputFormat.OutputFormatMode);
        }

        /// <summary>
        /// The set output info is enable.
        /// </summary>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        /// <param name="outputFormatMode">
        /// The output format mode.
        /// </param>
        private static void SetOutputInfoIsEnable(BarcodeNavigationViewModel barcodeVm, OutputFormatEnum outputFormatMode)
        {
            // Image and PDF outputs, including the two combined formats, enable the prefix and
            // name-format controls. Text and Excel disable them, since those outputs write only
            // list files. TIF, PDF_Searchable, PDF_Text and Word leave both flags unchanged.
            switch (outputFormatMode)
            {
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.BMP:
                case OutputFormatEnum.PNG:
                case OutputFormatEnum.PDF:
                case OutputFormatEnum.Excel_JPG:
                case OutputFormatEnum.Text_JPG:
                    barcodeVm.PrefixNameIsEnabled = true;
                    barcodeVm.NameFormatIsEnabled = true;
                    break;
                case OutputFormatEnum.Text:
                case OutputFormatEnum.Excel:
                    barcodeVm.PrefixNameIsEnabled = false;
                    barcodeVm.NameFormatIsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// The initialized bar code format.
        /// </summary>
        /// <param name="barcodeNavigationViewModel">
        /// The barcode navigation view model.
        /// </param>
        public static void InitializedBarCodeFormat(BarcodeNavigationViewModel barcodeNavigationViewModel)
        {
            // There are two fixed options, 1D then 2D, so when no stored Barcode_BarcodeFormat
            // matches, the fallback is 1D.
            barcodeNavigationViewModel.BarCodeFormatOptionModels = new System.Collections.ObjectModel.ObservableCollection<BarcodeFormatOptionModel>();
            barcodeNavigationViewModel.BarCodeFormatOptionModels.Add(new BarcodeFormatOptionModel() { BarCodeFormat = BarCodeFormatEnum.D1Barcode, DisplayKey = "BARCODE1DKEY" });
            barcodeNavigationViewModel.BarCodeFormatOptionModels.Add(new BarcodeFormatOptionModel() { BarCodeFormat = BarCodeFormatEnum.D2Barcode, DisplayKey = "BARCODE2DKEY" });

            var barcodeFormatOption = barcodeNavigationViewModel.BarCodeFormatOptionModels.FirstOrDefault(x => x.BarCodeFormat == LastSettingHelper.ReadValue<BarCodeFormatEnum>("Barcode_BarcodeFormat"));

            if (barcodeFormatOption != null)
            {
                barcodeNavigationViewModel.BarcodeParameter.BarcodeFormat = barcodeFormatOption;
            }
            else
            {
                barcodeNavigationViewModel.BarcodeParameter.BarcodeFormat = barcodeNavigationViewModel.BarCodeFormatOptionModels.FirstOrDefault();
            }

            // NameFormatOptionModels and ScanOptionModels must already be built, because
            // SetNameFormatItemIsEnable and SetUrl iterate them. For a 2D format, barcode naming
            // is disabled; SetUrl then sets the URL access option to match the format.
            if (barcodeNavigationViewModel.BarcodeParameter.BarcodeFormat.BarCodeFormat == BarCodeFormatEnum.D2Barcode)
            {
                SetNameFormatItemIsEnable(barcodeNavigationViewModel);
            }

            SetUrl(barcodeNavigationViewModel);
        }

        /// <summary>
        /// The bar code format changed.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        public static void BarCodeFormatChanged(EventCommandParameter obj)
        {
            BarcodeNavigationViewModel barcodeNavigationViewModel = obj.Parameter as BarcodeNavigationViewModel;
            SetLogo(barcodeNavigationViewModel);
            switch (barcodeNavigationViewModel.BarcodeParameter.BarcodeFormat.BarCodeFormat)
            {
                case BarCodeFormatEnum.D1Barcode:
                    // 1D codes do not allow URL access: a selected URL mode falls back to the
                    // first scan option, and every naming option is enabled again.
                    if (barcodeNavigationViewModel.BarcodeParameter.BarcodeScan.ScanMode == BarcodeScanEnum.URLAccess)
                    {
                        barcodeNavigationViewModel.BarcodeParameter.BarcodeScan = barcodeNavigationViewModel.ScanOptionModels.First();
                    }

                    foreach (var nameFormatItem in barcodeNavigationViewModel.NameFormatOptionModels)
                    {
                        nameFormatItem.ItemIsEnable = true;
                    }

                    break;
                case BarCodeFormatEnum.D2Barcode:
                    // 2D codes cannot name files. BarCode naming moves to index 1, which
                    // InitailizedNameFormat fills with Number, and the BarCode option is then
                    // disabled.
                    if (barcodeNavigationViewModel.NavigationParameter.NameFormat.NameFormatMode == NameFormatEnum.BarCode)
                    {
                        barcodeNavigationViewModel.NavigationParameter.NameFormat = barcodeNavigationViewModel.NameFormatOptionModels[1];
                    }

                    SetNameFormatItemIsEnable(barcodeNavigationViewModel);
                    break;
            }

            SetUrl(barcodeNavigationViewModel);
        }

        /// <summary>
        /// The set name format item is enable.
        /// </summary>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        public static void SetNameFormatItemIsEnable(BarcodeNavigationViewModel barcodeVm)
        {
            // Disables only the BarCode naming option; the other options keep their state.
            // BarCodeFormatChanged enables them all again for 1D.
            foreach (var nameFormatItem in barcodeVm.NameFormatOptionModels)
            {
                if (nameFormatItem.NameFormatMode == NameFormatEnum.BarCode)
                {
                    nameFormatItem.ItemIsEnable = false;
                }
            }
        }

        /// <summary>
        /// The initailized output format.
        /// </summary>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        public static void InitailizedOutputFormat(BarcodeNavigationViewModel barcodeVm)
        {
            // Options come from the configured output list, and the stored Barcode_Output choice
            // is picked by key. The prefix and name controls are then set for that format.
            barcodeVm.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForBarcode);
            barcodeVm.BarcodeParameter.OutputFormat = NavigationHelper.GetOutputOptionByKey(barcodeVm.OutputFormatOptionModels, "Barcode_Output");
            SetOutputInfoIsEnable(barcodeVm, barcodeVm.BarcodeParameter.OutputFormat.OutputFormatMode);
        }

        /// <summary>
        /// The initalization name format.
        /// </summary>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        public static void InitailizedNameFormat(BarcodeNavigationViewModel barcodeVm)
        {
            // The order is fixed: BarCode, Number, DateTime. BarCodeFormatChanged relies on index
            // 1 being Number.
            barcodeVm.NameFormatOptionModels = new System.Collections.ObjectModel.ObservableCollection<NameFormatOptionModel>
                                         {
                                             new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.BarCode, DisplayKey = "Key_NamedBy_BarCode" },
                                             new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.Number, DisplayKey = "Key_NamedBy_Serial" },
                                             new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.DateTime, DisplayKey = "Key_NamedBy_DateTime" }
                                         };
            barcodeVm.BarcodeParameter.NameFormat = NavigationHelper.GetNameFormatOptionByKey(barcodeVm.NameFormatOptionModels, "Barcode_Names");
        }

        /// <summary>
        /// The set url.
        /// </summary>
        /// <param name="barcodeNavigationViewModel">
        /// The barcode navigation view model.
        /// </param>
        private static void SetUrl(BarcodeNavigationViewModel barcodeNavigationViewModel)
        {
            // Acts only when the configured scan list offers URL access. With 1D codes, that
            // option is disabled and, if selected, replaced by the first scan option. With 2D
            // codes it is enabled.
            if (barcodeNavigationViewModel.ScanOptionModels.Any(s => s.ScanMode == BarcodeScanEnum.URLAccess))
            {
                if (barcodeNavigationViewModel.BarcodeParameter.BarcodeFormat.BarCodeFormat == BarCodeFormatEnum.D1Barcode)
                {
                    barcodeNavigationViewModel.ScanOptionModels.First(s => s.ScanMode == BarcodeScanEnum.URLAccess).ItemIsEnable = false;
                    if (barcodeNavigationViewModel.BarcodeParameter.BarcodeScan.ScanMode == BarcodeScanEnum.URLAccess)
                    {
                        barcodeNavigationViewModel.BarcodeParameter.BarcodeScan = barcodeNavigationViewModel.ScanOptionModels.First();
                    }
                }
                else
                {
                    barcodeNavigationViewModel.ScanOptionModels.First(s => s.ScanMode == BarcodeScanEnum.URLAccess).ItemIsEnable = true;
                }
            }
        }

        /// <summary>
        /// The capture command.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        public static void CaptureCommand(object obj)
        {
            BarcodeNavigationViewModel barcodeViewModel = obj as BarcodeNavigationViewModel;
            // Passes the mode, the shared parameter model and the toolbar parameter to
            // ExcuteAction, with null as the last argument.
            barcodeViewModel.ExcuteAction(barcodeViewModel.Navigation, barcodeViewModel.NavigationParameter, barcodeViewModel.ToolBarParameter, null);
        }

        /// <summary>
        /// The before capture.
        /// </summary>
        /// <param name="service">
        /// The service.
        /// </param>
        /// <param name="barcodeVm">
        /// The barcode VM.
        /// </param>
        /// <returns> The <see cref="bool"/>. </returns>
        public static bool BeforeCapture(ServiceModel service, BarcodeNavigationViewModel barcodeVm)
        {
            // A false result from UpdateServiceModel stops the capture before any destination path
            // or placeholder is set up.
            if (!barcodeVm.UpdateServiceModel(ref service))
            {
                return false;
            }

            #region Modified 2016.2.23
            // Capture is refused, after a warning naming Barcode_List.xls, while
            // CheckedExcelIsOpen reports that file as open.
            if (barcodeVm.CheckedExcelIsOpen(barcodeVm, "Barcode_List.xls"))
            {
                ShowDialogHelper.ShowExcelOpenWarn("Barcode_List.xls");
                return false;
            }
            #endregion
            // A fresh list is made each time, so a list already queued by an earlier AfterCapture
            // is left unchanged. This capture's AfterCapture reads the static list, so each
            // BeforeCapture must be paired with its AfterCapture before the next one starts.
            folderPreviews = new List<string>();
            OutputFormatEnum tempType = service.OutputInfo.OutputFormat;

            // The factory sets the crop rectangles before the switch. Each per-crop loop below
            // runs over CroppingModel.ListRect, giving one destination per rectangle.
            IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(service);

            switch (tempType)
            {
                // Image outputs get one temp path and one placeholder per crop; IsImage marks the
                // model as image output.
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.BMP:
                case OutputFormatEnum.PNG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    service.IsImage = true;
                    break;
                // PDF gives a single GUID-named file in the current folder, built from one temp
                // image per crop, with one placeholder marked as in process. CreatePDFPreview
                // later moves it to its final name. Example: three crops give three DstPathList
                // entries but only one key.
                case OutputFormatEnum.PDF:
                    service.IsImage = false;
                    service.DstPath = Path.Combine(barcodeVm.FolderParameter.CurrentFolderPath, Guid.NewGuid() + ".pdf");
                    foreach (var rect in service.CroppingModel.ListRect)
                    {
                        string dstPath = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                        service.DstPathList.Add(dstPath);
                    }

                    string folderKey = PathHelper.GetItemKey();
                    // The item is published with the GUID path and IsProcess set; CreatePDFPreview
                    // later removes it and adds a new item for the final path.
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(folderKey) { ItemPath = service.DstPath, IsImage = false, IsProcess = true });
                    folderPreviews.Add(folderKey);
                    break;
                // Text and Excel build temp paths from the navigation and child path rather than
                // the source path, and add one preview item for the list file.
                case OutputFormatEnum.Text:
                    foreach (var rect in service.CroppingModel.ListRect)
                    {
                        service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath));
                    }

                    barcodeVm.CreateFolderPreview(folderPreviews, service, "Barcode_List.txt");
                    break;
                // Combined formats add the crop placeholders first and the list-file preview after
                // them. folderPreviews therefore starts with the crop keys in crop order, which
                // the worker's index i relies on.
                case OutputFormatEnum.Text_JPG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    barcodeVm.CreateFolderPreview(folderPreviews, service, "Barcode_List.txt");
                    service.IsImage = true;
                    break;
                case OutputFormatEnum.Excel:
                    foreach (var rect in service.CroppingModel.ListRect)
                    {
                        service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath));
                    }

                    barcodeVm.CreateFolderPreview(folderPreviews, service, "Barcode_List.xls");
                    break;
                case OutputFormatEnum.Excel_JPG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    barcodeVm.CreateFolderPreview(folderPreviews, service, "Barcode_List.xls");
                    service.IsImage = true;
                    break;
                // These formats set up no destinations here, and capture still proceeds with an
                // empty DstPathList.
                case OutputFormatEnum.TIF:
                case OutputFormatEnum.PDF_Searchable:
                case OutputFormatEnum.PDF_Text:
                case OutputFormatEnum.Word:
                    break;
            }

            return true;
        }

        /// <summary>
        /// The capture.
        /// </summary>
        /// <param name="srcPath">
        /// The src path.
        /// </param>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool Capture(string srcPath, BarcodeNavigationViewModel barcodeVm)
        {
            // Capture takes a file path. CaptureM passes the model's source path and the main
            // scene's current device.
            return barcodeVm.VideoManager.Capture(srcPath);
        }

        /// <summary>
        /// The capture m.
        /// </summary>
        /// <param name="serviceModel">
        /// The service model.
        /// </param>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool CaptureM(ServiceModel serviceModel, BarcodeNavigationViewModel barcodeVm)
        {
            return barcodeVm.VideoManager.CaptureM(serviceModel.SrcPath, barcodeVm.VideoManager.MainDeviceScene.CurrentDevice);
        }

        /// <summary>
        /// The after capture.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="barcodeVm">The barcode vm.</param>
        public static void AfterCapture(ServiceModel service, BarcodeNavigationViewModel barcodeVm)
        {
            // A non-null model is marked busy and queued with the placeholder keys from
            // BeforeCapture. Without one, every placeholder from BeforeCapture is removed
            // synchronously on the UI thread.
            if (service != null)
            {
                barcodeVm.IsImageProcess = true;
                AddToWaitProcess(barcodeVm, folderPreviews, service);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        for (int i = 0; i < folderPreviews.Count; i++)
                        {
                            DeleteTempFolder(folderPreviews[i]);
                        }
                    }), null);
            }
        }

        /// <summary>
        /// The append text.
        /// </summary>
        /// <param name="currentFolderPath">
        /// The current folder path.
        /// </param>
        /// <param name="barcode">
        /// The barcode.
        /// </param>
        private static void AppentText(string currentFolderPath, string barcode)
        {
            // Appends one code only after the file has been confirmed or created. If creation
            // fails, the append is skipped.
            string txtPath = Path.Combine(currentFolderPath, "Barcode_List.txt");
            ITextService textService = ViewModelLocator.GetInstance().ITextService;
            if (CreateTxtFolderWhenNotExist(currentFolderPath, textService))
            {
                textService.AppendText(txtPath, barcode);
            }
        }

        /// <summary>
        /// The add to wait process.
        /// </summary>
        /// <param name="barcodeVm">
        /// The barcode vm.
        /// </param>
        /// <param name="folders">
        /// The folders.
        /// </param>
        /// <param name="service">
        /// The service.
        /// </param>
        private static void AddToWaitProcess(BarcodeNavigationViewModel barcodeVm, List<string> folders, ServiceModel service)
        {
            // Resets the crop for single-barcode and URL modes before queuing, so the model
            // carries the barcode frame or URL rectangle as its self-defined crop.
            SetCroppingRect(service);
            ApplicationHelper.Invoke(() =>
            {
                // Path and model are added under the lock on the UI thread. The worker is started
                // only when idle, because a busy worker picks up new entries in its loop. Adding
                // the same model twice makes Dictionary.Add throw ArgumentException.
                lock (folderWaitProcessPath)
                {
                    folderWaitProcessPath.Add(service.SrcPath);
                    folderWaitProcessImage.Add(service, folders);
                }

                if (!barcodeVm.FolderImageProcessThread.IsBusy)
                {
                    barcodeVm.FolderImageProcessThread.RunWorkerAsync(barcodeVm);
                }
            });
        }

        /// <summary>
        /// The set cropping rect.
        /// </summary>
        /// <param name="service">
        /// The service.
        /// </param>
        private static void SetCroppingRect(ServiceModel service)
        {
            // Single barcode makes the crop self-defined and copies the four barcode frame corners
            // as they are.
            if (service.BarcodeScanModel == BarcodeScanEnum.SingleBarcode)
            {
                service.CroppingModel.Cropping = CroppingEnum.SelfDefined;
                service.CroppingModel.CroppingLeftTopPointX = service.CroppingModel.BarcodeLeftTopPointX;
                service.CroppingModel.CroppingLeftTopPointY = service.CroppingModel.BarcodeLeftTopPointY;
                service.CroppingModel.CroppingRightTopPointX = service.CroppingModel.BarcodeRightTopPointX;
                service.CroppingModel.CroppingRightTopPointY = service.CroppingModel.BarcodeRightTopPointY;
                service.CroppingModel.CroppingRightBottomPointX = service.CroppingModel.BarcodeRightBottomPointX;
                service.CroppingModel.CroppingRightBottomPointY = service.CroppingModel.BarcodeRightBottomPointY;
                service.CroppingModel.CroppingLeftBottomPointX = service.CroppingModel.BarcodeLeftBottomPointX;
                service.CroppingModel.CroppingLeftBottomPointY = service.CroppingModel.BarcodeLeftBottomPointY;
            }
            else if (service.BarcodeScanModel == BarcodeScanEnum.URLAccess)
            {
                // URL access uses only two stored corners and builds an axis-aligned rectangle
                // from them. Example: left-top (10, 20) and right-bottom (110, 70) give right-top
                // (110, 20) and left-bottom (10, 70).
                service.CroppingModel.Cropping = CroppingEnum.SelfDefined;
                service.CroppingModel.CroppingLeftTopPointX = service.CroppingModel.CroppingUrlAccessLeftTopPointX;
                service.CroppingModel.CroppingLeftTopPointY = service.CroppingModel.CroppingUrlAccessLeftTopPointY;
                service.CroppingModel.CroppingRightTopPointX = service.CroppingModel.CroppingUrlAccessRightBottomPointX;
                service.CroppingModel.CroppingRightTopPointY = service.CroppingModel.CroppingUrlAccessLeftTopPointY;
                service.CroppingModel.CroppingRightBottomPointX = service.CroppingModel.CroppingUrlAccessRightBottomPointX;
                service.CroppingModel.CroppingRightBottomPointY = service.CroppingModel.CroppingUrlAccessRightBottomPointY;
                service.CroppingModel.CroppingLeftBottomPointX = service.CroppingModel.CroppingUrlAccessLeftTopPointX;
                service.CroppingModel.CroppingLeftBottomPointY = service.CroppingModel.CroppingUrlAccessRightBottomPointY;
            }
        }

        /// <summary>
        /// The create jpg folder preview.
        /// </summary>
        /// <param name="folders">
        /// The folders.
        /// </param>
        /// <param name="service">
        /// The service.
        /// </param>
        private static void CreateJpgFolderPreview(List<string> folders, ServiceModel service)
        {
            // Adds one temp image path and one new placeholder key per crop rectangle, in the same
            // order, so folders[i] belongs to DstPathList[i]. Each placeholder is published as a
            // barcode-mode image item.
            foreach (var rect in service.CroppingModel.ListRect)
            {
                string dstPath = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                service.DstPathList.Add(dstPath);

                string folderKey = PathHelper.GetItemKey();
                folders.Add(folderKey);
                EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(folderKey) { IsImage = true, ModelType = (int)ModelTypeEnum.BarcodeModel });
            }
        }

        /// <summary>
        /// The can capture.
        /// </summary>
        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// can capture or not.
        /// </returns>
        public static bool CanCapture(object arg)
        {
            // Null gives false. A non-null argument that is not a barcode view model makes the
            // cast return null and the call throw. That exception, like any exception from
            // CaptureButtonCanIsEnable, is logged, and the result is false.
            bool result = false;
            if (arg == null)
            {
                return false;
            }

            try
            {
                result = (arg as BarcodeNavigationViewModel).CaptureButtonCanIsEnable();
            }
            catch (Exception ex)
            {
                LanleVel.Log.LogHelper.LogError(ex);
            }

            return result;
        }

        /// <summary>
        /// The write last setting.
        /// </summary>
        public static void WriteLastSetting()
        {
            // Saves settings from the locator's barcode view model; when there is none, nothing is
            // written.
            BarcodeNavigationViewModel barcodeVm = ViewModelLocator.GetInstance().BarcodeNavigationViewModel;

            if (barcodeVm == null)
            {
                return;
            }

            // Most of these keys are read back by the initialising methods above: crop, format,
            // effect, output, prefix, names, timing, scan and the frame corners. Edge restore and
            // path are not read in this class.
            LastSettingHelper.WriteValue("Barcode_Crop", barcodeVm.BarcodeParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("Barcode_Edgerestore", barcodeVm.BarcodeParameter.EdgeRestore);
            LastSettingHelper.WriteValue("Barcode_BarcodeFormat", barcodeVm.BarcodeParameter.BarcodeFormat.BarCodeFormat);
            LastSettingHelper.WriteValue("Barcode_Effect", barcodeVm.BarcodeParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("Barcode_Output", barcodeVm.BarcodeParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("Barcode_Prefix", barcodeVm.BarcodeParameter.Prefix);
            LastSettingHelper.WriteValue("Barcode_Names", barcodeVm.BarcodeParameter.NameFormat.NameFormatMode);
            // The current folder path is stored as well, under Barcode_Path.
            LastSettingHelper.WriteValue("Barcode_Path", barcodeVm.FolderParameter.CurrentFolderPath);

            LastSettingHelper.WriteValue("Barcode_Timing", barcodeVm.BarcodeParameter.Timing.TimingMode);
            LastSettingHelper.WriteValue("Barcode_Scan", barcodeVm.BarcodeParameter.BarcodeScan.ScanMode);

            // The frame corners come from VideoParameter, the same object InitialiedRect loads
            // them into.
            LastSettingHelper.WriteValue("Barcode_LeftTopX", barcodeVm.VideoParameter.BarcodeLeftTopPointX);
            LastSettingHelper.WriteValue("Barcode_LeftTopY", barcodeVm.VideoParameter.BarcodeLeftTopPointY);
            LastSettingHelper.WriteValue("Barcode_LeftBottomX", barcodeVm.VideoParameter.BarcodeLeftBottomPointX);
            LastSettingHelper.WriteValue("Barcode_LeftBottomY", barcodeVm.VideoParameter.BarcodeLeftBottomPointY);
            LastSettingHelper.WriteValue("Barcode_RightTopX", barcodeVm.VideoParameter.BarcodeRightTopPointX);
            LastSettingHelper.WriteValue("Barcode_RightTopY", barcodeVm.VideoParameter.BarcodeRightTopPointY);
            LastSettingHelper.WriteValue("Barcode_RightBottomX", barcodeVm.VideoParameter.BarcodeRightBottomPointX);
            LastSettingHelper.WriteValue("Barcode_RightBottomY", barcodeVm.VideoParameter.BarcodeRightBottomPointY);

            // Watermark and sub-camera settings are stored under the Barcode_ key prefix.
            barcodeVm.WriteWatermarkAndSubCamera("Barcode_");
        }
        #endregion
    }
}
