/*
 * Exports lists of captured images to document, image, audio and spreadsheet outputs, and shows
 * progress in the shared process-window view model. One static instance supplies callback handlers
 * that the OCR helper calls with a position, a page and a state. The handlers marshal onto the WPF
 * dispatcher and write progress text and values. Every export shares the static counters
 * currentPage, processPage and allPage and the flags isCancel and isProcessSuccessed. Export
 * resets the counters, then sends image outputs to ExportJPG and other outputs to an
 * IExportNoneImage implementation, or, with no progress window, straight to the PDF or OCR
 * helpers. ExcuteExport sets isProcessSuccessed per format, and EndExport reads it to close the
 * progress window and warn on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.SubWindows;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.EventHandlers.Folder;
using System.Threading.Tasks;

namespace SoltaRix.Helpers.Export
{
    /// <summary>
    /// 导出基类，媒体库和不存媒体库使用的基类
    /// </summary>
    public class ExportApplictionHelper : BaseExport
    {
        /// <summary>
        /// Page number last reported by a callback; Export and ShowProcessWindow reset it to 1
        /// before an export begins.
        /// </summary>
        private static int currentPage = 1;
        /// <summary>
        /// 当前进度值
        /// </summary>
        private static int processPage = 0;
        /// <summary>
        /// Set by the cancel action of the progress windows built in ShowProcessWindow. EndExport
        /// reads it to suppress the failure warning after a cancel, then resets it to false.
        /// </summary>
        private static bool isCancel = false;
        /// <summary>
        /// 总页数
        /// </summary>
        public static int allPage = 0;
        /// <summary>
        /// 导出成功标志
        /// </summary>
        public static bool isProcessSuccessed = true;
        /// <summary>
        /// Set when ExportForExcelJPG appends at least one row, so the completion step publishes
        /// the workbook to the folder view only when something was written. Reset at the start of
        /// ExcuteExportForExcelJPG.
        /// </summary>
        private static bool isWriteExcel = false;

        /// <summary>
        /// Holds the delegate handed to GetProcessProgress, so it stays referenced after
        /// ExcuteExportForExcelJPG returns.
        /// </summary>
        private static ProgressCallBack callBack; //JPG的回调方式
        /// <summary>
        /// Holds the three-argument delegate handed to GetOldProcessProgress, for the same reason
        /// as callBack.
        /// </summary>
        private static OldProgressCallBack oldJPGcallBack;
        /// <summary>
        /// Created eagerly. The handler methods are instance methods, but every counter they touch
        /// is static, so all instances share the same progress state.
        /// </summary>
        private static ExportApplictionHelper instance = new ExportApplictionHelper();
        public static ExportApplictionHelper Instance
        {
            get { return instance; }
        }
        /// <summary>
        /// OCR旧回调方式
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="page"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public bool OldProgressCallBackHandler(int pos, int page, int state)
        {
            // The handler may run on a worker thread, so the view-model update is posted with
            // BeginInvoke and the method returns before the view changes.
            var Vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            // The dispatch is skipped when pos equals the last recorded position. For example,
            // once processPage holds 40, a repeated report at pos 40 posts nothing.
            if (processPage != pos)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    currentPage = page;
                    var dic = LanguageHelper.CurrentPackage;
                    // The text reads as page, localized separator, total; page 3 with allPage 10
                    // gives "3", the separator text, then "10".
                    Vm.PageContent = currentPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                    processPage = pos;
                    Vm.ProgressValue = processPage;
                }));
            }
            // State 2 shows the position display and disables Cancel. These two writes run on the
            // calling thread, not through the dispatcher, and the handler returns true in every
            // case.
            if (state == 2)
            {
                Vm.IsShowProPos = true;
                Vm.CancelIsEnabled = false;
            }
            return true;
        }
        /// <summary>
        /// OCR旧回调方式 JPG生成ID卡
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="page"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public bool OldProgressCallBackHandlerForID(int pos, int page, int state)
        {
            // Same flow as OldProgressCallBackHandler, but it leaves PageContent untouched and
            // sets CancelIsEnabled on every call: false for state 2, true for any other state.
            var Vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            if (processPage != pos)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    currentPage = page;
                    var dic = LanguageHelper.CurrentPackage;
                    processPage = pos;
                    Vm.ProgressValue = processPage;
                }));
            }
            if (state == 2)
            {
                Vm.CancelIsEnabled = false;
            }
            else
            {
                Vm.CancelIsEnabled = true;
            }
            return true;
        }

        /// <summary>
        /// 进度回调方式
        /// </summary>
        public bool ProgressCallBackHandler(int pos, int page, int state, int nThreadIndex)
        {
            // Unlike the three-argument handlers, this one uses Invoke, which blocks the reporting
            // thread until the view model has been updated.
            var Vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            var dic = LanguageHelper.CurrentPackage;
            if (processPage != pos)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // nThreadIndex selects which of four progress rows gets the update: 0 the
                        // first, 1 the second, 2 the third, and any other value the fourth. All
                        // rows share the single processPage, so each report is compared with the
                        // last position from any thread.
                        if (nThreadIndex == 0)
                        {
                            currentPage = page;
                            Vm.PageContent = currentPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                            processPage = pos;
                            Vm.ProgressValue = processPage;
                        }
                        else if (nThreadIndex == 1)
                        {
                            currentPage = page;
                            Vm.SecondPageContent = currentPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                            processPage = pos;
                            Vm.SecondProgressValue = processPage;
                        }
                        else if (nThreadIndex == 2)
                        {
                            currentPage = page;
                            Vm.ThreePageContent = currentPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                            processPage = pos;
                            Vm.ThreeProgressValue = processPage;
                        }
                        else
                        {
                            currentPage = page;
                            Vm.FourPageContent = currentPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                            processPage = pos;
                            Vm.FourProgressValue = processPage;
                        }
                    }));
            }
            // On state 2 every row's text becomes total of total, for example "10", separator,
            // "10", whichever thread reported the finish.
            if (state == 2)
            {
                // This flag is written on the calling thread, outside the dispatcher call below.
                Vm.IsShowProPos = true;
                if (nThreadIndex == 0)
                {
                    processPage = pos;
                }
                else if (nThreadIndex == 1)
                {
                    processPage = pos;
                }
                else if (nThreadIndex == 2)
                {
                    processPage = pos;
                }
                else
                {
                    processPage = pos;
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Vm.PageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                    Vm.SecondPageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                    Vm.ThreePageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                    Vm.FourPageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                }));
            }
            return true;
        }
        /// <summary>
        /// 进度回调方式
        /// </summary>
        public bool ProgressCallBackHandlerForID(int pos, int page, int state, int nThreadIndex)
        {
            // Four-row variant that updates only progress values while running. On state 2 it
            // disables Cancel and fills every row with the completed text inside one dispatcher
            // call; for any other state it re-enables Cancel directly.
            var Vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            var dic = LanguageHelper.CurrentPackage;
            if (processPage != pos)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (nThreadIndex == 0)
                        {
                            currentPage = page;
                            processPage = pos;
                            Vm.ProgressValue = processPage;
                        }
                        else if (nThreadIndex == 1)
                        {
                            currentPage = page;
                            processPage = pos;
                            Vm.SecondProgressValue = processPage;
                        }
                        else if (nThreadIndex == 2)
                        {
                            currentPage = page;
                            processPage = pos;
                            Vm.ThreeProgressValue = processPage;
                        }
                        else
                        {
                            currentPage = page;
                            processPage = pos;
                            Vm.FourProgressValue = processPage;
                        }
                    }));
            }
            if (state == 2)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Vm.CancelIsEnabled = false;
                    Vm.PageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                    Vm.SecondPageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                    Vm.ThreePageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                    Vm.FourPageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                }));
            }
            else
            {
                Vm.CancelIsEnabled = true;
            }

            return true;
        }

        /// <summary>
        /// 进度回调方式空函数，防止下次OCR调用出现不响应问题
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="page"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public bool ProgressCallBackNothing(int pos, int page, int state)
        {
            // Fits the three-argument callback shape, ignores every report and returns true.
            return true;
        }

        /// <summary>
        /// 导出媒体库数据
        /// </summary>
        /// <param name="srcPathList">媒体库数据</param>
        /// <param name="serviceModel"></param>
        /// <param name="isShowProcess"></param>
        /// <returns></returns>
        public bool Export(List<string> srcPathList, ServiceModel serviceModel, bool isShowProcess, VideoManagerViewModel videoManagerViewModel, Window view, int type, bool isShowWin = true, bool isOpenTTS = false)
        {
            bool result = true;
            try
            {
                // BeforeExport runs before the counters below are reset.
                BeforeExport();
                // The total comes from the source count; five images give page text ending in "5".
                allPage = srcPathList.Count();
                currentPage = 1;
                processPage = 0;
                ServiceOutputImageModel serviceOutputImage = serviceModel.OutputInfo;

                if (isShowProcess)
                {
                    // Image outputs other than TIF go through ExportJPG. TIF falls to the branch
                    // below, together with the document and audio formats.
                    if (serviceModel.IsImage && serviceModel.OutputInfo.OutputFormat != OutputFormatEnum.TIF)
                    {
                        result=ExportJPG(srcPathList, serviceModel, videoManagerViewModel, false, true, isShowWin);
                    }
                    else
                    {
                        string srcPath = string.Empty;
						// With no destination set, a path is built from the output format's
						// extension; multi-output formats ask for the multi-file form. The built
						// path is written back to serviceModel.DstPath, so later use of the same
						// model reuses it.
						if (string.IsNullOrEmpty(serviceModel.DstPath))
						{
							var ext = IocContainer.Resolve<IFileExtension>();
							string dstExt;
							if (FileHelper.CheckIsMultiOutputFormat(serviceOutputImage.OutputFormat))
							{
								dstExt = ext.GetExtensionNameFromType(serviceOutputImage.OutputFormat, true);
							}
							else
							{
								dstExt = ext.GetExtensionNameFromType(serviceOutputImage.OutputFormat, false);
							}
							// An empty extension ends the export before anything is written. It
							// pauses the device scene and returns false without passing through
							// the catch, so nothing is logged.
							if (string.IsNullOrEmpty(dstExt))
							{
								DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, true);
								return false;
							}
							srcPath = PathHelper.CreateFileFullPath(serviceModel, dstExt, false);
							serviceModel.DstPath = srcPath;
						}
						else
						{
							srcPath = serviceModel.DstPath;
						}
                        // The navigation defaults to Barcode. If any hotkey setting key contains
                        // ChildPath, the first match's "Type_Key" text is parsed into the enum.
                        // Text that is not a member makes Enum.Parse throw, and the catch turns
                        // that into false.
                        NavigationEnum tempHotkeyItemNagivation = NavigationEnum.Barcode;
                        if (serviceModel.ChildPath != null && LastSettingHelper.HotKeyLastsetting.Keys.Any((s) => s.Contains(serviceModel.ChildPath)))
                        {
                            tempHotkeyItemNagivation = (NavigationEnum)Enum.Parse(typeof(NavigationEnum), LastSettingHelper.HotKeyLastsetting.First((s) => s.Key.Contains(serviceModel.ChildPath)).Value["Type_Key"]);
                        }
                        var exportNoneImage = IocContainer.Resolve<IExportNoneImage>();
                        string ttsPath = string.Empty;
                        // With TTS on, an audio path is derived from the last source image with
                        // the Wav format; otherwise an empty string is passed.
                        if (isOpenTTS)
                        {
                            ttsPath = IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatByPath(srcPathList.Last(), serviceModel.CurrentNavigationFolderPath, serviceModel.OutputInfo.Prefix, serviceModel.OutputInfo.NameFormat, OutputFormatEnum.Wav, serviceModel.xDPI, serviceModel.yDPI);
                        }
						result = exportNoneImage.Export(serviceModel.GUID, serviceModel.Navigation, tempHotkeyItemNagivation, srcPathList, serviceOutputImage.OutputFormat, srcPath, serviceModel.Language, view, serviceModel, serviceModel.IsUseIHQC, serviceModel.CompressionType, videoManagerViewModel, type, ttsPath);
                    }
                }
                else
                {
                    // With no progress window, PDF is built straight from the images and every
                    // other format goes to OCR, both synchronously. result stays true here unless
                    // one of these calls throws.
                    switch (serviceOutputImage.OutputFormat)
                    {
                        case OutputFormatEnum.PDF:
                            PdfTifCreateHelper.PDF_Image_Create(srcPathList, serviceModel.DstPath, SetPDFQuality(serviceModel.CompressionType));
                            break;
                        default:
                            CmOCRProcessHelper.ProcessOCR(srcPathList, serviceModel.DstPath, serviceModel.Language);
                            break;
                    }
                    DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, true);
                }
            }
            catch (Exception e)
            {
                // An exception is logged and the export is reported as failed.
                LanleVel.Log.LogHelper.LogError(e);
                result = false;
            }
            return result;
        }

        public Window ShowProcessWindow(Window parent, OutputFormatEnum outputFormat,List<string> srcPathList,Action action,bool showIndeterminate, int type)
        {
            // A plain process window is created first and kept for PDF, JPG and TIF. Other formats
            // replace it with a window that starts at "0", separator, total and carries a cancel
            // action.
            var dic = LanguageHelper.CurrentPackage;
            var processWindowFactory = IocContainer.Resolve<IProcessWindowFactory>();
            string caption = dic["EXPORTTIPTITLEKEY"] + "...";
            var processWindow = processWindowFactory.CreateOnlyProcessWindow(caption, ViewModelLocator.MainViewInstance, true);
            if (outputFormat != OutputFormatEnum.PDF && outputFormat != OutputFormatEnum.JPG && outputFormat != OutputFormatEnum.TIF)
            {
                allPage = srcPathList.Count();
                currentPage = 1;
                string content = "0" + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                // Type 0 builds the OCR window, which also receives allPage; any other type builds
                // the generic window. Both cancel actions run the caller's action, stop OCR and
                // set isCancel, so EndExport skips its failure warning.
                if (type == 0)
                {
                    processWindow = processWindowFactory.CreateProcessOCRWindow(caption, parent, content, () =>
                    {
                        action?.Invoke();
                        CmOCRProcessHelper.StopProcess();
                        isCancel = true;
                    }, showIndeterminate, allPage);
                }
                else
                {
                    processWindow = processWindowFactory.CreateProcessWindow(caption, parent, content, () =>
                    {
                        action?.Invoke();
                        CmOCRProcessHelper.StopProcess();
                        isCancel = true;
                    }, showIndeterminate);
                }
            }
            // The returned window is already shown, and closing it is left to the caller.
            processWindow.Show();
            return processWindow;
        }

        /// <summary>
        /// 设置PDF专业文本类型压缩
        /// </summary>
        /// <param name="outputFormat"></param>
        /// <param name="isIHQC"></param>
        /// <param name="compressionType"></param>
        public void SetPDFCompression(OutputFormatEnum outputFormat, bool isIHQC, CompressionEnum compressionType)
        {
            // Only searchable and text PDFs change OCR parameters; other formats leave them as
            // they were.
            if (outputFormat == OutputFormatEnum.PDF_Searchable)
            {
                int quality;
                // With IHQC, Disable_IHQC sends (1, 200). High, Medium and Low map to 2, 5 and 8
                // under parameter 4, and any other value keeps 5.
                if (isIHQC)
                {
                    if (compressionType == CompressionEnum.Disable_IHQC)
                    {
                        CmOCRProcessHelper.SetPdfParameter(1, 200);
                        return;
                    }
                    else
                    {
                        quality = 5;
                        if (compressionType == CompressionEnum.High)
                        { quality = 2; }
                        else if (compressionType == CompressionEnum.Medium)
                        { quality = 5; }
                        else if (compressionType == CompressionEnum.Low)
                        { quality = 8; }

                        CmOCRProcessHelper.SetPdfParameter(4, quality);
                    }
                }
                else
                {
                    // Without IHQC, High gives 100, Medium 180 and Low 250, and any other value
                    // keeps 100. For example, Medium sends SetPdfParameter(1, 180).
                    int pdfCompression = 100;
                    if (compressionType == CompressionEnum.High)
                    { pdfCompression = 100; }
                    else if (compressionType == CompressionEnum.Medium)
                    { pdfCompression = 180; }
                    else if (compressionType == CompressionEnum.Low)
                    { pdfCompression = 250; }

                    CmOCRProcessHelper.SetPdfParameter(1, pdfCompression);
                }
            }
            else if (outputFormat == OutputFormatEnum.PDF_Text)
            {
                CmOCRProcessHelper.SetPdfParameter(2, 200);
            }
        }

        /// <summary>
        /// 导出Excel-JPG，包括条码、OCR文字识别处理
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="srcList"></param>
        /// <param name="excelName"></param>
        /// <param name="isExportJpg"></param>
        /// <param name="sheetName"></param>
        /// <param name="headerList"></param>
        /// <param name="type">0 新回调8阶段进度条 1 老的4阶段进度条</param>
        /// <returns></returns>
        public bool ExcuteExportForExcelJPG(ServiceModel serviceModel, List<string> srcList, string excelName, bool isExportJpg, string sheetName, List<string> headerList,int type)
        {
            var result = false;
            isWriteExcel = false;
            //添加进度条回调
            try
            {
                // Type 0 registers the four-argument ID handler; any other type registers the old
                // three-argument one. A registration failure is logged and the export still goes
                // ahead.
                if (type == 0)
                {
                    callBack = new ProgressCallBack(ProgressCallBackHandlerForID);
                    CmOCRProcessHelper.GetProcessProgress(callBack);
                }
                else
                {
                    oldJPGcallBack = new OldProgressCallBack(OldProgressCallBackHandlerForID);
                    CmOCRProcessHelper.GetOldProcessProgress(oldJPGcallBack);
                }

            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            // A null action means cancelling only stops OCR and sets isCancel.
            var processWindow = ShowProcessWindow(ViewModelLocator.MainViewInstance, serviceModel.OutputInfo.OutputFormat, srcList, null, false, type);
            // The work runs on a thread-pool task. The method does not wait for it, so the value
            // it returns says nothing about the export.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    //初始化
                    ExportForExcelJPG(serviceModel, srcList, excelName, isExportJpg, sheetName, headerList);
                    // Back on the UI thread, the device is paused if the view model exists and the
                    // window is closed. Only when a row was written is the workbook path under
                    // CurrentNavigationFolderPath published as a new folder item and commands
                    // requeried.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (ViewModelLocator.GetInstance().VideoManagerViewModel != null)
                        {
                            DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, true);
                        }
                        processWindow.Close();
                        if (isWriteExcel)
                        {
                            var eventArg = new FolderAddItemEventArg(string.Empty);
                            eventArg.InitalizationWhenExistFile(Path.Combine(serviceModel.CurrentNavigationFolderPath, excelName), false);
                            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, eventArg);
                            CommandManager.InvalidateRequerySuggested();
                        }
                    }));
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            });
            processWindow.Show();
            return result;
        }


        /// <summary>
        /// 可用进度值后先给数值
        /// </summary>
        /// <param name="page"></param>
        /// <param name="allPage"></param>
        /// <returns></returns>
        public bool ProgressCallBackHandlerForID(int page, int allPage)
        {
            // Two-argument overload used by ExportForExcelJPG. The parameter allPage hides the
            // static field, so the text shows the caller's total, while the progress value
            // re-posts the current processPage.
            var Vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                currentPage = page;
                var dic = LanguageHelper.CurrentPackage;
                Vm.PageContent = currentPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                Vm.ProgressValue = processPage;
            }));
            return true;
        }

        /// <summary>
        /// 导出到Excel（JPG）
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="srcList"></param>
        /// <param name="excelName"></param>
        /// <param name="isExportJpg"></param>
        /// <param name="sheetName"></param>
        /// <param name="headerList"></param>
        /// <returns></returns>
        public bool ExportForExcelJPG(ServiceModel serviceModel,List<string> srcList,  string excelName, bool isExportJpg, string sheetName, List<string> headerList)
        {
            bool result = false;
            try
            {
                // A null or empty list returns false before any progress report is made.
                if (srcList == null || srcList.Count < 1)
                {
                    return false;
                }

                var tempList = new List<string>();
                var tmpContent = string.Empty;
                var jpgPath = string.Empty;
                var index = 1;
                var total = srcList.Count;
                // Page 1 is announced before OCR starts, and each item's finally block then
                // reports the next index.
                if(total>0)
                {
                    ProgressCallBackHandlerForID(index++, total);
                }
                foreach (var item in srcList)
                {
                    // Each image is run through OCR alone, using a one-element list that is reused
                    // for every item.
                    tempList.Clear();
                    tempList.Add(item);
                    try
                    {
                        // The OCR text goes beside the image with the extension swapped, so
                        // "scan.jpg" gives "scan.txt". An image with no extension makes Replace
                        // throw on the empty search string; the inner catch logs it and moves on.
                        tmpContent = item.Replace(Path.GetExtension(item), ".txt");
                        if (CmOCRProcessHelper.ProcessOCR(tempList, tmpContent, serviceModel.Language))
                        {
                            tmpContent = File.ReadAllText(tmpContent).TrimEnd();
                            // With JPG export, an output image is produced under the naming rules,
                            // a row with the text and image path is appended, and the image is
                            // added to the folder view. Otherwise only the text is appended, with
                            // an empty header list.
                            if (isExportJpg)
                            {
                                jpgPath = IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatByPath(item, serviceModel.CurrentNavigationFolderPath, serviceModel.OutputInfo.Prefix, serviceModel.OutputInfo.NameFormat, serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);
                                FileHelper.AppentExcel(serviceModel.CurrentNavigationFolderPath, tmpContent, jpgPath, excelName, sheetName, headerList);
                                AddFolder(jpgPath, true);
                            }
                            else
                            {
                                ExcelHelper.AppentExcel(serviceModel.CurrentNavigationFolderPath, tmpContent, excelName, sheetName, new List<string>());
                            }
                            isWriteExcel = true;
                        }
                    }
                    catch (Exception e)
                    {
                        LogHelper.LogError(e);
                    }
                    finally
                    {
                        // The finally block advances progress for failed items too. Invoke at
                        // SystemIdle blocks the worker until the dispatcher is idle.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action(() =>
                         {
                             ProgressCallBackHandlerForID(index++, total);
                         }));
                    }
                }
                // Reaching here returns true even if every single item failed.
                result = true;
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
            return result;
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="outputFormat"></param>
        /// <param name="srcList"></param>
        /// <param name="destPath"></param>
        /// <param name="compression"></param>
        /// <param name="language"></param>
        public void ExcuteExport(OutputFormatEnum outputFormat, List<string> srcList, string destPath, CompressionEnum compression, string language)
        {
            // The flag is reset on each call, and only the failure branches set it to false.
            isProcessSuccessed = true;
            switch (outputFormat)
            {
                case OutputFormatEnum.PDF://PDF图像
                    // The compression enum is mapped by SetPDFQuality before the image PDF is
                    // built.
                    if (PdfTifCreateHelper.PDF_Image_Create(srcList, destPath, SetPDFQuality(compression)))
                    {
                        AddFolder(destPath, false);
                    }
                    else
                    {
                        isProcessSuccessed = false;
                    }
                    break;
                case OutputFormatEnum.TIF://tif图像
                    if (PdfTifCreateHelper.TIFCreate(srcList, destPath))
                    {
                        AddFolder(destPath, false);
                    }
                    else
                    {
                        isProcessSuccessed = false;
                    }
                    break;
                // JPG does nothing here and leaves the flag true.
                case OutputFormatEnum.JPG://JPG图像
                    break;
                // Audio formats turn off orientation and take the TTS result as the outcome.
                // destPath is not used and no folder item is added.
                case OutputFormatEnum.Wav://Wav
                case OutputFormatEnum.Mp3://Mp3
                    CmOCRProcessHelper.OpenOrientationInExport(false);
                    isProcessSuccessed = CmOCRProcessHelper.ProcessTTSOCR(srcList,language);
                    break;
                case OutputFormatEnum.BMP://位图
                case OutputFormatEnum.PNG://PNG图像
                // BMP, PNG and every other format go to OCR; on success the output is added to the
                // folder view.
                default://PDF专业文本、PDF图文、RTF、DOC、DOCX、XLSX、TXT、XML、Html、JSON、XLS999、XML999、CSV、EXCEL-JPG等，统一为说是OCR
                    CmOCRProcessHelper.OpenOrientationInExport(false);
                    if (CmOCRProcessHelper.ProcessOCR(srcList, destPath, language))
                    {
                        AddFolder(destPath, false);
                    }
                    else
                    {
                        isProcessSuccessed = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// 导出完成回调关闭进度条等
        /// </summary>
        /// <param name="hotkeyItemNagivation">快捷键导航</param>
        /// <param name="navigation">当前的导航项</param>
        /// <param name="GUID">GUID</param>
        /// <param name="processWindow">进度条</param>
        /// <param name="destPath">导出路径</param>
        public void EndExport(NavigationEnum hotkeyItemNagivation, NavigationEnum navigation, string GUID, Window processWindow, string destPath, List<string> srcList)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Email is checked before Photocopy, so a hotkey of one and a navigation of
                    // the other publishes only the email event. Each event is sent only with a
                    // non-empty destPath and always reports success.
                    if (hotkeyItemNagivation == NavigationEnum.Email || navigation == NavigationEnum.Email)
                    {
                        if (!string.IsNullOrEmpty(destPath))
                        {
                            EventAggregator<HotKeyEmailExportEventArgs>.Instance.Publish(GUID, new HotKeyEmailExportEventArgs() { IsExportSuccess = true, DestPath = destPath, SrcPathList = srcList });
                        }
                    }
                    else if (hotkeyItemNagivation == NavigationEnum.Photocopy || navigation == NavigationEnum.Photocopy)
                    {
                        if (!string.IsNullOrEmpty(destPath))
                        {
                            EventAggregator<PhotocopyExportEventArgs>.Instance.Publish(GUID, new PhotocopyExportEventArgs() { IsExportSuccess = true, DestPath = destPath, SrcPathList = srcList });
                        }
                    }

                    DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, true);
                    processWindow.Close();
					CommandManager.InvalidateRequerySuggested();

                    // The warning appears only for a failure the user did not cancel. Both flags
                    // are reset so the next export starts from success; isCancel is reset even
                    // when an exception is caught.
                    if (!isProcessSuccessed&&!isCancel)
                    {
                        ShowDialogHelper.ShowWarnMessage();
                        isProcessSuccessed = true;
                    }
                    isCancel = false;
                }
                catch (System.Exception err)
                {
                    LogHelper.LogError(err);
                    isCancel = false;
                }
            }));
        }

        /// <summary>
        /// 单个图像导出JPG
        /// </summary>
        /// <param name="srcPathList"></param>
        /// <param name="serviceModel"></param>
        public void SyncExportJPG(List<string> srcPathList, ServiceModel serviceModel)
        {
            // The window is created through a synchronous Invoke, so processWindowFactory and
            // processWindow are set before OutputImage uses them.
            IProcessWindowFactory processWindowFactory = null;
            Window processWindow = null;
            // 创建进度条
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var dic = LanguageHelper.CurrentPackage;
                processWindowFactory = IocContainer.Resolve<IProcessWindowFactory>();
                processWindow = processWindowFactory.CreateOnlyProcessWindow(dic["EXPORTTIPTITLEKEY"] + "...", ViewModelLocator.MainViewInstance, true);
                processWindow.Show();
            }));

            // 导出JPG
            OutputImage(srcPathList, serviceModel, processWindowFactory);

            // 关闭进度条
            //处理完成后关闭进度条
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                processWindow.Close();
            }));
        }

        /// <summary>
        /// 输出图像（生成文件的同时，会根据规则进行复制和重命名）
        /// </summary>
        /// <param name="srcPathList"></param>
        /// <param name="serviceModel"></param>
        /// <param name="processWindowFactory"></param>
        protected override void OutputImage(List<string> srcPathList, ServiceModel serviceModel, IProcessWindowFactory processWindowFactory)
        {
            // Each source image gets its destination path from the naming rules and is added and
            // selected in the folder view. A failed item is logged and skips its progress update.
            for (var i = 0; i < srcPathList.Count(); i++)
            {
                try
                {
                    // 按照规则生成文件名
                    var dstPath = IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatByPath(srcPathList[i], serviceModel.CurrentNavigationFolderPath, serviceModel.OutputInfo.Prefix, serviceModel.OutputInfo.NameFormat, serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);
                    // 将完整路径添加到文件夹栏目下并选中
                    AddFolder(dstPath, true);
                }
                catch (Exception e)
                {
                    LogHelper.LogError(e);
                    continue;
                }

                //更新进度条进度值
                Application.Current.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action(() =>
                {
                    // Progress is i / (count − 1) × 100, so five items give 0, 25, 50, 75 and 100.
                    // A single item gives 0.0 / 0.0, which is NaN.
                    processWindowFactory.UpdaetProcessValue(((double)i / (double)(srcPathList.Count() - 1)) * 100);
                }));
            }
        }
    }
}
