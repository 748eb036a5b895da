/*
 * Runs the book-scanning navigation mode. Static handlers load the book view model's option lists
 * from saved settings, publish events when an option changes, and drive both two-page spread
 * capture and single cover capture. A capture passes through BeforeCapture or CoverBeforeCapture,
 * which set the ServiceModel's paths and enqueue a placeholder page model, then CaptureM, then
 * AfterCapture or CoverAfterCapture, which dequeue that placeholder, pair it with the ServiceModel
 * in a wait dictionary and queue a work item. The BackgroundWorker in ImageProcessThread_DoWork
 * drains those items, updating page models through the UI dispatcher and disposing each
 * ServiceModel when done. The static collections are shared between UI callbacks and the worker,
 * and access to the wait list and dictionaries locks waitProcessPath.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.SubWindows;
using System.Windows.Controls;
using SoltaRix.Helpers;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using LanleVel.Log;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Enums.TempFileView;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Services.Navigation;
using SoltaRix.Helpers.Export;
using SoltaRix.Consts;
using SoltaRix.Helpers.CmOCR;
using System.Collections.ObjectModel;
using SoltaRix.Services;
using SoltaRix.Helpers.ImageManager;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    /// <summary>
    /// BookNavigtionViewModelService
    /// </summary>
    public class BookNavigtionViewModelService
    {
        /// <summary>
        /// Shared by every capture: the capture callbacks add to it and ImageProcessThread_DoWork
        /// drains it in order. Each entry's ImagePath must match the SrcPath of a key in
        /// waitProcessImage or waitProcessCover, because the worker looks the model up by that path;
        /// a missing spread is skipped and a missing cover throws.
        /// </summary>
        private static List<BookWaitPorcessPageModel> waitProcessPath = new List<BookWaitPorcessPageModel>();
        /// <summary>
        /// Spreads waiting to be split, keyed by the ServiceModel that captured them. AfterCapture
        /// adds entries. The finally block of NormalImageProcessFor660 removes them, and so does
        /// DeleteImageFormWaitProcess. Access locks waitProcessPath, not this dictionary.
        /// </summary>
        private static Dictionary<ServiceModel, BookPageModel> waitProcessImage = new Dictionary<ServiceModel, BookPageModel>();
        /// <summary>
        /// Covers waiting to be processed, keyed by their ServiceModel. CoverAfterCapture adds
        /// entries and the finally block of CoverImageProcess removes them, both while holding the
        /// waitProcessPath lock.
        /// </summary>
        private static Dictionary<ServiceModel, BookSinglePageModel> waitProcessCover =
            new Dictionary<ServiceModel, BookSinglePageModel>();
        /// <summary>
        /// Placeholder spread models created by BeforeCapture and dequeued by AfterCapture. Because
        /// it is first-in first-out, the nth AfterCapture receives the placeholder made by the nth
        /// BeforeCapture, so the two calls must stay paired one to one.
        /// </summary>
        private static Queue<BookPageModel> BookPages = new Queue<BookPageModel>();
        /// <summary>
        /// Cover placeholders, enqueued by CoverBeforeCapture and dequeued by CoverAfterCapture in
        /// the same first-in first-out pairing as BookPages.
        /// </summary>
        private static Queue<BookSinglePageModel> BookSinglePages = new Queue<BookSinglePageModel>();

        /// <summary>
        /// Deletes the OCR temp images on a pool thread, then publishes a cancel-all voice state
        /// with an empty path list. A plain ContinueWith runs whether or not the deletion task
        /// faulted, so the publish happens in either case.
        /// </summary>
        public static void OutPutLanguageChanged(EventCommandParameter obj)
        {
            Task.Factory.StartNew(() =>
            {
                //删除OCR所产生的图片
                RecogTheadSvc.Instance.DeleteOCRTempFile();
            }).ContinueWith(delegate
            {
                // The continuation runs off the UI thread, so the event is posted through the
                // dispatcher for subscribers that touch bound UI state.
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    EventAggregator<TempFileVoiceStateChangedEventArg>.Instance.Publish(null, new TempFileVoiceStateChangedEventArg()
                    {
                        IsSuccess = false,
                        IsVoiceTipCanVisible = false,
                        IsCancelAll = true,
                        Paths = new List<string>()
                    });
                }));
            });
        }

        /// <summary>
        /// Copies IsOpenTTS into LanguageIsEnable and broadcasts the TTS state. When
        /// OutputFormatChanged calls this, SetLanguageDisable runs right after it and sets
        /// LanguageIsEnable again from the output format.
        /// </summary>
        public static void TTSCheck(BookNavigationViewModel vm)
        {
            vm.LanguageIsEnable = vm.NavigationParameter.IsOpenTTS;
            if (vm != null)
            {
                EventAggregator<IsOpenTTSChangedEventArg>.Instance.Publish(null, new IsOpenTTSChangedEventArg()
                {
                    IsOpen = vm.NavigationParameter.IsOpenTTS,
                });
            }
        }

        /// <summary>
        /// Handles the first-run tutorial. Key_IsBookModeLoaded equal to 0 marks the first entry
        /// into book mode. That case shows the tutorial, records the flag as "1" and may refresh
        /// the light toggle. On later entries the tutorial shows only when Key_IsShowBookTutorial
        /// is 1.
        /// </summary>
        public static void Loaded(EventCommandParameter obj)
        { 
            try
            {
                var isLoaded = LastSettingHelper.ReadValue<int>("Key_IsBookModeLoaded");
                var showTutorial = LastSettingHelper.ReadValue<int>("Key_IsShowBookTutorial");
                var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
                if (isLoaded == 0)
                {
                    // On first entry, the "don't auto-open" option is ticked only when the saved
                    // tutorial flag is 0.
                    ViewModelLocator.GetInstance().BookAnimatedTutorial.NotAutoOpenVideoIsEnabled = showTutorial == 0;
                    LastSettingHelper.WriteValue("Key_IsBookModeLoaded", "1");
                    ShowBookAnimated(bookVm);
                    // When the device supports light control but the light is off, the toolbar
                    // light flag is set to false and then copied from the selected navigation's
                    // toolbar. The flag ends equal to that navigation's value.
                    if (ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsSupportLightCtrl && !ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsOpenLight)
                    {
                        Application.Current.Dispatcher.BeginInvoke((Action)delegate
                        {
                            ViewModelLocator.GetInstance()
                                .ToolBarViewModel.ToolBarParameter.IsOpenLightCrt = false;
                            ViewModelLocator.GetInstance()
                                .ToolBarViewModel.ToolBarParameter.IsOpenLightCrt = ViewModelLocator.GetInstance()
                                                                            .CommonMainViewModel.MainViewModel
                                                                            .SelectedNavigation.ToolBarParameter
                                                                            .IsOpenLightCrt;
                        });
                    }
                }
                else if (showTutorial == 1)
                {
                    ShowBookAnimated(bookVm);
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading settings or showing the dialog is logged here, so
                // Loaded does not throw to its command.
                LogHelper.LogError(ex);
            }
        }

        private static void ShowBookAnimated(BookNavigationViewModel bookVm)
        {
            // Builds a fresh tutorial dialog, sized by CreateBookAnimatedWindow, and shows it
            // through ShowSpecifyTime with 6.
            CreateBookAnimatedWindow().ShowSpecifyTime(6);
        }

        public static void InitailizedPrefix(BookNavigationViewModel bookVm)
        {
            // A null or empty saved prefix falls back to "book_". For example, an unset
            // Book_Prefix gives the name prefix "book_".
            bookVm.NavigationParameter.Prefix = LastSettingHelper.ReadValue<string>("Book_Prefix");
            if (string.IsNullOrEmpty(bookVm.NavigationParameter.Prefix))
            {
                bookVm.NavigationParameter.Prefix = "book_";
            }
        }

        /// <summary>
        /// Puts the view model into book mode: multiple-scan mode, the vertical book guide, book
        /// cropping rectangle and no rotate or zoom buttons. It also creates the worker that
        /// AfterCapture and CoverAfterCapture start, so it must run before any capture. Calling it
        /// again replaces the worker and its DoWork wiring.
        /// </summary>
        public static void InitializedModel(BookNavigationViewModel bookVm)
        {
            bookVm.Navigation = NavigationEnum.Book;
            bookVm.InitModel();
            bookVm.IsBook = true;
            bookVm.NavigationParameter.Scan.ScanMode = ScanEnum.Multiple;
            bookVm.VideoParameter.BookVerticalVisibility = Visibility.Visible;
            bookVm.VideoParameter.InitilizationBookCroppingRectSize();

            //book没有左右旋转
            bookVm.ToolBarParameter.LeftRotateVisibility = Visibility.Collapsed;
            bookVm.ToolBarParameter.RightRotateVisibility = Visibility.Collapsed;
            bookVm.ToolBarParameter.ZoomOutVisibility = Visibility.Collapsed;
            bookVm.ToolBarParameter.ZoomInVisibility = Visibility.Collapsed;
            bookVm.ToolBarParameter.BookManualCropingVisibility = Visibility.Visible;

            // A BackgroundWorker raises DoWork on a thread-pool thread, so
            // ImageProcessThread_DoWork and the processing methods it calls reach the UI only
            // through ApplicationHelper.Invoke or the dispatcher.
            bookVm.ImageProcessThread = new BackgroundWorker();
            bookVm.ImageProcessThread.DoWork += new DoWorkEventHandler(ImageProcessThread_DoWork);
            bookVm.ImageProcessThread.WorkerSupportsCancellation = true;
            // The export type is restored here and persisted by WriteLastSetting under the same
            // key.
            bookVm.ExportType = LastSettingHelper.ReadValue<ExportType>("Book_Export");
        }

        public static void InitializedCropping(BookNavigationViewModel bookNavigtionViewModel)
        {
            // Builds the cropping menu from the software model's book cropping set and selects the
            // entry saved under Book_BookMode.
            bookNavigtionViewModel.CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(App.SoftwareModel.CroppingCollectionForBook);
            bookNavigtionViewModel.NavigationParameter.Cropping =
                NavigationHelper.GetCroppingOptionByKey(bookNavigtionViewModel.CroppingOptionModels, "Book_BookMode");
        }

        /// <summary>
        /// Broadcasts the newly selected cropping mode. Finger removal is disabled for
        /// StraightFitting and enabled for every other mode.
        /// </summary>
        public static void SelectedCroppingChanged(EventCommandParameter obj)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            EventAggregator<BookManualCropingChangedEventArgs>.Instance.Publish(null, new BookManualCropingChangedEventArgs()
            {
                Cropping = bookVm.NavigationParameter.Cropping.CroppingMode
            });
            if (bookVm.NavigationParameter.Cropping.CroppingMode == CroppingEnum.StraightFitting)
            {
                bookVm.RemoveFingerIsEnable = false;
            }
            else
            {
                bookVm.RemoveFingerIsEnable = true;
            }
        }

        public static void InitailizedImageSetting(BookNavigationViewModel bookVm)
        {
            // Builds the image-effect menu from the book's image setting set and selects the entry
            // saved under Book_Effect.
            bookVm.ImageSettingOptionModels =
                ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForBook);
            bookVm.NavigationParameter.ImageSetting =
                NavigationHelper.GetImageSettingOptionByKey(bookVm.ImageSettingOptionModels, "Book_Effect");
        }

        /// <summary>
        /// Builds the output-format menu, adds an Epub_Text entry, restores the saved format and
        /// reconciles it with TTS availability. If an audio format was saved but the OCR/TTS
        /// service is off, the selection falls back to JPG.
        /// </summary>
        public static void InitailizedOutputFormat(BookNavigationViewModel bookVm)
        {
            bookVm.OutputFormatOptionModels =
                ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForBook);

            // Line and Line1 formats are flagged as split-line. Each entry's Key is its index
            // before the Epub entry is inserted, so the inserted entry keeps its default Key.
            for (int i = 0; i < bookVm.OutputFormatOptionModels.Count; i++)
            {
                if (bookVm.OutputFormatOptionModels[i].OutputFormatMode == OutputFormatEnum.Line ||
                    bookVm.OutputFormatOptionModels[i].OutputFormatMode == OutputFormatEnum.Line1)
                {
                    bookVm.OutputFormatOptionModels[i].IsSplitLine = true;
                }
                bookVm.OutputFormatOptionModels[i].Key = i;
            }
            // Epub_Text goes just before the first Word or PDF entry, otherwise at the end. For
            // example, [JPG, PDF, Word] with keys 0, 1, 2 becomes [JPG, Epub_Text, PDF, Word], and
            // PDF and Word keep keys 1 and 2.
            if (bookVm.OutputFormatOptionModels.Any(s => s.OutputFormatMode == OutputFormatEnum.Word || s.OutputFormatMode == OutputFormatEnum.PDF))
            {
                var index = bookVm.OutputFormatOptionModels.IndexOf(bookVm.OutputFormatOptionModels.First(s => s.OutputFormatMode == OutputFormatEnum.Word || s.OutputFormatMode == OutputFormatEnum.PDF));
                bookVm.OutputFormatOptionModels.Insert(index, new OutputFormatOptionModel() { OutputFormatMode = OutputFormatEnum.Epub_Text, DisplayKey= ("Key_OutputFormat_EpubText") });
            }
            else
            {
                bookVm.OutputFormatOptionModels.Add(new OutputFormatOptionModel() { OutputFormatMode = OutputFormatEnum.Epub_Text, DisplayKey = "Key_OutputFormat_EpubText" });
            }
            bookVm.NavigationParameter.OutputFormat =
                NavigationHelper.GetOutputOptionByKey(bookVm.OutputFormatOptionModels, "Book_Output");
            // If the software model's all-device TTS flag is 1, the TTS formats are enabled
            // outright. Otherwise the current device's light-control support decides.
            if (App.SoftwareModel.IsAllDeiveceOpenTTS == 1)
            {
                bookVm.UpdateOutPutFormatByTTS(true);
            }
            else
            {
                bookVm.UpdateOutPutFormatByTTS(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsSupportLightCtrl);
            }
            // For an audio format the TTS state depends on the recognition service. When the view
            // model can use TTS but the service is disabled, the warning pops unless it was
            // suppressed, the format falls back to JPG and TTS is turned off. When the service is
            // enabled, TTS is turned on. If IsCanTTS is false, IsOpenTTS is left as it was.
            if (bookVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Mp3 ||
                bookVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Wav)
            {
                if (bookVm.IsCanTTS)
                {
                    if (!RecogTheadSvc.Instance.IsEnabled)
                    {
                        if (!RecogTheadSvc.Instance.IsTTSWaringNoPop)
                        {
                            RecogTheadSvc.Instance.PopTTSWaring();
                        }
                        bookVm.NavigationParameter.OutputFormat = bookVm.OutputFormatOptionModels
                            .FirstOrDefault(
                                o => o.OutputFormatMode == OutputFormatEnum.JPG);
                        bookVm.NavigationParameter.IsOpenTTS = false;
                    }
                    else
                    {
                        bookVm.NavigationParameter.IsOpenTTS = true;
                    }
                }
            }
            // Language enablement follows the format finally chosen, including the JPG fallback.
            SetLanguageDisable(bookVm, bookVm.NavigationParameter.OutputFormat.OutputFormatMode);
        }

        //切换输出格式
        public static void OutputFormatChanged(EventCommandParameter obj)
        {
            // Repeats the audio/TTS check from InitailizedOutputFormat for a new selection, and
            // every non-audio format turns TTS off. TTSCheck then sets LanguageIsEnable from
            // IsOpenTTS, and SetLanguageDisable overrides it by format. For example, Mp3 with the
            // service enabled ends with language enabled, while PDF ends with it disabled.
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            if (bookVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Mp3 ||
                bookVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Wav)
            {
                if (bookVm.IsCanTTS)
                {
                    if (!RecogTheadSvc.Instance.IsEnabled)
                    {
                        if (!RecogTheadSvc.Instance.IsTTSWaringNoPop)
                        {
                            RecogTheadSvc.Instance.PopTTSWaring();
                        }
                        bookVm.NavigationParameter.OutputFormat = bookVm.OutputFormatOptionModels
                            .FirstOrDefault(
                                o => o.OutputFormatMode == OutputFormatEnum.JPG);
                        bookVm.NavigationParameter.IsOpenTTS = false;
                    }
                    else
                    {
                        bookVm.NavigationParameter.IsOpenTTS = true;
                    }
                }
            }
            else
            {
                bookVm.NavigationParameter.IsOpenTTS = false;
            }
            TTSCheck(bookVm);
            SetLanguageDisable(bookVm, bookVm.NavigationParameter.OutputFormat.OutputFormatMode);
        }
        public static void InitailizedNameFormat(BookNavigationViewModel bookVm)
        {
            // The name-format menu holds two fixed entries, serial number and date-time. The saved
            // Book_Names value selects between them.
            bookVm.NameFormatOptionModels = new ObservableCollection<Models.Navigation.NameFormatOptionModel>();
            bookVm.NameFormatOptionModels.Add(new Models.Navigation.NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.Number,
                DisplayKey = "Key_NamedBy_Serial"
            });
            bookVm.NameFormatOptionModels.Add(new Models.Navigation.NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.DateTime,
                DisplayKey = "Key_NamedBy_DateTime"
            });
            bookVm.NavigationParameter.NameFormat =
                NavigationHelper.GetNameFormatOptionByKey(bookVm.NameFormatOptionModels, "Book_Names");
        }

        

        /// <summary>
        /// Restores the saved timing mode. Manual shows the single capture button and hides the
        /// timing controls; every other mode does the reverse.
        /// </summary>
        public static void InitializedTiming(BookNavigationViewModel bookNavigtionViewModel)
        {
            bookNavigtionViewModel.TimingOptionModels =
                ContextMenuHelper.GetContextMenuCollection<TimingOptionModel, TimingEnum>(App.SoftwareModel.TimingOptionCollectionForBook);
            bookNavigtionViewModel.NavigationParameter.Timing =
                NavigationHelper.GetTimmingOptionByKey(bookNavigtionViewModel.TimingOptionModels, "Book_Timing");
            if (bookNavigtionViewModel.NavigationParameter.Timing.TimingMode == TimingEnum.Manual)
            {
                bookNavigtionViewModel.BookTimingVisibility = Visibility.Collapsed;
                bookNavigtionViewModel.BookCaptureVisibility = Visibility.Visible;
            }
            else
            {
                bookNavigtionViewModel.BookCaptureVisibility = Visibility.Collapsed;
                bookNavigtionViewModel.BookTimingVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Applies the same visibility rule as InitializedTiming and then publishes the new timing
        /// mode with the view model as sender.
        /// </summary>
        public static void SelectedTimingChanged(EventCommandParameter obj)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            if (bookVm.NavigationParameter.Timing.TimingMode == TimingEnum.Manual)
            {
                bookVm.BookTimingVisibility = Visibility.Collapsed;
                bookVm.BookCaptureVisibility = Visibility.Visible;
            }
            else
            {
                bookVm.BookTimingVisibility = Visibility.Visible;
                bookVm.BookCaptureVisibility = Visibility.Collapsed;
            }
            EventAggregator<TimingChangedEventArg>.Instance.Publish(bookVm,
                                                                    new TimingChangedEventArg()
                                                                    {
                                                                        Timing = bookVm.NavigationParameter.Timing.TimingMode
                                                                    });
        }

        public static void InitailizedRemoveFinger(BookNavigationViewModel bookNavigtionViewModel)
        {
            // Restores the finger-removal flag; WriteLastSetting writes it back under the same
            // key.
            bookNavigtionViewModel.NavigationParameter.RemoveFinger = LastSettingHelper.ReadValue<bool>("Book_RemoveFinger");
        }

        public static void RemoveFingerChanged(EventCommandParameter obj)
        {
            // Publishes the current finger-removal flag so listeners can apply it.
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            EventAggregator<RemoveFingerChangedEventArg>.Instance.Publish(null, new RemoveFingerChangedEventArg()
            {
                IsRemoveFinger = bookVm.NavigationParameter.RemoveFinger
            });
        }

        public static void InitailizedEdgeRestore(BookNavigationViewModel bookNavigtionViewModel)
        {
            // Restores the edge-restore flag from the Book_Edgerestore setting.
            bookNavigtionViewModel.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>("Book_Edgerestore");
        }

        /// <summary>
        /// Fills the OCR language menu from CmOCRProcessHelper.GetLanguage, which sets nameList
        /// through its out parameter. A failure while adding entries is logged, and the selection
        /// is still chosen afterwards from whatever entries were added.
        /// </summary>
        public static void InitailizedLanguageOption(BookNavigationViewModel bookNavigtionViewModel)
        {

            bookNavigtionViewModel.LanguageOptionModels = new ObservableCollection<LanguageOptionModel>();

            List<IRISRecoginizeLanguageModel> nameList = new List<IRISRecoginizeLanguageModel>();
            CmOCRProcessHelper.GetLanguage(out nameList);
            try
            {
                foreach (var m in nameList) 
                {
                    bookNavigtionViewModel.LanguageOptionModels.Add(new LanguageOptionModel() { LanguageKey = m.Key, DisplayName = m.Name });

                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            SetCurrentLanguage(bookNavigtionViewModel);
        }

        /// <summary>
        /// Index 0 is the left page and 1 the right page of the spread. The watermark is applied
        /// only when the service model's watermark is enabled.
        /// </summary>
        private static void OCRAndWatermarkProcess(ServiceModel serviceModel, int index)
        {
            if (serviceModel.WatermarkParameter.IsEnable)
            {
                ImageProcessHelper.Capture_WaterMark(serviceModel, index);
            }
        }

        /// <summary>
        /// Worker loop. It keeps taking the oldest queued item until the list is empty, so items
        /// added while it runs are processed in the same pass. Cover items go to CoverImageProcess
        /// and spread items to NormalImageProcessFor660, one at a time in capture order.
        /// </summary>
        private static void ImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            while (waitProcessPath.Count > 0)
            {
                bookVm.IsImageProcess = true;
                BookWaitPorcessPageModel bookWaitPorcessPageModel = new BookWaitPorcessPageModel();
                // The head is taken and removed under the shared lock, because capture callbacks
                // and DeleteImageFormWaitProcess modify the list from other threads.
                lock (waitProcessPath)
                {
                    bookWaitPorcessPageModel = waitProcessPath[0];
                    if (waitProcessPath.Count > 0)
                    {
                        waitProcessPath.RemoveAt(0);
                    }
                }
                if (bookWaitPorcessPageModel.BookCaptureMode == BookCaptureModeEnum.Cover)
                {
                    CoverImageProcess(bookWaitPorcessPageModel.ImagePath, bookVm);
                }
                else
                {
                    NormalImageProcessFor660(bookWaitPorcessPageModel.ImagePath, bookVm);
                }
            }
            // Once the list is empty the processing flag is cleared. The next AfterCapture or
            // CoverAfterCapture starts the worker again if IsBusy is false.
            bookVm.IsImageProcess = false;
            bookVm.ImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// Processes one captured spread. It loads the source image, splits it into left and right
        /// pages through Capture_BookImageProcess, saves each page as its stage completes, and
        /// copies the detected edge points into the page models. The finally block runs on every
        /// path, including the early return when the image fails to load.
        /// </summary>
        private static void NormalImageProcessFor660(string imagePath, BookNavigationViewModel bkVm)
        {
            KeyValuePair<ServiceModel, BookPageModel> imageModelKV;
            lock (waitProcessPath)
            {
                imageModelKV = waitProcessImage.FirstOrDefault(x => x.Key.SrcPath == imagePath);
            }
            // FirstOrDefault on a dictionary yields a pair with a null Key when nothing matches.
            // That happens when DeleteImageFormWaitProcess removed the spread after its work item
            // was dequeued, and the spread is then skipped.
            if (imageModelKV.Key == null)
            {
                return;
            }
            ServiceModel serviceModel = imageModelKV.Key;
            BookPageModel pageModel = imageModelKV.Value;

            // The left page is marked busy first. The right page becomes busy once the left page
            // finishes.
            ApplicationHelper.Invoke(new Action(() =>
            {
                pageModel.LeftPage.IsProcessing = true;
                CommandManager.InvalidateRequerySuggested();
            }));
            try
            {
                // A zero handle means the load failed. Returning here still runs the finally
                // block, which removes the dictionary entry and marks both pages complete, but the
                // pages stay disabled because the destination files do not exist.
                serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                if (serviceModel.Src == IntPtr.Zero)
                {
                    LogHelper.LogInfo("Book loaded iamge is failed");
                    return;
                }
                PointHelper.CalPointPostion(serviceModel.CroppingModel.ListRect, serviceModel);
                // type is passed by ref to Capture_BookImageProcess and also captured by the tip
                // callback, which reads the variable when it is invoked.
                int type = 0;
                // The first callback receives stage notifications. GetPoint means the split-page
                // paths in BookPagePathList are known and can be shown. LeftProcessComplete and
                // RightProcessComplete apply the watermark for index 0 or 1, set PDF quality when
                // exporting to PDF, save the page and point its model at the result.
                var ImageInfo = ImageProcessHelper.Capture_BookImageProcess(serviceModel, (x) => 
                {
                    if (x == BookProcessEnum.GetPoint)
                    {
                        ApplicationHelper.Invoke(new Action(() =>
                        {
                            pageModel.LeftPage.SrcPath = serviceModel.BookPagePathList[0];
                            pageModel.RightPage.SrcPath = serviceModel.BookPagePathList[1];
                        }));
                    }
                    else if (x == BookProcessEnum.LeftProcessComplete)
                    {
                        OCRAndWatermarkProcess(serviceModel, 0);
                        if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF)
                        {
                            ExportApplictionHelper.Instance.SetPDFQuality(serviceModel.CompressionType);
                        }
                        // Writes the processed left image, DstList[0], to DstPathList[0] using the
                        // source DPI. Index 0 matches the left-page paths that BeforeCapture added
                        // first.
                        ImageProcessHelper.SaveImage(serviceModel.DstPathList[0], serviceModel.DstList[0], serviceModel.xDPI, serviceModel.yDPI, 100);
                        ApplicationHelper.Invoke(new Action(() =>
                        {
                            pageModel.LeftPage.IsProcessing = false;
                            pageModel.RightPage.IsProcessing = true;
                            pageModel.LeftPage.FileInfo.Path = serviceModel.DstPathList[0];
                            pageModel.LeftPage.ServiceDataContext = serviceModel;
                            pageModel.LeftPage.DisplayPath = serviceModel.DisplayPathList[0];
                        }));
                    }
                    else if (x == BookProcessEnum.RightProcessComplete)
                    {
                        OCRAndWatermarkProcess(serviceModel, 1);
                        if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF)
                        {
                            ExportApplictionHelper.Instance.SetPDFQuality(serviceModel.CompressionType);
                        }
                        ImageProcessHelper.SaveImage(serviceModel.DstPathList[1], serviceModel.DstList[1], serviceModel.xDPI, serviceModel.yDPI, 100);
                        ApplicationHelper.Invoke(new Action(() =>
                        {
                            pageModel.RightPage.FileInfo.Path = serviceModel.DstPathList[1];
                            pageModel.RightPage.ServiceDataContext = serviceModel;
                            pageModel.RightPage.DisplayPath = serviceModel.DisplayPathList[1];
                            
                        }));
                    }
                }, () =>
                {
                    // The second callback shows the image-setting tip for the reported type and
                    // starts the view model's ImageSettingTimer.
                    ViewModelLocator.GetInstance().VideoViewModel.SetImageSettingTipText(type, false);
                    ViewModelLocator.GetInstance().VideoViewModel.ImageSettingTipIsOpen = true;
                    bkVm.ImageSettingTimer.Start();
                }, ref type);
                // Points are copied only when both pages were returned. Each point goes into the
                // page's editable list and into a separate copy list, on the UI thread because the
                // lists are bound.
                if (ImageInfo.Count == 2)
                {
                    ApplicationHelper.Invoke(new Action(() =>
                    {
                        for (int i = 0; i < ImageInfo[0].TopPointList.Count; i++)
                        {
                            pageModel.LeftPage.TopPoints.Add(ImageInfo[0].TopPointList[i]);
                            pageModel.LeftPage.TopPointsCopy.Add(ImageInfo[0].TopPointList[i]);
                        }
                        for (int i = 0; i < ImageInfo[0].BottomPointList.Count; i++)
                        {
                            pageModel.LeftPage.BottomPoints.Add(ImageInfo[0].BottomPointList[i]);
                            pageModel.LeftPage.BottomPointsCopy.Add(ImageInfo[0].BottomPointList[i]);
                        }
                        for (int i = 0; i < ImageInfo[1].TopPointList.Count; i++)
                        {
                            pageModel.RightPage.TopPoints.Add(ImageInfo[1].TopPointList[i]);
                            pageModel.RightPage.TopPointsCopy.Add(ImageInfo[1].TopPointList[i]);
                        }
                        for (int i = 0; i < ImageInfo[1].BottomPointList.Count; i++)
                        {
                            pageModel.RightPage.BottomPoints.Add(ImageInfo[1].BottomPointList[i]);
                            pageModel.RightPage.BottomPointsCopy.Add(ImageInfo[1].BottomPointList[i]);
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
                // Cleanup for every outcome: the entry is removed under the lock and both pages
                // are marked not processing and complete.
                CommandManager.InvalidateRequerySuggested();
                lock (waitProcessPath)
                {
                    waitProcessImage.Remove(serviceModel);
                }
                ApplicationHelper.Invoke(new Action(() =>
                {
                    pageModel.LeftPage.IsProcessing = false;
                    pageModel.RightPage.IsProcessing = false;
                    pageModel.LeftPage.IsProcessComplate = true;
                    pageModel.RightPage.IsProcessComplate = true;
                    CommandManager.InvalidateRequerySuggested();
                }));

                // Hands the source to SaveImageHelper, disposes the ServiceModel and trims memory
                // on a pool task. The pages are enabled, given their file paths, written to the
                // recovery files and reported as done only when both destination files exist.
                Task.Factory.StartNew(() =>
                {
                    //通知SaveImageHelper保存原图
                    SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                    serviceModel.Dispose();
                    User32Helper.ClearMemory();

                    if (File.Exists(serviceModel.DstPathList[0]) &&
                        File.Exists(serviceModel.DstPathList[1]))
                    {
                        ApplicationHelper.Invoke(() =>
                        {
                            pageModel.LeftPage.IsProcessing = false;
                            pageModel.RightPage.IsProcessing = false;
                            pageModel.LeftPage.IsProcessComplate = true;
                            pageModel.RightPage.IsProcessComplate = true;
                            pageModel.LeftPage.IsEnabled = true;
                            pageModel.RightPage.IsEnabled = true;
                            pageModel.LeftPage.FileInfo.Path = serviceModel.DstPathList[0];
                            pageModel.RightPage.FileInfo.Path = serviceModel.DstPathList[1];
                            CommandManager.InvalidateRequerySuggested();
                            IocContainer.Resolve<IRecoverTempFile>().WriteBookBasePageToFiles(pageModel);
                            //通知气泡处理完成
                            EventAggregator<ReportProcessEventArgs>.Instance.Publish("NormalImageProcessFor660", new ReportProcessEventArgs());
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Processes one cover capture. It loads the image, computes crop points and copies them to
        /// the cover model, runs the navigation image processor and saves DstPathList[0], then
        /// updates the temp-file UI. Unlike spreads, the cover model is enabled in finally whether
        /// or not processing succeeded.
        /// </summary>
        private static void CoverImageProcess(string imagePath, BookNavigationViewModel bookNavigtionViewModel)
        {
            KeyValuePair<ServiceModel, BookSinglePageModel> imageModelKV;
            lock (waitProcessPath)
            {
                imageModelKV = waitProcessCover.First(x => x.Key.SrcPath == imagePath);
            }
            ServiceModel serviceModel = imageModelKV.Key;
            BookSinglePageModel pageModel = imageModelKV.Value;

            try
            {
                // A failed load returns early; the finally block still marks the cover complete
                // and removes its entry.
                serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                if (serviceModel.Src == IntPtr.Zero)
                {
                    return;
                }

                // CoverBeforeCapture adds one destination path, so this branch runs for captured
                // covers. Crop points are computed against the current preview resolution, and the
                // first set is copied onto the cover model synchronously on the UI thread.
                if (serviceModel.DstPathList.Count > 0)
                {
                    var croppingPoints = IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(
                        serviceModel, bookNavigtionViewModel.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width,
                        bookNavigtionViewModel.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height, false);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        PointHelper.CopyPointFromImageInfoModel(pageModel, croppingPoints[0]);
                    }));
                }
                ApplicationHelper.Invoke(new Action(() =>
                {
                    pageModel.IsProcessing = true;
                    CommandManager.InvalidateRequerySuggested();

                }));
                IocContainer.Resolve<INavigationImageProcess>()
                    .NavigationImageProcess(serviceModel, 0, 0);
                ImageProcessHelper.SaveImage(serviceModel.DstPathList[0], serviceModel.DstList[0], serviceModel.xDPI, serviceModel.yDPI, 100);
                IocContainer.Resolve<IUpdateTempUIWhenProcessComplete>().UpdateTempUi(
                    pageModel, serviceModel, serviceModel.DstPathList[0]);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                // Runs on every path. It attaches the ServiceModel to the cover model so later
                // operations can reach its data.
                ApplicationHelper.Invoke(new Action(() =>
                {
                    pageModel.IsProcessing = false;
                    pageModel.IsProcessComplate = true;
                    pageModel.IsEnabled = true;
                    pageModel.ServiceDataContext = serviceModel;
                    CommandManager.InvalidateRequerySuggested();

                }));
                lock (waitProcessPath)
                {
                    waitProcessCover.Remove(serviceModel);
                }
                // The original image is queued for saving and the ServiceModel is disposed off the
                // worker thread, after the cover entry is removed.
                Task.Factory.StartNew(() =>
                {
                    //通知SaveImageHelper保存原图
                    SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                    serviceModel.Dispose();
                    User32Helper.ClearMemory();
                });
            }
        }

        /// <summary>
        /// Image formats and PDF take no OCR language, so the language selector is disabled for
        /// JPG, PNG, BMP and PDF and enabled for every other format, such as Word or Mp3.
        /// </summary>
        private static void SetLanguageDisable(BookNavigationViewModel bookNavigtionViewModel, OutputFormatEnum outputFormatEnum)
        {
            switch (outputFormatEnum)
            {
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.PNG:
                case OutputFormatEnum.BMP:
                case OutputFormatEnum.PDF:
                    bookNavigtionViewModel.LanguageIsEnable = false;
                    break;

                default:
                    bookNavigtionViewModel.LanguageIsEnable = true;
                    break;
            }
        }

        /// <summary>
        /// Selection order is the language saved under Book_Language, matched by display name, then
        /// the "Simplified chinese+English" entry, then the first entry. If the list is empty, the
        /// result is null.
        /// </summary>
        private static void SetCurrentLanguage(BookNavigationViewModel bookNavigtionViewModel)
        {
            //图片格式 语言默认设置为简体中文
            var langDisplay = LastSettingHelper.ReadValue<string>("Book_Language");

            var bookLang = bookNavigtionViewModel.LanguageOptionModels.FirstOrDefault(x => x.DisplayName == langDisplay);

            if (bookLang != null)
            {
                bookNavigtionViewModel.NavigationParameter.SelectLanguageOption = bookLang;
            }
            else
            {
                var lang = bookNavigtionViewModel.LanguageOptionModels.FirstOrDefault(x =>
                    x.DisplayName == "Simplified chinese+English");

                if (lang != null)
                {
                    bookNavigtionViewModel.NavigationParameter.SelectLanguageOption = lang;
                }
                else
                {
                    bookNavigtionViewModel.NavigationParameter.SelectLanguageOption =
                        bookNavigtionViewModel.LanguageOptionModels.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Marks timing as running, announces the start and swaps the start and stop buttons. It
        /// then starts the device timer with arguments that depend on the mode: 0 and 3 for Auto, 1
        /// and 7 for TimingSeven, 1 and 5 for TimingFive. Any other mode starts no timer, but
        /// IsTiming stays true until StopTiming runs.
        /// </summary>
        public static void StartAutoCapture(EventCommandParameter obj)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            bookVm.IsTiming = true;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg()
            {
                IsBegin = bookVm.IsTiming
            });
            bookVm.BookStartTimingIsEnable = false;
            bookVm.BookStopTimingIsEnable = true;
            switch (bookVm.NavigationParameter.Timing.TimingMode)
            {
                case TimingEnum.Auto:
                    bookVm.VideoManager.StartAutoCaptureTiming(0, 3, AutoCaptureCallBack, true);
                    break;
                case TimingEnum.TimingSeven:
                    bookVm.VideoManager.StartAutoCaptureTiming(1, 7, AutoCaptureCallBack, true);
                    break;
                case TimingEnum.TimingFive:
                    bookVm.VideoManager.StartAutoCaptureTiming(1, 5, AutoCaptureCallBack, true);
                    break;
            }
        }

        /// <summary>
        /// Uses the same enablement rule as CanPhoto, the view model's CaptureButtonCanIsEnable.
        /// </summary>
        public static bool CanBeginDrawing(EventCommandParameter arg)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            return bookVm.CaptureButtonCanIsEnable();
        }

        public static void StopAutoCapture(EventCommandParameter obj)
        {
            // Shares its logic with other callers of StopTiming.
            StopTiming();
        }

        /// <summary>
        /// Stops timed capture. IsTiming is cleared first so a repeated call returns at once. The
        /// stop button is disabled while the device timer is being stopped on a pool thread, and
        /// device errors are only logged.
        /// </summary>
        public static void StopTiming()
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            if (!bookVm.IsTiming)
                return;
            bookVm.IsTiming = false;
            Task.Factory.StartNew(() =>
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    bookVm.StopButtonIsEnable = false;
                    CommandManager.InvalidateRequerySuggested();
                }));

                try
                {
                    DeviceOpManager.StopAutoCaptureTiming(bookVm.VideoManager.MainDeviceScene.CurrentDevice);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            }).ContinueWith(x =>
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    bookVm.StopButtonIsEnable = true;
                    bookVm.BookStartTimingIsEnable = true;
                    bookVm.BookStopTimingIsEnable = false;
                    EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null,
                                                                                   new CaptureStatusChangedEventArg()
                                                                                   {
                                                                                       IsBegin = bookVm.IsTiming
                                                                                   });
                    EventAggregator<TempFileProcessValueChangedEventArg>.Instance.Publish(null, new TempFileProcessValueChangedEventArg()
                    {
                        ProcessValue = 0
                    });
                }));
            });
        }

        /// <summary>
        /// Stays false while StopTiming is stopping the device, which keeps the stop command from
        /// being run twice.
        /// </summary>
        public static bool CanStop(EventCommandParameter arg)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            return bookVm.StopButtonIsEnable;
        }

        /// <summary>
        /// Each timer tick, with its current and total values, is forwarded to the registered
        /// ITimingCapture implementation together with the book view model.
        /// </summary>
        public static void AutoCaptureCallBack(int curValue, int totalValue)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            IocContainer.Resolve<ITimingCapture>()
                                         .TimingCapture(curValue, totalValue, bookVm);
        }

        /// <summary>
        /// Prepares a cover capture. UpdateServiceModel can replace serviceModel through ref and
        /// returns false to cancel the capture. The cover is forced to automatic cropping, full
        /// colour and no edge restore or auto-rotate, given one source, one destination and one
        /// display path, and announced with a disabled, processing placeholder of the current
        /// PageType.
        /// </summary>
        public static bool CoverBeforeCapture(ServiceModel serviceModel)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            if (bookVm.UpdateServiceModel(ref serviceModel) == false)
            {
                return false;
            }

            // When the manual free-crop overlay is not visible, the factory sets the crop
            // rectangle; otherwise the rectangle set by the user is kept.
            if (bookVm.VideoParameter.ManualFreeVisibility != Visibility.Visible)
            {
                IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(serviceModel);
            }

            if (serviceModel == null)
                return false;
            BookSinglePageModel bk = new BookSinglePageModel()
            {
                FileInfo = new FileModel()
                {
                    Path = string.Empty,
                    ModelType = (int)FileType.Common
                },
                IsEnabled = false,
                IsProcessing = true,
                PageType = bookVm.PageType
            };
            // Enqueued before the capture. CoverAfterCapture dequeues it in the same order and
            // pairs it with this ServiceModel.
            BookSinglePages.Enqueue(bk);
            serviceModel.CroppingModel.Cropping = CroppingEnum.Automatic;
            serviceModel.OutputInfo.ImageSetting = ImageSettingEnum.FullColor;
            serviceModel.IsEdgeRestore = false;
            serviceModel.IsAutoRotate = false;
            string photoPath = PathHelper.CreateSrcTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath);
            serviceModel.SrcPath = photoPath;
            string dstImagePath = PathHelper.CreateDstTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath);
            serviceModel.DstPathList.Add(dstImagePath);
            serviceModel.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(bookVm.Navigation, serviceModel.ChildPath));
            EventAggregator<TemFileBookCoverCaptureEventArg>.Instance.Publish(bookVm, new TemFileBookCoverCaptureEventArg() { FileModel = bk });
            return true;
        }

        /// <summary>
        /// Prepares a spread capture. For StraightFitting without the manual crop overlay, the
        /// magazine crop rectangle is initialised first. Index 0 of each path list is the left page
        /// and index 1 the right page: BookPagePathList holds the split pages, DstPathList the
        /// processed outputs and DisplayPathList the display images.
        /// </summary>
        public static bool BeforeCapture(ServiceModel serviceModel)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            var croppingOption = bookVm.NavigationParameter.Cropping.CroppingMode;
            if (croppingOption == CroppingEnum.StraightFitting  && bookVm.VideoParameter.MagazineManualCropingVisibility != Visibility.Visible)
            {
                bookVm.VideoParameter.InitilizationMagazineCroppingRectSize(bookVm.VideoManager);
            }
            if (bookVm.UpdateServiceModel(ref serviceModel) == false)
            {
                return false;
            }
            // The selected OCR language's display name travels with the ServiceModel into later
            // processing.
            serviceModel.Language = bookVm.NavigationParameter.SelectLanguageOption.DisplayName;
            string photoPath = PathHelper.CreateSrcTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath);
            serviceModel.SrcPath = photoPath;
            string dstLeftImagePath = PathHelper.GetBookTempFilePath(serviceModel.SrcPath, true, true);
            serviceModel.BookPagePathList.Add(dstLeftImagePath);
            string dstRightImagePath = PathHelper.GetBookTempFilePath(serviceModel.SrcPath, false, true);
            serviceModel.BookPagePathList.Add(dstRightImagePath);
            string dstLeftImagePath1 = PathHelper.GetBookTempFilePath(serviceModel.SrcPath, true);
            serviceModel.DstPathList.Add(dstLeftImagePath1);
            string dstRightImagePath1 = PathHelper.GetBookTempFilePath(serviceModel.SrcPath, false);
            serviceModel.DstPathList.Add(dstRightImagePath1);

            string dispLeftImagePath = PathHelper.GetBookTempFilePath(serviceModel.SrcPath, true, false , true);
            serviceModel.DisplayPathList.Add(dispLeftImagePath);
            string dispRightImagePath = PathHelper.GetBookTempFilePath(serviceModel.SrcPath, false, false, true);
            serviceModel.DisplayPathList.Add(dispRightImagePath);
            // Both placeholder pages start disabled with the current cropping mode and marked for
            // export. NormalImageProcessFor660 enables them once both output files exist.
            BookPageModel bkModel = new BookPageModel
            {
                LeftPage = new BookSinglePageModel
                {
                    FileInfo = new FileModel
                    {
                        Path = string.Empty,
                        ModelType = (int)FileType.Common
                    },
                    IsEnabled = false,
                    PageType = BookPageType.Left,
                    Cropping = croppingOption
                },
                RightPage = new BookSinglePageModel
                {
                    FileInfo = new FileModel
                    {
                        Path = string.Empty,
                        ModelType = (int)FileType.Common
                    },
                    IsEnabled = false,
                    PageType = BookPageType.Right,
                    Cropping = croppingOption
                },
                IsExportChecked = true
            };
            // Enqueued before the capture and then published so the temp-file list shows the new
            // spread right away. AfterCapture dequeues it for the matching ServiceModel.
            BookPages.Enqueue(bkModel);
            //if item is added,we need update the tempfile model
            EventAggregator<TempFileBookCollectionChangedEventArg>.Instance.Publish(null, new TempFileBookCollectionChangedEventArg()
            {
                BookPage = bkModel
            });
            return true;
        }

        /// <summary>
        /// Disables the capture button through the dispatcher and captures the current device frame
        /// to serviceModel.SrcPath. The result is the device's success flag. AfterCapture or
        /// CoverAfterCapture re-enables the button.
        /// </summary>
        public static bool CaptureM(ServiceModel serviceModel)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            Application.Current.Dispatcher.BeginInvoke((Action)delegate
            {
                bookVm.CaptureButtonIsEnabled = false;
            });
            if (bookVm.VideoManager.CaptureM(serviceModel.SrcPath, bookVm.VideoManager.MainDeviceScene.CurrentDevice))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finishes a cover capture. Controls are re-enabled even when serviceModel is null or no
        /// placeholder is waiting. Otherwise the UI leaves cover mode synchronously, the work item
        /// and dictionary entry are added under the lock, and the worker starts if idle.
        /// </summary>
        public static void CoverAfterCapture(ServiceModel serviceModel)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            SetControlIsEnableToTrue(bookVm);
            if (serviceModel == null)
                return;
            if(BookSinglePages.Count <= 0)
                return;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                EventAggregator<ExitBookCoverModelEventArg>.Instance.Publish(bookVm, new ExitBookCoverModelEventArg());
            }));
            // The work item and dictionary entry are added under one lock so the worker never sees
            // a path without its model. Dictionary.Add throws if this ServiceModel instance is
            // already waiting.
            lock (waitProcessPath)
            {
                waitProcessPath.Add(new BookWaitPorcessPageModel() { ImagePath = serviceModel.SrcPath, BookCaptureMode = BookCaptureModeEnum.Cover });
                waitProcessCover.Add(serviceModel, BookSinglePages.Dequeue());
            }
            if (!bookVm.ImageProcessThread.IsBusy)
            {
                bookVm.IsImageProcess = true;
                bookVm.ImageProcessThread.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Finishes a spread capture. The capture button comes back, and the fold mode can change
        /// only while no spreads exist. The next placeholder is paired with this ServiceModel and
        /// queued for the worker.
        /// </summary>
        public static void AfterCapture(ServiceModel serviceModel)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            Application.Current.Dispatcher.BeginInvoke((Action)(delegate
            {
                bookVm.IsImageProcess = true;
                bookVm.CaptureButtonIsEnabled = true;
                //第一次拍照时才能切换折页方式
                bookVm.CroppingIsEnabled = bookVm.TempFileParameter.BookPageCollection.Count <= 0;
            }));
            // With no placeholder queued there is no page model to fill, so the capture is not
            // processed.
            if (BookPages.Count <= 0)
                return;
            lock (waitProcessPath)
            {
                
                waitProcessPath.Add(new BookWaitPorcessPageModel() { ImagePath = serviceModel.SrcPath, BookCaptureMode = BookCaptureModeEnum.Normal });
                var tmpBkModel = BookPages.Dequeue();
                // Both pages start with the whole spread's source path. The GetPoint stage of
                // NormalImageProcessFor660 replaces these with the split-page paths.
                tmpBkModel.LeftPage.SrcPath = serviceModel.SrcPath;
                tmpBkModel.RightPage.SrcPath = serviceModel.SrcPath;
                waitProcessImage.Add(serviceModel, tmpBkModel);
            }
            if (!bookVm.ImageProcessThread.IsBusy)
            {
                bookVm.IsImageProcess = true;
                bookVm.ImageProcessThread.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Same dispatcher update as the start of AfterCapture, used by CoverAfterCapture: the
        /// capture button is re-enabled and cropping is allowed only while the spread collection is
        /// empty.
        /// </summary>
        private static void SetControlIsEnableToTrue(BookNavigationViewModel bookVm)
        {
            Application.Current.Dispatcher.BeginInvoke((Action)(delegate
            {
                bookVm.IsImageProcess = true;
                bookVm.CaptureButtonIsEnabled = true;
                //第一次拍照时才能切换折页方式
                bookVm.CroppingIsEnabled = bookVm.TempFileParameter.BookPageCollection.Count <= 0;
            }));
        }

        /// <summary>
        /// Runs the view model's capture action with its current navigation, parameters and toolbar
        /// settings, and null as the last argument.
        /// </summary>
        public static void Photo(EventCommandParameter obj)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            bookVm.ExcuteAction(bookVm.Navigation, bookVm.NavigationParameter, bookVm.ToolBarParameter, null);
        }

        public static bool CanPhoto(EventCommandParameter arg)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            return bookVm.CaptureButtonCanIsEnable();
        }
        /// <summary>
        /// Export is allowed only while timed capture is stopped, at least one item is exportable,
        /// and normal spread mode, not cover mode, is active.
        /// </summary>
        public static bool CanExport(EventCommandParameter arg)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            return !bookVm.IsTiming && bookVm.GetExportList().Count > 0 &&
                   bookVm.NavigationParameter.BookCaptureMode == BookCaptureModeEnum.Normal;
        }
        /// <summary>
        /// Passes false to CmOCRProcessHelper.OpenOrientationInExport, publishes the current output
        /// format and export type, then shows the export dialog modally. The dialog is created
        /// before the publish.
        /// </summary>
        public static void Export(EventCommandParameter obj)
        {
            CmOCRProcessHelper.OpenOrientationInExport(false);
            BookExportDialog bookExportDialog = new BookExportDialog();
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            EventAggregator<BookExportEventArg>.Instance.Publish(bookVm, new BookExportEventArg() { OutputOption = bookVm.NavigationParameter.OutputFormat, ExportType = bookVm.ExportType });
            bookExportDialog.ShowDialog();
        }

        /// <summary>
        /// Runs the export chosen in the dialog. It stores the export type, builds a fresh
        /// ServiceModel from the current settings, has IBookExport produce the file list, drops
        /// null or empty entries and passes the rest with the TTS flag to the shared exporter.
        /// Failures are logged.
        /// </summary>
        public static void BookExport(object sender, BookExportTypeEventArg arg)
        {
            try
            {
                var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
                bookVm.ExportType = arg.ExportType;
                List<string> exportList = bookVm.GetExportList();
                var serviceModel =
                    IocContainer.Resolve<IServiceModelFactory>()
                                .CreateServiceModel(bookVm.Navigation, bookVm.NavigationParameter,
                                                    bookVm.ToolBarParameter, "");
                if (bookVm.UpdateServiceModel(ref serviceModel) == false)
                {
                    return;
                }
                // The value returned by SetPDFQuality for the model's compression type is passed
                // to BookExport as its third argument.
                List<string> photoList = IocContainer.Resolve<IBookExport>().BookExport(arg.ExportType, exportList, ExportApplictionHelper.Instance.SetPDFQuality(serviceModel.CompressionType));
                serviceModel.IsImage = FileHelper.CheckIsImage(serviceModel);
                serviceModel.Language = bookVm.NavigationParameter.SelectLanguageOption.DisplayName;
                photoList.RemoveAll(s => string.IsNullOrEmpty(s));
                ExportApplictionHelper.Instance.Export(photoList, serviceModel, true, ViewModelLocator.GetInstance().VideoManagerViewModel, ViewModelLocator.MainViewInstance, App.SoftwareModel.IsUseSingleOCR,true, bookVm.NavigationParameter.IsOpenTTS);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Puts cover paths at the front of an export list. With isInsertStringEmpty each cover is
        /// padded by an empty entry: [a, b] with both covers becomes [L, "", "", R, a, b]. Without
        /// padding it becomes [L, R, a, b].
        /// </summary>
        private static void AddCoverToExportListWhenNotMerge(List<string> srcList, bool isInsertStringEmpty)
        {
            TempFileViewModel frmTempFileViewModel = ViewModelLocator.GetInstance().TempFileViewModel;
            if (!string.IsNullOrEmpty(frmTempFileViewModel.LeftCover.FileInfo.Path) &&
                              frmTempFileViewModel.LeftCover.FileInfo.Path != ShopConsts.BookCover &&
                              !frmTempFileViewModel.LeftCover.IsProcessing &&
                              frmTempFileViewModel.CoverExportIsChecked)
            {
                if (isInsertStringEmpty)
                {
                    srcList.Insert(0, frmTempFileViewModel.LeftCover.FileInfo.Path);
                    srcList.Insert(1, string.Empty);
                }
                else
                {
                    srcList.Insert(0, frmTempFileViewModel.LeftCover.FileInfo.Path);
                }
            }

            if (!string.IsNullOrEmpty(frmTempFileViewModel.RightCover.FileInfo.Path) &&
                              frmTempFileViewModel.RightCover.FileInfo.Path != ShopConsts.BookCover &&
                              !frmTempFileViewModel.RightCover.IsProcessing &&
                              frmTempFileViewModel.CoverExportIsChecked)
            {
                if (isInsertStringEmpty)
                {
                    srcList.Insert(2, string.Empty);
                    srcList.Insert(3, frmTempFileViewModel.RightCover.FileInfo.Path);
                }
                else
                {
                    srcList.Insert(1, frmTempFileViewModel.RightCover.FileInfo.Path);
                }
            }
        }

        /// <summary>
        /// Prepends covers that pass CheckCoverIsCanExport without padding. With both covers, [a,
        /// b] becomes [L, R, a, b].
        /// </summary>
        private static void AddCoverToExportListWhenMerge(List<string> srcList)
        {
            TempFileViewModel tempFileVM = ViewModelLocator.GetInstance().TempFileViewModel;
            if (CheckCoverIsCanExport(tempFileVM.LeftCover))
            {
                srcList.Insert(0, tempFileVM.LeftCover.FileInfo.Path);
            }

            if (CheckCoverIsCanExport(tempFileVM.RightCover))
            {
                srcList.Insert(1, tempFileVM.RightCover.FileInfo.Path);
            }
        }

        /// <summary>
        /// A cover is exportable when it has a real file, meaning a non-empty path that is not the
        /// ShopConsts.BookCover placeholder. It must also have finished processing, and cover
        /// export must be ticked in the temp-file view.
        /// </summary>
        private static bool CheckCoverIsCanExport(BookSinglePageModel coverPage)
        {
            TempFileViewModel frmTempFileViewModel = ViewModelLocator.GetInstance().TempFileViewModel;
            if (!string.IsNullOrEmpty(coverPage.FileInfo.Path) &&
                coverPage.FileInfo.Path != ShopConsts.BookCover &&
                !coverPage.IsProcessing &&
                frmTempFileViewModel.CoverExportIsChecked)
            {
                return true;
            }
            return false;
        }

        public static void PlayVideo(EventCommandParameter obj)
        {
            // Opens the tutorial modally on request, unlike the timed display from Loaded.
            CreateBookAnimatedWindow().ShowDialog();
        }

        public static void EnterCommand(EventCommandParameter obj)
        {
            CreateBookAnimatedWindow().ShowDialog();
        }

        /// <summary>
        /// Creates the tutorial dialog owned by the main window. It is sized to three quarters of
        /// the preview resolution times the status bar scale, or 500 by 400 without a video
        /// manager. For example, 1920x1080 at scale 0.5 gives 720 by 405.
        /// </summary>
        private static BookAnimatedTutorialDialog CreateBookAnimatedWindow()
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            BookAnimatedTutorialDialog bookAnimatedDialog = new BookAnimatedTutorialDialog();
            bookAnimatedDialog.Owner = ViewModelLocator.MainViewInstance;
            bookAnimatedDialog.DataContext = ViewModelLocator.GetInstance().BookAnimatedTutorial;
            if (bookVm.VideoManager != null)
            {
                double width = bookVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width;
                double height = bookVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height;
                var statusBarViewModel = ViewModelLocator.GetInstance().StatusBarViewModel;
                bookAnimatedDialog.Width = statusBarViewModel.Scale * width * 0.75;
                bookAnimatedDialog.Height = statusBarViewModel.Scale * height * 0.75;
            }
            else
            {
                bookAnimatedDialog.Width = 500;
                bookAnimatedDialog.Height = 400;
            }
            return bookAnimatedDialog;
        }

        public static void BookCaptureMode(object sender, BookCaptureModeChangedEventArg eventArg)
        {
            // Event handler that hands the mode change to ChangBookCapture.
            ChangBookCapture(eventArg);
        }

        /// <summary>
        /// Switches between normal spread mode and cover mode. Normal mode re-enables timing, edge
        /// restore, finger removal, image settings and cropping (cropping only with no spreads
        /// yet), and resets language enablement from the output format. Cover mode stores the page
        /// type and disables them all.
        /// </summary>
        private static void ChangBookCapture(BookCaptureModeChangedEventArg bookModel)
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            bookVm.NavigationParameter.BookCaptureMode = bookModel.BookCaptureMode;
            if (bookModel.BookCaptureMode == BookCaptureModeEnum.Normal)
            {
                bookVm.CroppingIsEnabled = bookVm.TempFileParameter.BookPageCollection.Count == 0;
                bookVm.TimingIsEnable = true;
                bookVm.EdgeRestoreIsEnable = true;
                bookVm.RemoveFingerIsEnable = true;
                bookVm.ImageSettingIsEnable = true;
                SetLanguageDisable(bookVm, bookVm.NavigationParameter.OutputFormat.OutputFormatMode);
                // With a non-manual timing mode, normal mode shows the timing controls and cover
                // mode shows the single capture button. Manual mode leaves the visibility
                // unchanged.
                if (bookVm.NavigationParameter.Timing.TimingMode != TimingEnum.Manual)
                {
                    bookVm.BookCaptureVisibility = Visibility.Collapsed;
                    bookVm.BookTimingVisibility = Visibility.Visible;
                }
                bookVm.IsEnableCrop = true;
            }
            else
            {
                bookVm.PageType = bookModel.PageType;
                bookVm.LanguageIsEnable = false;
                bookVm.CroppingIsEnabled = false;
                bookVm.TimingIsEnable = false;
                bookVm.EdgeRestoreIsEnable = false;
                bookVm.RemoveFingerIsEnable = false;
                bookVm.ImageSettingIsEnable = false;
                if (bookVm.NavigationParameter.Timing.TimingMode != TimingEnum.Manual)
                {
                    bookVm.BookCaptureVisibility = Visibility.Visible;
                    bookVm.BookTimingVisibility = Visibility.Collapsed;
                }
                bookVm.IsEnableCrop = false;
            }
        }

        /// <summary>
        /// Drops deleted captures that are still waiting. For each path, the first matching work
        /// item and the first matching spread entry are removed under the lock. Cover entries are
        /// left alone. A spread already taken by the worker is skipped when its dictionary entry is
        /// gone.
        /// </summary>
        public static void DeleteImageFormWaitProcess(List<string> deletePaths)
        {
            foreach (var path in deletePaths)
            {
                lock (waitProcessPath)
                {
                    var pathModel = waitProcessPath.FirstOrDefault(x => x.ImagePath == path);
                    if (pathModel != null)
                    {
                        waitProcessPath.Remove(pathModel);
                    }

                    var imageModel = waitProcessImage.Keys.FirstOrDefault(x => x.SrcPath == path);
                    if (imageModel != null)
                    {
                        waitProcessImage.Remove(imageModel);
                    }
                }
            }
        }

        /// <summary>
        /// Persists the current book settings under Book_ keys, matching the keys read by the
        /// Initialized methods. It does nothing if the view model does not exist, and it finishes
        /// by saving watermark and sub-camera settings with the "Book_" prefix.
        /// </summary>
        public static void WriteLastSetting()
        {
            var bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            if (bookVm == null)
            {
                return;
            }
            LastSettingHelper.WriteValue("Book_BookMode", bookVm.NavigationParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("Book_BookType", bookVm.NavigationParameter.Paper.PaperMode);
            LastSettingHelper.WriteValue("Book_Timing", bookVm.NavigationParameter.Timing.TimingMode);
            LastSettingHelper.WriteValue("Book_RemoveFinger", bookVm.NavigationParameter.RemoveFinger);
            LastSettingHelper.WriteValue("Book_Edgerestore", bookVm.NavigationParameter.EdgeRestore);
            LastSettingHelper.WriteValue("Book_Language", bookVm.NavigationParameter.SelectLanguageOption.DisplayName);
            LastSettingHelper.WriteValue("Book_Effect", bookVm.NavigationParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("Book_Output", bookVm.NavigationParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("Book_Prefix", bookVm.NavigationParameter.Prefix);
            LastSettingHelper.WriteValue("Book_Names", bookVm.NavigationParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Book_Export", bookVm.ExportType);
            LastSettingHelper.WriteValue("Book_Path", bookVm.FolderParameter.CurrentFolderPath);
            bookVm.WriteWatermarkAndSubCamera("Book_");
        }
    }
    
}
