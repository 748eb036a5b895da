/*
 * Turns recognised image pages into text files in a per-session temp folder and then, through
 * SpeechText, into wave files, using one background worker that WakeUp feeds. WakeUp pushes a
 * request onto a locked stack and signals an event. The worker takes only the newest request and
 * drops older ones, builds the text path from the source paths, and reuses or merges per-page text
 * where it can. Otherwise it exports text and strips symbols, then synthesises speech unless the
 * mode is 1. Every job ends by setting ExportResetEvent and publishing a voice-state event,
 * whether it succeeded or failed. Start must run first, because it loads the voices and only then
 * starts the worker.
 */
using LanleVel.Log;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SoltaRix.Models;
using System.Windows;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Controls;
using SoltaRix.Helpers;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Helpers.CmOCR;
using LanleVel.MVVM.Framework;
using SoltaRix.EventHandlers.BookEdit;
using SoltaRix.Models.BookEditWindow;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.Views.SubWindows;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Helpers.Export;

namespace SoltaRix.Services
{
    public class RecogTheadSvc : IDisposable
    {
        /// <summary>
        /// Worker thread running Work; Start creates it only when voices were found, and it loops
        /// until Dispose aborts it or the process ends.
        /// </summary>
        Thread thread;

        private const int DefaultVolume = 100;
        public const int MinVolume = 0;
        public const int MaxVolume = 100;

        private const int DefaultSpeek = 0;
        public const int MinSpeek = -10;
        public const int MaxSpeek = 10;

        private const double DefaultFontSize = 12;
        public const double MaxFontSize = 36;
        public const double MinFontSize = 8;

        #region property
        /// <summary>
        /// Signalled by WakeUp to wake Work; Work resets it at the start of every pass.
        /// </summary>
        private ManualResetEvent resetEvent = new ManualResetEvent(false);
        /// <summary>
        /// Work sets this at the end of every job, including jobs that caught an exception, and
        /// nothing in this class resets it, so while it stays set a WaitOne on it returns at once.
        /// </summary>
        public ManualResetEvent ExportResetEvent = new ManualResetEvent(false);

        /// <summary>
        /// True while Work is idle between jobs and false while a job runs; Dispose aborts the
        /// thread only when this is true.
        /// </summary>
        public bool isCanAbort { get; set; }

        /// <summary>
        /// nVolume, nSpeek and nLanguageName are what CreateVoiceFile passes to SaveToWav, so
        /// values changed through the setters also apply to wave files made afterwards.
        /// </summary>
        private int nVolume { get; set; }

        private int nSpeek { get; set; }

        /// <summary>
        /// Only stored and returned through the font-size accessors; nothing else in this class
        /// reads it.
        /// </summary>
        private double nFontSize = DefaultFontSize;

        private string nLanguageName;

        /// <summary>
        /// Job mode from the most recent WakeUp: 0 merges per-page texts and makes a wave file, 1
        /// makes text only and publishes UpdateImageTextEventArg, and any other value makes text
        /// and voice without merging. Work reads this field when the job runs, not from the job's
        /// model.
        /// </summary>
        private int type;

        private bool isEnabled;

        private bool isDeleting;

        /// <summary>
        /// Pending requests; Work pops the newest and clears the rest, so when several WakeUp calls
        /// arrive while the worker is busy, only the last one is processed.
        /// </summary>
        private Stack<TTSModel> Models = new Stack<TTSModel>();

        public List<TTSLanguageModel> TTSLanguages = new List<TTSLanguageModel>();

        /// <summary>
        /// Base names of the current job's source files, filled by GetTxtPath and read by
        /// CombineTxts; Work clears it after the merge step.
        /// </summary>
        private List<string> destTxts = new List<string>();

        /// <summary>
        /// Created when the class is first used; the public setter lets the shared instance be
        /// replaced.
        /// </summary>
        private static RecogTheadSvc instance = new RecogTheadSvc();
        /// <summary>
        /// 实例对象
        /// </summary>
        public static RecogTheadSvc Instance
        {
            get { return instance; }
            set { instance = value; }
        }

