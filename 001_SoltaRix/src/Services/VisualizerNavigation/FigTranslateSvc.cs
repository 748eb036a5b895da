/*
 * Singleton service that turns an image into translated text. The CmOCR SDK writes the recognized
 * text to a temp file; it is stripped of line breaks and listed symbols, sent to
 * BaiduTranslateSvc, and the first result's TTS audio may be downloaded and played on a shared
 * MediaPlayer. AutoFigTransCallBack is the automatic path: it captures a frame, has the native
 * segmenter crop it around two points and runs FigTranslate, reporting through the begin, result
 * and failed events. Init must run first, and IsRecoging makes the automatic path skip frames
 * while a translation is running.
 */
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Models.SubWindows;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.VideoManager;
using HttpService;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace SoltaRix.Services.VisualizerNavigation
{
    public class FigTranslateSvc
    {
        private static FigTranslateSvc instance = new FigTranslateSvc();
        public static FigTranslateSvc Instance => instance;
        public event EventHandler<AutoFigTransResultEventArg> AutoFigTransResultHanle;
        public event EventHandler<EventArgs> AutoFigTransFailedHandle;
        public event EventHandler<EventArgs> AutoFigTransBeginHandle;

        /// <summary>
        /// Set by Init from the assembly name; it is used both as the SDK's current directory and
        /// as a subfolder of the OCR output path in FigTranslate.
        /// </summary>
        private string curOCRDirectoryName;
        public string CurOCRDirectoryName
        {
            get { return curOCRDirectoryName; }
            set { curOCRDirectoryName = value; }
        }

        /// <summary>
        /// Defaults are English to Simplified Chinese; NCode is sent to the translator and Name to
        /// the OCR engine as its language.
        /// </summary>
        FigTransLanguage srcLanguage = new FigTransLanguage { NCode = "en", Name = "English" };
        public FigTransLanguage SrcLanguage
        {
            get { return srcLanguage; }
            set { srcLanguage = value; }
        }

        FigTransLanguage destLanguage = new FigTransLanguage { NCode = "zh", Name = "Simplified chinese" };
        public FigTransLanguage DestLanguage
        {
            get { return destLanguage; }
            set { destLanguage = value; }
        }

        /// <summary>
        /// RePlay reuses mp3Path, so it replays whatever PlayMp3 or GetPlayMp3 saved last.
        /// </summary>
        private Thread thread { get; set; }
        private string mp3Path { get; set; }
        private MediaPlayer player;
        private bool playerIsOpen;

        /// <summary>
        /// FigTranslate sets this at start and clears it on each of its exit branches, including
        /// the fault handler; AutoFigTransCallBack checks it to avoid starting an overlapping run.
        /// </summary>
        public bool IsRecoging { get; set; }

        public void Init()
        {
            string curDirName = Assembly.GetExecutingAssembly().GetName().Name;
            CurOCRDirectoryName = curDirName;
            CmOCRSDKHelper.CmOCRSDK_SetCurDirectory(CurOCRDirectoryName);
            player = new MediaPlayer();
            player.MediaOpened += Player_MediaOpened;
            player.MediaEnded += Player_MediaEnded;
        }

        /// <summary>
        /// Removes \n, \t and \r, then deletes every character in the regex class, such as
        /// brackets, dashes, underscores, quotes and currency signs; spaces are kept. Example:
        /// "[Hello]-" followed by a newline and "world" becomes "Helloworld".
        /// </summary>
        public string SpecialCode(string s)
        {
            var str = s.Replace("\n", "").Replace("\t", "").Replace("\r", "");
            return Regex.Replace(str, @"[\[\]\^\-_×――(^)$%~!/@#$…&%￥<>《》|【】■♦＝'｀：•`·""‘’“”-]", "");
        }

        /// <summary>
        /// 保存图片并填出弹框
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="savePath"></param>
        public void SaveRects(string imagePath, string savePath)
        {
            IProcessWindowFactory processFactory = null;
            Window processWindow = null;
            Dictionary<string, string> CurrentPackage = LanguageHelper.CurrentPackage;
            processFactory = IocContainer.Resolve<IProcessWindowFactory>();
            // The window is created and shown on the caller's thread. Drawing and saving run on a
            // worker, and closing the window is sent back through the dispatcher.
            processWindow = processFactory.CreateOnlyProcessWindow(CurrentPackage["EXPORTTIPTITLEKEY"]+"...", ViewModelLocator.MainViewInstance, false);
            // This native image handle is drawn on for every rectangle, then saved and released in
            // the continuation, and must not be used after mcvReleaseImage.
            IntPtr imageSrc = CmImageHelper.mcvLoadImage(imagePath);
            Task.Factory.StartNew(()=> 
            {
                // Every rectangle in the public mRectRs list is drawn; this method neither fills
                // nor clears the list.
                foreach (var item in mRectRs)
                {
                    CmImageHelper.mcvDrawRectR(imageSrc, item,new MColor{ m_nR=59, m_nG= 153, m_nB=252},5);
                }
            }).ContinueWith( (r)=> 
            {
                // The continuation has no options, so the save, the release and the success tip
                // also run if the drawing task faulted.
                CmImageHelper.mcvSaveImage(savePath, imageSrc, -1, -1, 75, false);
                CmImageHelper.mcvReleaseImage(imageSrc);
                Application.Current.Dispatcher.BeginInvoke(new Action(()=> 
                {
                    processWindow.Close();
                }));
                ShowDialogHelper.ShowAutoCloseWindow("", "", CurrentPackage["Key_Translator_RectAddSuccessTip"] + savePath);
            });
            processWindow.Show();
        }

        public List<MRectR> mRectRs = new List<MRectR>();

        public void FigTranslate(string imgPath, Enums.NavigationEnum navigation, bool isPlayAudio, Action<string> ocrAction, Action<string, string, string, TransResp, bool> uiAction, Action failAction)
        {
            var res = string.Empty;
            var fileName = Path.GetFileNameWithoutExtension(imgPath);
            // For an image D:\img\page1.png the recognized text lands in
            // <temp>\OCRTempFile\<CurOCRDirectoryName>\page1.txt, which the continuation reads
            // back.
            var ocrDesPath = Path.GetTempPath() + "\\OCRTempFile\\" + CurOCRDirectoryName + "\\" + fileName + ".txt";
            string content = "";
            // There are three stages. A worker runs OCR, and ProcessOCR blocks until the SDK
            // finishes; a continuation reads, cleans and translates the text; and a continuation
            // that runs only on a fault logs the error and calls failAction.
            Task.Factory.StartNew(() =>
            {
                IsRecoging = true;
                // Orientation correction is switched on for this conversion, and ProcessOCR
                // switches it off again after the SDK call.
                OpenOrientationInExport(true);
                return ProcessOCR(new List<string> { imgPath }, ocrDesPath, SrcLanguage.Name);
            }).ContinueWith((r) =>
            {
                if (r.Result)
                {
                    //读取ocrtxt文件
                    content = File.ReadAllText(ocrDesPath);
                    content = SpecialCode(content);
                    bool ishasAudio = false;
                    // Cleaned text of 6000 characters or more is rejected before any translation
                    // request, with a warning and failAction.
                    if (content.Length >= 6000)
                    {
                        IsRecoging = false;
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "The original content is too long");
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            failAction?.Invoke();
                        }));
                        return;
                    }
                    if (!string.IsNullOrEmpty(content))
                    {
                        // ocrAction is queued on the UI thread while translation carries on in the
                        // worker.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (ocrAction != null)
                            {
                                ocrAction(content);
                            }
                        }));
                        // The translation request runs synchronously on the worker. A throw here
                        // or from JSON parsing faults the task and reaches the fault-only
                        // continuation. A response without trans_result leaves res empty, and
                        // uiAction still runs with ishasAudio false.
                        string jsonstr = BaiduTranslateSvc.Translate(content, SrcLanguage.NCode, DestLanguage.NCode);
                        var resModel = JsonConvert.DeserializeObject<TransResp>(jsonstr);
                        if (resModel != null && resModel.trans_result != null)
                        {
                            // Only the first translation entry is used; with an empty trans_result
                            // FirstOrDefault returns null, this line throws and failAction runs.
                            res = resModel.trans_result.FirstOrDefault().dst;
                            var src_tts = resModel.trans_result.FirstOrDefault().src_tts;
                            var dst_tts = resModel.trans_result.FirstOrDefault().dst_tts;
                            // 发音音频s
                            if (!string.IsNullOrEmpty(dst_tts) && isPlayAudio && content.Length <= 500)
                            {
                                ishasAudio = PlayMp3(dst_tts, navigation, "TTSMP3");
                            }
                            else
                            {
                                ishasAudio = false;
                            }
                        }
                        IsRecoging = false;
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (uiAction != null)
                            {
                                uiAction(content, res, jsonstr, resModel, ishasAudio);
                            }
                        }));
                    }
                    else
                    {
                        IsRecoging = false;
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["Key_Translator_RecogFailedTip"], LanguageHelper.CurrentPackage["IDCARDFAILURETIPKEY"]);
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            failAction?.Invoke();
                        }));
                    }
                }
                else
                {
                    IsRecoging = false;
                    ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["Key_Translator_RecogFailedTip"], LanguageHelper.CurrentPackage["IDCARDFAILURETIPKEY"]);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        failAction?.Invoke();
                    }));
                }
            }).ContinueWith((t) =>
            {
                // Runs only when the translate stage faulted; that includes an OCR exception,
                // which r.Result rethrows. GetBaseException gives the innermost error for the log.
                LogHelper.LogInfo("FigTranslate error:" + t.Exception?.GetBaseException().Message);
                IsRecoging = false;
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    failAction?.Invoke();
                }));
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// state is the number of MPoint structs at mPoints. The first two points, or the first
        /// point twice when state is 1, go into an MBookInfo with TopCount 2, and mcvText_seg crops
        /// the captured frame. The crop is saved and translated if no translation is running. The
        /// method returns false only for a null point pointer; other paths return true even after
        /// the failed event fires.
        /// </summary>
        public bool AutoFigTransCallBack(int state, IntPtr mPoints)
        {
            // Begin is raised before any check, so listeners also see it when the call ends in
            // AutoFigTransFailedHandle.
            AutoFigTransBeginHandle?.Invoke(this, null);
            var imgPath = PathHelper.CreateSrcTempleImageFilePath(Enums.NavigationEnum.Visualizer,  "FigTrans");
            var folder = Path.GetDirectoryName(imgPath);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            var vm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            vm.GetCapturePicture(imgPath, vm.MainDeviceScene.CurrentDevice);
            IntPtr headImageSrc = CmImageHelper.mcvLoadImage(imgPath);
            IntPtr mBookInfoPtr = IntPtr.Zero;
            if (mPoints== IntPtr.Zero)
            {
                AutoFigTransFailedHandle?.Invoke(this, null);
                return false;
            }
            MPoint[] mPoints1=new MPoint[state];
            
            for (int i = 0; i < state; i++)
            {
                // Each struct is read at the base address plus i times its marshalled size; e.g.
                // if MPoint marshals to 8 bytes, the third point starts 16 bytes in.
                IntPtr P = (IntPtr)((int)mPoints + i * Marshal.SizeOf(typeof(MPoint)));
                mPoints1[i] = (MPoint)Marshal.PtrToStructure(P, typeof(MPoint));
            }
            MBookInfo BookInfo = new MBookInfo();
            // Top gets 5000 slots, of which only indexes 0 and 1 are filled, and TopCount is set
            // to 2 to match.
            BookInfo.Top = new MPoint[5000];
            MPoint mpoint1 = new MPoint();
            mpoint1.X = mPoints1[0].X;
            mpoint1.Y = mPoints1[0].Y;
            BookInfo.Top[0] = mpoint1;
            LogHelper.LogInfo("Mpoint1=>x:" + mPoints1[0].X.ToString() + ",  y:" + mPoints1[0].Y);
            MPoint mpoint2 = new MPoint();
            if (state > 1)
            {
                mpoint2.X = mPoints1[1].X;
                mpoint2.Y = mPoints1[1].Y;
                LogHelper.LogInfo("Mpoint2=>x:" + mPoints1[1].X.ToString() + ",  y:" + mPoints1[1].Y);
            }
            else
            {
                mpoint2.X = mPoints1[0].X;
                mpoint2.Y = mPoints1[0].Y;
            }
            BookInfo.Top[1] = mpoint2;
            BookInfo.TopCount = 2;
            // The struct is copied to unmanaged memory for mcvText_seg and read back into info
            // after the call. The checks below use that read-back copy, and the buffer is freed
            // right after.
            IntPtr lBookInfo = Marshal.AllocHGlobal(Marshal.SizeOf(BookInfo));
            Marshal.StructureToPtr(BookInfo, lBookInfo, true);
            mBookInfoPtr = CmImageHelper.mcvText_seg(headImageSrc, lBookInfo);
            CmImageHelper.mcvReleaseImage(headImageSrc);

            MBookInfo info = (MBookInfo)Marshal.PtrToStructure(lBookInfo, typeof(MBookInfo));
            Marshal.FreeHGlobal(lBookInfo);
            // The crop is saved only if the read-back struct still has Top points; otherwise the
            // failed event fires and the returned image handle is released unsaved.
            if (info.Top != null && info.Top.Length > 0 && info.TopCount > 0  )
            {
                var imageFilePath = PathHelper.CreateSrcTempleImageFilePath(Enums.NavigationEnum.Visualizer, "FigTransImage");
                var directory = Path.GetDirectoryName(imageFilePath);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                CmImageHelper.mcvSaveImage(imageFilePath, mBookInfoPtr, -1, -1, 75, false);
                CmImageHelper.mcvReleaseImage(mBookInfoPtr);

                // A frame that arrives while IsRecoging is true is saved to disk but not
                // translated, and no event reports it.
                if (!Instance.IsRecoging)
                {
                    FigTranslateSvc.Instance.FigTranslate(imageFilePath, Enums.NavigationEnum.Visualizer, true, null, (content, res, jsonstr, resModel, ishasAudio) =>
                    {
                        AutoFigTransResultHanle?.Invoke(this, new AutoFigTransResultEventArg
                        {
                            Content = content,
                            Res = res,
                            ResModel = resModel
                        });
                    }, () =>
                    {
                        AutoFigTransFailedHandle?.Invoke(this, null);
                    });
                }
            }
            else
            {
                AutoFigTransFailedHandle?.Invoke(this, null);
                CmImageHelper.mcvReleaseImage(mBookInfoPtr);
            }

            return true;
        }

        /// <summary>
        /// Downloads url to a new GUID-named MP3 in the &lt;navigation&gt;\&lt;dicrctoryName&gt;
        /// subfolder of the temp folder, stops current playback and starts a new playback thread on
        /// that file.
        /// </summary>
        public void GetPlayMp3(string url, Enums.NavigationEnum navigation, string dicrctoryName)
        {
            string Mp3 = Guid.NewGuid() + ".mp3";
            mp3Path = Path.Combine(PathHelper.GetTempFolderPath(), Path.Combine(navigation.ToString(), dicrctoryName), Mp3);
            var folder = Path.GetDirectoryName(mp3Path);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            UpdateService.Instance.DownFileByUrl(url, mp3Path);
            AbortMp3Thread();
            thread = new Thread(Mp3PlayFuc) { };
            thread.Start(mp3Path);
        }

        /// <summary>
        /// Like GetPlayMp3, but it fetches destTTSUrl itself with a POST and a 6000 ms timeout and
        /// copies the response in 200 KB chunks. Any exception returns false and starts no
        /// playback.
        /// </summary>
        public bool PlayMp3(string destTTSUrl, Enums.NavigationEnum navigation, string dicrctoryName)
        {
            try
            {
                HttpWebRequest request1 = (HttpWebRequest)WebRequest.Create(destTTSUrl);
                request1.Method = "POST";
                request1.ContentType = "application/x-www-form-urlencoded";
                request1.UserAgent = null;
                request1.Timeout = 6000;
                Stream stream1 = ((HttpWebResponse)request1.GetResponse()).GetResponseStream();
                string Mp3 = Guid.NewGuid() + ".mp3";
                mp3Path = Path.Combine(PathHelper.GetTempFolderPath(), Path.Combine(navigation.ToString(), dicrctoryName), Mp3);
                var folder = Path.GetDirectoryName(mp3Path);
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                int iBuffSize = 1024 * 200;
                byte[] bTemp = new byte[iBuffSize];
                using (FileStream sendfs = new FileStream(mp3Path, FileMode.OpenOrCreate))
                {
                    int length = stream1.Read(bTemp, 0, iBuffSize);
                    while (0 < length)
                    {
                        sendfs.Write(bTemp, 0, length);
                        length = stream1.Read(bTemp, 0, iBuffSize);
                    }
                    sendfs.Close();
                }
                stream1.Close();
                request1.Abort();

                // If the saved file, read as UTF-8 text, contains both error_code and the listed
                // code, false is returned and nothing plays; the file stays on disk.
                string message = File.ReadAllText(mp3Path, Encoding.UTF8);
                if (message.Contains("error_code") && message.Contains("92003"))
                {
                    return false;
                }

                AbortMp3Thread();
                thread = new Thread(Mp3PlayFuc) { };
                thread.Start(mp3Path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Replays the last saved mp3Path. If nothing was saved yet, Mp3PlayFuc gets null and only
        /// stops an open player.
        /// </summary>
        public void RePlay()
        {
            AbortMp3Thread();
            thread = new Thread(Mp3PlayFuc) { };
            thread.Start(mp3Path);
        }

        /// <summary>
        /// Does nothing unless a playback thread exists. The player calls are queued on the
        /// application dispatcher, which the player needs when Init created it on the UI thread.
        /// </summary>
        public void AbortMp3Thread()
        {
            if (thread != null)
            {
                thread.Abort();
                thread = null;
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (playerIsOpen)
                    {
                        player.Stop();
                        player.Close();
                        playerIsOpen = false;
                    }
                }));
            }
        }

        /// <summary>
        /// The thread only queues work and ends; the stop, open and play run on the dispatcher, and
        /// any open media is closed first.
        /// </summary>
        private void Mp3PlayFuc(object mp3Path)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (playerIsOpen)
                {
                    player.Stop();
                    player.Close();
                    playerIsOpen = false;
                }
                if (mp3Path != null)
                {
                    player.Open(new Uri(mp3Path.ToString()));
                    player.Play();
                }
            }));
        }

        private void Player_MediaEnded(object sender, EventArgs e)
        {
            playerIsOpen = false;
        }

        private void Player_MediaOpened(object sender, EventArgs e)
        {
            playerIsOpen = true;
        }

        /// 设置为自动转换模式方向校正 true  直接转换模式方向校正 false
        public void OpenOrientationInExport(bool value)
        {
            CmOCRSDKHelper.CmOCRSDK_SetPreprocessingParameters(false, value, false, false, 0, false);
        }

        /// <summary>
        /// Adds every path in srcPath to the SDK list, converts them to dstPath in the given
        /// language, then polls every 500 ms until the worker replaces the -99 placeholder with the
        /// SDK result. A result of 0 means success. The call blocks the calling thread, so
        /// FigTranslate runs it from a worker.
        /// </summary>
        public bool ProcessOCR(List<string> srcPath, string dstPath, string language)
        {
            var ret = -99;
            Task.Factory.StartNew(() =>
            {
                foreach (var item in srcPath)
                {
                    CmOCRSDKHelper.CmOCRSDK_AddFileToRecognizeList(item);
                }
                ret = CmOCRSDKHelper.CmOCRSDK_ConvertToFile(dstPath, language);
                OpenOrientationInExport(false);
            });
            while (ret == -99)
            {
                Thread.Sleep(500);
            }
            LogHelper.LogInfo("ProcessOCR res:" + ret.ToString());
            if (ret != 0)
            {
                return false;
            }
            return true;
        }
    }
}
