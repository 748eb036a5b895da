/*
 * Runs a background scan that repeatedly captures a frame from the current video device to a temp
 * file, crops it into regions sized by the selected navigation's effective-area width, and decodes
 * codes from the first crop or, with no crops, from the whole frame. When the first decoded text
 * is an absolute http or https URI it is opened through the shell, and the scan ends. A single
 * lazily reachable instance holds the thread, the abort flag and a deferred abort handler. An
 * outside stop aborts at once only between decode passes; otherwise it subscribes AbortFunc, which
 * fires once the current pass has released its images.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;

using SoltaRix.Services.Windows;
using SoltaRix.Enums;
using LanleVel.Log;

using SoltaRix.ViewModels;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Helpers.CmImage;

namespace SoltaRix.Services
{
    public class ReScanSvc : IDisposable
    {
        public static ReScanSvc Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Created eagerly, so every caller shares one scan thread and one browser process.
        /// </summary>
        private static ReScanSvc instance = new ReScanSvc();
        private Process process { get; set; }
        private Thread thread { get; set; }
        /// <summary>
        /// False while a frame is being captured and decoded; ExitRescan defers aborting during
        /// that window.
        /// </summary>
        private bool IsCanAbort { get; set; }
        /// <summary>
        /// Holds AbortFunc while a stop request waits for the scan thread to reach its abort point.
        /// </summary>
        private EventHandler AbortEvent { get; set; }
        private string imagePath { get; set; }

        public void StartRegScan(Action action)
        {
            List<ImageIntPtrInfoModel> points = new List<ImageIntPtrInfoModel>();
            bool isReg = true;
            // Only one scan runs at a time; a second call while a thread exists does nothing.
            if (thread != null)
            {
                return;
            }
            // Drops a deferred stop left over from an earlier scan so it cannot abort this new
            // thread.
            if (AbortEvent != null)
            {
                AbortEvent -= AbortFunc;
            }
            thread = new Thread(() =>
            {
                BarCodeRecognize_CmDecoder recognize = new BarCodeRecognize_CmDecoder();
                List<string> codeURls = new List<string>();
                IntPtr img = IntPtr.Zero;
                // isReg is never changed, so the loop ends only by break or by aborting the
                // thread.
                while (isReg)
                {
                    try
                    {
                        // The previous capture is deleted before a new path is made, so at most
                        // one temp image remains per scan.
                        if (!string.IsNullOrEmpty(imagePath) && File.Exists(imagePath))
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() => { File.Delete(imagePath); }));
                        }
                        // Drawing stays off during capture and is restored on an empty result or
                        // on exit.
                        DeviceOpManager.IsDrawing = false;
                        imagePath = SoltaRix.Helpers.PathHelper.CreateSrcTempleImageFilePath(NavigationEnum.Visualizer, "RegScan");
                        string dirPath = Path.GetDirectoryName(imagePath);
                        if (!Directory.Exists(dirPath))
                        {
                            Directory.CreateDirectory(dirPath);
                        }
                        IsCanAbort = false;
                        VideoManagerViewModel vm = ViewModelLocator.GetInstance().VideoManagerViewModel;
                        vm.GetCapturePicture(imagePath, vm.MainDeviceScene.CurrentDevice);
                        img = CmImageHelper.mcvLoadImage(imagePath);
                        double regEffectiveAreaWidth = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.VideoParameter.RegEffectiveAreaWidth;
                        List<MRectR> mRectRs = ViewModelLocator.GetInstance().VideoManagerViewModel.GetMRectRList(regEffectiveAreaWidth, 1, 0, 0, 0);
                        LogHelper.LogInfo("start RecanCropping");
                        points = ImageProcessHelper.RecanCropping(img, mRectRs);
                        LogHelper.LogInfo("RecanCropping end");
                        if (points != null && points.Count > 0)
                        {
                            // Only the first cropped image is decoded; if it is empty the loop
                            // retries at once, and finally releases the frame.
                            IntPtr tempImg = points[0].Image;
                            if (tempImg == IntPtr.Zero)
                            {
                                continue;
                            }
                            LogHelper.LogInfo("get CodeRecognize by cropped points start");
                            codeURls = recognize.CodeRecognize(tempImg, 1, 1);
                            LogHelper.LogInfo("get CodeRecognize by cropped points end");
                            ImageProcessHelper.ReleaseImage(tempImg);
                        }
                        else
                        {
                            LogHelper.LogInfo("get CodeRecognize by full image start");
                            codeURls = recognize.CodeRecognize(img, 1, 1);
                            LogHelper.LogInfo("get CodeRecognize by full image end");
                        }
                        if (img != IntPtr.Zero)
                        {
                            CmImageHelper.mcvReleaseImage(img);
                            img = IntPtr.Zero;
                        }
                        // Images are released before this point, so a deferred stop raised here
                        // aborts this thread without leaking them.
                        IsCanAbort = true;
                        AbortEvent?.Invoke(null, new EventArgs());
                        // Nothing decoded: drawing resumes and the scan retries after three
                        // seconds.
                        if (codeURls == null || codeURls.Count < 1)
                        {
                            DeviceOpManager.IsDrawing = true;
                            Thread.Sleep(3000);
                            continue;
                        }
                        Uri codeUri;
                        // Only the first decoded code is checked; a non-web code ends the scan
                        // without opening anything.
                        if (!TryGetWebLink(codeURls[0], out codeUri))
                        {
                            LogHelper.LogInfo("recognized code is not a web link, it is not opened");
                            ExitRescan(action, true);
                            break;
                        }
                        if (process == null)
                        {
                            process = new Process();
                        }
                        process.StartInfo.FileName = codeUri.AbsoluteUri;
                        process.StartInfo.UseShellExecute = true;
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                        process.Start();
                        ExitRescan(action, true);
                        break;
                    }
                    catch (ThreadAbortException)
                    {
                        throw;
                    }
                    catch (Exception e)
                    {
                        LogHelper.LogError("Message:" + e.Message + "\ndetail:" + e.StackTrace);
                        ExitRescan(action, true);
                        break;
                    }
                    finally
                    {
                        if (img != IntPtr.Zero)
                        {
                            CmImageHelper.mcvReleaseImage(img);
                            img = IntPtr.Zero;
                        }
                    }
                }
            });
            thread.Start();
        }

        /// <summary>
        /// The callback runs on whichever thread calls this, which is the scan thread when the scan
        /// ends itself.
        /// </summary>
        public void ExitRescan(Action action, bool isNoNeedAbort = false)
        {
            // With isNoNeedAbort true the caller is the scan thread itself, so aborting is skipped
            // and only drawing and the thread field are reset.
            if (!isNoNeedAbort)
            {
                // Outside the capture window the thread is aborted directly; inside it the stop is
                // queued on AbortEvent.
                if (IsCanAbort && thread != null)
                {
                    thread.Abort();
                    thread = null;
                    DeviceOpManager.IsDrawing = true;
                }
                else if (AbortEvent == null)
                {
                    AbortEvent += AbortFunc;
                }
            }
            else
            {
                thread = null;
                DeviceOpManager.IsDrawing = true;
            }
            // Close frees the Process object's resources; the opened page is left running.
            if (process != null)
            {
                process.Close();
                process = null;
            }
            if (action != null)
            {
                action();
            }
        }

        private static bool TryGetWebLink(string code, out Uri uri)
        {
            if (!Uri.TryCreate(code == null ? null : code.Trim(), UriKind.Absolute, out uri))
            {
                return false;
            }
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }

        /// <summary>
        /// Runs on the scan thread via AbortEvent, so the field is cleared and drawing restored
        /// before Abort ends that thread.
        /// </summary>
        private void AbortFunc(object sender, EventArgs e)
        {
            if (thread != null)
            {
                Thread current = thread;
                thread = null;
                DeviceOpManager.IsDrawing = true;
                current.Abort();
            }
        }

        /// <summary>
        /// Calls ExitRescan with a direct stop, so a running scan is aborted or queued to abort
        /// after its current pass.
        /// </summary>
        public void Dispose()
        {
            ExitRescan(null);
            if (process != null)
            {
                process.Close();
            }
        }
    }
}