        private int Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// False until Start finds at least one installed voice; while it is false, WakeUp ignores
        /// every request.
        /// </summary>
        public bool IsEnabled
        {
            get{ return isEnabled;}
            set { isEnabled = value; }
        }
        /// <summary>
        /// 判断离开tts界面时是否弹窗
        /// </summary>
        public bool IsTTSWaringNoPop { get; set; }
        #endregion

        #region interface
        /// <summary>
        /// 开启服务
        /// </summary>
        public void Start()
        {
            try
            {
                // Voices are loaded first; if loading fails or finds none, the defaults below are
                // still set but no worker is started.
                bool isInit = InitTTS();
                Thread.Sleep(100);
                nSpeek = DefaultSpeek;
                nVolume = DefaultVolume;
                nFontSize = DefaultFontSize;
                // Takes the engine's current voice name so wave files use it until
                // GetLanguageIndex or SetLanguage changes it.
                nLanguageName = SpeechText.Instance.GetLanguageName();
                this.IsTTSWaringNoPop = LastSettingHelper.ReadValue<bool>("Key_TTSWaring_IsNoPopNextTime");
                if (isInit)
                {
                    // A background thread, so the worker does not keep the application alive.
                    thread = new Thread(Work);
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.Message);
            }
        }
        /// <summary>
        /// 唤醒工作进程
        /// </summary>
        private void Work()
        {
            while (true)
            {
                // The reset comes before the stack is checked: a push made before it is caught by
                // the count check, and a Set made after it leaves the event signalled for WaitOne.
                resetEvent.Reset();
                isCanAbort = true;
                TTSModel ocrModel = new TTSModel();
                // Take the newest request at once if one is waiting; otherwise block until WakeUp
                // signals, and go round again if the stack is still empty.
                if (Models.Count > 0)
                {
                    lock (Models)
                    {
                        ocrModel = Models.Pop();
                        Models.Clear();
                    }
                }
                else
                {
                    resetEvent.WaitOne();
                    if (Models.Count > 0)
                    {
                        lock (Models)
                        {
                            ocrModel = Models.Pop();
                            Models.Clear();
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                // From here the job is running, so Dispose will not abort the thread.
                isCanAbort = false;
                // GetTxtPath must run before CombineTxts because it fills destTxts from these
                // paths. Example: one path C:\scan\p1.jpg gives
                // <temp>OCRTempFile\<CurDirectoryName>\p1.txt, while two paths give a name made by
                // FileHelper.GenerateMD5 from both paths joined.
                List<string> paths = ocrModel.RecogSrcPaths;
                // 获取临时文件目录
                string destTxTPath = GetTxtPath(paths);
                // Only mode 0 merges; CombineTxts does nothing for fewer than two pages, so a
                // single-page job keeps any existing text file.
                if (this.type == 0 && this.destTxts.Count > 0)
                {
                    CombineTxts(destTxTPath);
                }
                destTxts.Clear();
                // 判断是否已经导出
                bool isSuccess = true;
                try
                {
                // An existing text file, whether left from an earlier job or just merged, is
                // reused and no export runs.
                if (File.Exists(destTxTPath))
                {
                    // CreateVoiceFile also skips synthesis when the wave file is already there.
                    if (type != 1)
                    {
                        CreateVoiceFile(destTxTPath, ocrModel.VoicePath);
                    }
                    ExportResetEvent.Set();
                }
                else
                {
                    // The OCR export writes the text file and symbols are then stripped from it;
                    // speech is made only if the export actually produced the file.
                    ExportApplictionHelper.Instance.ExcuteExport(OutputFormatEnum.Text, paths, destTxTPath, ocrModel.Compression, ocrModel.Language);
                    // 删除特殊字符
                    FilterSpecialCode(destTxTPath);
                    // 转换为语音
                    if (File.Exists(destTxTPath) && type != 1)
                    {
                        CreateVoiceFile(destTxTPath, ocrModel.VoicePath);
                    }
                    ExportResetEvent.Set();
                }
                }
                catch (Exception ex)
                {
                    // A failure still sets ExportResetEvent and is reported by the state event
                    // below with IsSuccess false.
                    LogHelper.LogError(ex);
                    isSuccess = false;
                    ExportResetEvent.Set();
                }
                // In mode 1 the text file name is published whether or not the job succeeded.
                if (type == 1)
                {
                    // 通知关闭遮罩层（图片可以查看）
                    EventAggregator<UpdateImageTextEventArg>.Instance.Publish(null, new UpdateImageTextEventArg() { FileName = destTxTPath });
                }
                // 通知toolbar已经转换完毕了(如果是异常也发通知)
                EventAggregator<SoltaRix.EventHandlers.TempFile.TempFileVoiceStateChangedEventArg>.Instance.Publish(null,
                                new SoltaRix.EventHandlers.TempFile.TempFileVoiceStateChangedEventArg() { IsSuccess = isSuccess, Paths = paths });
            }

        }
        /// <summary>
        /// 初始化TTS引擎
        /// </summary>
        /// <returns>false不可用</returns>
        private bool InitTTS()
        {
            try
            {
                if (!SpeechText.Instance.GetIsInstanlledVoices())
                {

                    LogHelper.LogInfo("Not exsits tts speaker");
                    IsEnabled = false;
                    return false;
                }
                SpeechText.Instance.Init();
                // 语音包集合
                TTSLanguages = SpeechText.Instance.GetVoices();
                // Enabled only when the engine returns at least one voice; GetLanguageIndex
                // indexes this list and depends on it being non-empty.
                if (TTSLanguages.Count > 0)
                {
                    IsEnabled = true;
                    return true;
                }
                else
                {
                    IsEnabled = false;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // IsEnabled is left unchanged when initialisation throws.
                LogHelper.LogError(ex.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// 波折多余字符
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public string SpecialCode(string s)
        {
            // Backslashes go first, then every character in the bracket class, such as brackets,
            // parentheses, caret, hyphen, underscore, quotes and assorted currency and bullet
            // symbols. For example "a-b[c]_d" becomes "abcd"; letters, digits, spaces and line
            // breaks are kept.
            s = s.Replace("\\", "");
            s = Regex.Replace(s, "[\\[\\]\\^\\-_×――(^)$%~/@#$…&%￥<>《》|【】■♦＝'｀：•`·\"‘’“”-]", "");
            return s;
        }

        /// <summary>
        /// 判断特殊字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private bool FilterChar(string str)
        {
            Regex reg1 = new Regex(@"/^[⺀-鿿]+$/");//判断是否为中文
            Regex reg2 = new Regex(@"[^A-Za-z0-9_]");
            Regex reg3 = new Regex("[ \f\n\r\t\v]");
            // Any character outside ASCII letters, digits and underscore makes this true: "abc_1"
            // gives false, "a b" gives true, and an empty string gives false.
            if (reg1.IsMatch(str) || reg2.IsMatch(str) || reg3.IsMatch(str))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 删除特殊字符
        /// </summary>
        /// <param name="desTxTPath"></param>
        /// <returns></returns>
        private void FilterSpecialCode(string desTxTPath)
        {
            // Rewrites the file in place with its symbols removed, writing it back as UTF-8; a
            // missing file is left alone.
            if (File.Exists(desTxTPath))
            {
                string text = File.ReadAllText(desTxTPath);
                File.WriteAllText(desTxTPath, SpecialCode(text));
            }
        }
        /// <summary>
        /// 转换为语音并保存
        /// </summary>
        /// <param name="desTxTPath"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool CreateVoiceFile(string desTxTPath, string path)
        {
          
            // An existing wave file at path is kept and nothing is synthesised, so a repeated job
            // reuses it; the result is true either way.
            if (!File.Exists(path))
            {
                string text = File.ReadAllText(desTxTPath);
                SpeechText.Instance.SaveToWav(text, path, nSpeek, nVolume, nLanguageName);
            }
            return true;

        }
        /// <summary>
        /// 过滤多余页面, 合并文件
        /// </summary>
        /// <param name="destTxtPath"></param>
        private void CombineTxts(string destTxtPath)
        {
            // Fewer than two page names means there is nothing to merge, and the combined file is
            // left as it is.
            if (destTxts.Count <= 1)
            {
                return;
            }
            if (File.Exists(destTxtPath))
            {
                // The old combined file is deleted first, on the UI thread; Invoke blocks the
                // worker until the deletion has run, so the merge below starts from no file.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    File.Delete(destTxtPath);
                }));
            }

            string desTempPath = Path.GetTempPath() + @"OCRTempFile\" + CmOCRProcessHelper.CurDirectoryName + @"\";
            // If any page text is missing, the merge is abandoned; because the old combined file
            // is already gone, Work then falls back to a fresh export.
            if (!destTxts.All(item => File.Exists(desTempPath + item + ".txt")))
            {
                return;
            }
            // Pages are appended byte for byte in the order of the source paths, with no separator
            // between them.
            using (FileStream fs = new FileStream(destTxtPath, FileMode.OpenOrCreate))
            {
                foreach (string item in destTxts)
                {
                    string tempFullName = desTempPath + item + ".txt";
                    if (File.Exists(tempFullName))
                    {
                        byte[] bytes = File.ReadAllBytes(tempFullName);
                        fs.Write(bytes, 0, bytes.Length);
                    }
                }
                fs.Close();
            }
        }
        /// <summary>
        /// 获取文本合并名称
        /// </summary>
        /// <param name="listPath"></param>
        /// <returns></returns>
        public string GetTxtPath(List<string> listPath)
        {
            // Folder layout shared with CombineTxts and both delete methods: the system temp
            // folder, then OCRTempFile, then CmOCRProcessHelper.CurDirectoryName.
            string desTempPath = Path.GetTempPath() + @"OCRTempFile\" + CmOCRProcessHelper.CurDirectoryName + @"\";
            string listContent = ""; string fileName = "";
            // One source keeps its own base name; an empty list or several sources are named from
            // FileHelper.GenerateMD5 of the concatenated paths. listPath must not be null, since
            // the else branch enumerates it.
            if (listPath != null && listPath.Count == 1)
            {
                fileName = System.IO.Path.GetFileNameWithoutExtension(listPath.FirstOrDefault()) + ".txt";
            }
            else
            {
                foreach (var path in listPath)
                {
                    listContent += path;
                }
                fileName = FileHelper.GenerateMD5(listContent) + ".txt";
            }
            // Replaces destTxts with the base names of all sources, in order, for the CombineTxts
            // call that follows.
            destTxts.Clear();
            foreach (var file in listPath)
            {
                destTxts.Add(Path.GetFileNameWithoutExtension(file));
            }
            return desTempPath + fileName;
        }

        #region delete files and wavs
        /// <summary>
        /// 清除临时文件
        /// </summary>
        public void DeleteOCRTempFile()
        {
            try
            {
                // The isDeleting flag makes a call return without doing anything while a deletion
                // is in progress.
                if (!this.isDeleting)
                {
                    this.isDeleting = true;
                    string desTempPath = Path.GetTempPath() + @"OCRTempFile\" + CmOCRProcessHelper.CurDirectoryName + @"\";
                    DirectoryInfo info = new DirectoryInfo(desTempPath);
                    // Each entry in the folder is passed to File.Delete; the first exception ends
                    // the loop and is logged.
                    foreach (var item in info.GetFileSystemInfos())
                    {
                        File.Delete(item.FullName);
                    }
                    this.isDeleting = false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        /// <summary>
        /// 清除临时文件
        /// </summary>
        /// <param name="itemName"></param>
        public void DeleteOCRFileByName(string itemName)
        {
            try
            {
                string desTempPath = Path.GetTempPath() + @"OCRTempFile\" + CmOCRProcessHelper.CurDirectoryName + @"\";
                DirectoryInfo info = new DirectoryInfo(desTempPath);
                foreach (var item in info.GetFileSystemInfos())
                {
                    FileInfo files = item as FileInfo;
                    if (files != null)
                    {
                        // Files are matched by name prefix, so itemName "p1" removes p1.txt and
                        // any other file whose name starts with p1; subfolders are skipped by the
                        // FileInfo check.
                        if (item.Name.StartsWith(itemName))
                        {
                            File.Delete(item.FullName);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        #endregion

        /// <summary>
        /// 开始语音转换
        /// </summary>
        /// <param name="outputFormat">输出文件为txt 则为原文件层号</param>
        /// <param name="compression">压缩比</param>
        /// <param name="voicePath">语音文件路径</param>
        /// <param name="srcList">需要转换的图片集合</param>
        public void WakeUp(OutputFormatEnum outputFormat, List<string> srcList, CompressionEnum compression, string language, string voicePath, int type = 0, string textPath = "")
        {
            if (IsEnabled)
            {
                TTSModel ocrRceogModel = new TTSModel() { RecogSrcPaths = srcList, OutputFormat = outputFormat, Compression = compression, Language = language, VoicePath = voicePath, TextPath = textPath };
                // The mode is stored in the shared type field, not in the model, so it applies to
                // whichever request the worker handles next.
                this.Type = type;
                lock (Models)
                {
                    // The push uses the same lock that Work uses to pop and clear; the event is
                    // set afterwards so the worker finds the request.
                    Models.Push(ocrRceogModel);
                }
                resetEvent.Set();
            }
        }
        /// <summary>
        /// 文本朗读（右键菜单）
        /// </summary>
        /// <param name="content"></param>
        /// <param name="isReset"></param>
        public void SpeekByText(string content, bool isReset)
        {
            SpeechText.Instance.SpeechByText(content, isReset);
        }
        /// <summary>
        /// 朗读剪切板内容
        /// </summary>
        public void SpeechClipContent()
        {
            SpeechText.Instance.SpeechCliContent();
        }
        /// <summary>
        /// 设置语音包
        /// </summary>
        /// <param name="languageDesc"></param>
        /// <returns></returns>
        public int GetLanguageIndex(string languageDesc)
        {
            // Tokens are matched against voice descriptions. For "Chinese Simplified+English" the
            // text is split at the plus into "Chinese Simplified" and "English"; the left tokens
            // are tried first and the right ones only if none of the left matched. Text after a
            // second plus is ignored.
            string[] desList = languageDesc.Split(' ');
            int index = 0;
            bool flag = false;
            if (languageDesc.Contains("+"))
            {
                desList = languageDesc.Split('+');
                string[] leftDesList = desList[0].Split(' ');
                string[] rightDesList = desList[1].Split(' ');
                if (!GetRegxIndex(leftDesList, ref index))
                {
                    if (!GetRegxIndex(rightDesList, ref index))
                    {
                        index = 0;
                    }
                    else
                    {
                        flag = true;
                    }
                }
                else
                {
                    flag = true;
                }
            }
            else
            {
                if (!GetRegxIndex(desList, ref index))
                {
                    index = 0;
                }
                else
                {
                    flag = true;
                }
            }
            // When no token matched, fall back to the first voice whose description contains
            // "english", or keep index 0 if there is none.
            if (!flag)
            {
                GetRegxIndex(new string[] { "english" }, ref index);
            }

            // The chosen voice becomes both the live voice and the one used for later wave files;
            // an empty TTSLanguages list makes this indexing throw.
            SpeechText.Instance.SetVoice(TTSLanguages[index].Name);
            this.nLanguageName = TTSLanguages[index].Name;
            return index;
        }
        /// <summary>
        /// 获取语言正则
        /// </summary>
        /// <param name="subLanguageDescs"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool GetRegxIndex(string[] subLanguageDescs, ref int index)
        {
            // Voices form the outer loop, so the lowest-numbered voice matching any token wins.
            // The test is a case-insensitive substring check, so an empty token, as from a double
            // space, matches voice 0. On no match, index is left untouched.
            for (int i = 0; i < TTSLanguages.Count; i++)
            {
                foreach (var item in subLanguageDescs)
                {
                    if (TTSLanguages[i].Descrpation.ToLower().Contains(item.ToLower()))
                    {
                        index = i;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 设置语言
        /// </summary>
        /// <param name="item"></param>
        public void SetLanguage(string item)
        {
            // Takes a voice name directly and keeps it for later wave files, without any lookup in
            // TTSLanguages.
            SpeechText.Instance.SetVoice(item);
            this.nLanguageName = item;
        }
        /// <summary>
        /// 获取是否暂停朗读
        /// </summary>
        /// <returns></returns>
        public bool GetIsPause()
        {
           return SpeechText.Instance.GetIsPause();
        }
        /// <summary>
        /// 设置语速
        /// </summary>
        /// <param name="speek"></param>
        public void SetSpeek(int speek)
        {
            // The rate is passed on as given and also kept for later wave files; no range check is
            // made here.
            SpeechText.Instance.SetRate(speek);
            nSpeek = speek;
        }
        /// <summary>
        /// 设置音量
        /// </summary>
        /// <param name="volume"></param>
        public void SetVolume(int volume)
        {
            // The volume is passed on as given and also kept for later wave files.
            SpeechText.Instance.SetVolume(volume);
            nVolume = volume;
        }
        /// <summary>
        /// 获取当前语速
        /// </summary>
        /// <returns></returns>
        public int GetCurSpeek()
        {
            return nSpeek;
        }
        /// <summary>
        /// 获取当前音量
        /// </summary>
        /// <returns></returns>
        public int GetCurVolume()
        {
            return nVolume;
        }
        /// <summary>
        /// 获取当前字号
        /// </summary>
        /// <returns></returns>
        public double GetCurFontSize()
        {
            return nFontSize;
        }

        public void SetCurFontSize(double fontSize)
        {
            nFontSize = fontSize;
        }
        /// <summary>
        /// 暂停朗读
        /// </summary>
        public void Pause()
        {
            SpeechText.Instance.Pause();
        }
        /// <summary>
        /// 继续
        /// </summary>
        public void Resume()
        {
            SpeechText.Instance.Resume();
        }
        /// <summary>
        /// 终止所有朗读
        /// </summary>
        public void StopAll()
        {
            SpeechText.Instance.StopAll();
        }
        /// <summary>
        /// 停止朗读
        /// </summary>
        public void Stop()
        {
            SpeechText.Instance.Stop();
        }
        /// <summary>
        /// 获取朗读是否结束
        /// </summary>
        /// <returns></returns>
        public bool GetIsComplated()
        {
            return SpeechText.Instance.IsComplated;
        }
        /// <summary>
        /// 重置朗读状态
        /// </summary>
        public void ReSetStutas()
        {
            // Only sets the engine's IsComplated flag to true.
            SpeechText.Instance.IsComplated = true;
        }
        /// <summary>
        /// 导出时 判断导出页面 是否能朗读
        /// </summary>
        /// <returns></returns>
        public bool GetIsCanSpeek()
        {
            return SpeechText.Instance.GetIsCanSpeek();
        }
        /// <summary>
        /// 退出朗读界面时是否弹窗
        /// </summary>
        public void PopTTSWaring()
        {
            var vm = new TTSWaringViewModel();
            // ShowDialog blocks the caller until the window closes and the window is owned by the
            // main view, so this has to be called on the UI thread.
            new TTSWaringWin()
            {
                DataContext = vm,
                Owner = ViewModelLocator.MainViewInstance
            }
            .ShowDialog();
        }
        #endregion

        #region Dispose Methods

        public void Dispose()
        {
            // The worker is aborted only while it waits for work; during a job it is left running,
            // and the speech engine is disposed in either case.
            if (thread != null && isCanAbort)
            {
                thread.Abort();
                thread = null;
            }
            SpeechText.Instance.Dispose();
        }
        #endregion
    }
}
