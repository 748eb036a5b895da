/*
 * Runs an export with a progress window, and can optionally turn the recognised text into speech.
 * It first registers a progress callback, new or old style depending on type. It then shows the
 * progress window, sets PDF compression, and runs the rest on a background task. Without voicePath
 * it exports srcPathList straight to desPath. With voicePath it exports text for each page, has
 * RecogTheadSvc speak each page into a numbered wav under an AudioFiles folder, optionally
 * converts each piece to mp3, and joins the pieces; a continuation then registers the joined file
 * and calls EndExport.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Helpers.CmOCR;
using CmOCR = SoltaRix.Helpers.CmOCR;
using SoltaRix.Helpers.Export;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;
using SoltaRix.Models.Services;
using System.IO;

#endregion

namespace SoltaRix.Services.Windows
{
	internal class ExportNoneImageNormal : IExportNoneImage
	{
        #region 公共方法

        /// <summary>
        /// Static, so the delegates stay referenced after Export returns and are shared by every
        /// instance; each call to Export replaces the stored delegate.
        /// </summary>
        public static CmOCR.ProgressCallBack callBack;
        public static CmOCR.OldProgressCallBack oldcallBack;

        public bool Export(string GUID, NavigationEnum nagivation, NavigationEnum hotkeyItemNagivation,
            List<string> srcPathList,
            OutputFormatEnum outputFormat, string desPath, string language, Window view, ServiceModel service,
            bool isIHQC = false,  CompressionEnum compressionType = CompressionEnum.Standard,
            VideoManagerViewModel videoManagerViewModel=null,int type=0,string voicePath = "")
        {
            var result = true;
            try
            {
                // A type of 0 picks the new-style progress callback, and any other value picks the
                // old style; the same type is also passed to ShowProcessWindow.
                if(type==0)
                {
                    callBack = new CmOCR.ProgressCallBack(ExportApplictionHelper.Instance.ProgressCallBackHandler);
                    CmOCRProcessHelper.GetProcessProgress(callBack);
                }
                else
                {
                    oldcallBack = new CmOCR.OldProgressCallBack(ExportApplictionHelper .Instance .OldProgressCallBackHandler);
                    CmOCRProcessHelper.GetOldProcessProgress(oldcallBack);
                }
            }
            catch (Exception ex)
            {
                // A failure to register the callback is only logged, and the export still goes
                // ahead.
                LogHelper.LogError(ex);
            }

            // 弹出tip
            var processWindow = ExportApplictionHelper.Instance.ShowProcessWindow(view, outputFormat, srcPathList, null,false,type);
            // 设置PDF压缩类型
            ExportApplictionHelper.Instance.SetPDFCompression(outputFormat, isIHQC, compressionType);
            // Captured by both the task and its continuation; it is set only on the Mp3 speech
            // path and is read only after the task has finished.
            string mp3FileName = string.Empty;
            // Runs on a pool thread, so Export returns before any output exists.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (string.IsNullOrEmpty(voicePath))
                    {
                        // 执行导出
                        ExportApplictionHelper.Instance.ExcuteExport(outputFormat, srcPathList, desPath, compressionType, language);

                    }
                    else
                    {
                        var filePathList = new List<string>();
                        var wavFilePathList = new List<string>();
                        // For example, a voicePath of C:\out\book.wav gives the folder
                        // C:\out\AudioFiles.
                        var voicePathDir = Path.GetDirectoryName(voicePath) + "\\AudioFiles";
                        if (!Directory.Exists(voicePathDir))
                        {
                            Directory.CreateDirectory(voicePathDir);
                        }
                        else
                        {
                            // An existing folder is deleted with its contents and then recreated,
                            // so no pieces from an earlier run get mixed into this run's lists.
                            Directory.Delete(voicePathDir,true );
                            Directory.CreateDirectory(voicePathDir);
                        }
                      
                        var txtPath = RecogTheadSvc.Instance.GetTxtPath(srcPathList);
                        // desPath is the captured parameter, so the continuation passes an empty
                        // string to EndExport in speech mode.
                        desPath = "";
                        // First exports every page together to the text path that GetTxtPath
                        // derives for the whole list.
                        ExportApplictionHelper.Instance.ExcuteExport(outputFormat, srcPathList, txtPath, compressionType, language);

                        // The task is not on the UI thread, so switching the window to TTS mode is
                        // queued to the dispatcher; the DataContext must be a
                        // ProcessWindowViewModel.
                        Application.Current.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                (processWindow.DataContext as ProcessWindowViewModel).SetByTTS();
                            }));
                        for (int i = 0; i < srcPathList.Count; i++)
                        {
                            var item = srcPathList[i];
                            var itemList = new List<string>() { item };
                            txtPath = RecogTheadSvc.Instance.GetTxtPath(itemList);
                            desPath = "";
                            ExportApplictionHelper.Instance.ExcuteExport(outputFormat, itemList, txtPath, compressionType, language);
                            // The loop index is appended so that sources sharing a file name do
                            // not collide; for example, scan.jpg at i = 2 becomes
                            // AudioFiles\scan2.wav.
                            var filepath =voicePathDir+"\\"+ System.IO.Path.GetFileNameWithoutExtension(itemList.FirstOrDefault())+i.ToString()+".wav";
                            wavFilePathList.Add(filepath);
                            // Reset before waking the speech worker, so a signal left over from an
                            // earlier page cannot release the wait early, and the worker's own
                            // signal for this page, however quick, is not cleared; each page
                            // finishes speaking before the next starts, keeping the list order
                            // equal to page order.
                            RecogTheadSvc.Instance.ExportResetEvent.Reset();
                            RecogTheadSvc.Instance.WakeUp(
                            OutputFormatEnum.Text, itemList,
                            compressionType,
                            language,
                            filepath
                            , 0, txtPath);

                            // Blocks this pool thread until the speech worker sets the event; if
                            // the event is never set, the task never ends and EndExport is never
                            // reached.
                            RecogTheadSvc.Instance.ExportResetEvent.WaitOne();

                            if (outputFormat == OutputFormatEnum.Mp3)
                            {

                                var mp3Path = voicePathDir + "\\" + System.IO.Path.GetFileNameWithoutExtension(itemList.FirstOrDefault()) + i.ToString() + ".mp3";
                                filePathList.Add(mp3Path);

                                // When InitParam returns false, the file at voicePath, not this
                                // page's wav, is moved to mp3Path.
                                if (WavToMp3Svc.Instance.InitParam(filepath, mp3Path))
                                {
                                    WavToMp3Svc.Instance.ConvertBySync();
                                }
                                else
                                {
                                    FileInfo fileInfo = new FileInfo(voicePath);
                                    fileInfo.MoveTo(mp3Path);
                                }
                            }
                        }

                        if(outputFormat==OutputFormatEnum.Mp3)
                        {
                            // The joined mp3 sits beside voicePath under the same base name; for
                            // example, C:\out\book.wav gives C:\out\book.mp3.
                            mp3FileName = Path.GetDirectoryName(voicePath) + "\\" + Path.GetFileNameWithoutExtension(voicePath) + ".mp3";;
                            WavToMp3Svc.Instance.CombineMp3(filePathList, mp3FileName);
                        }
                        else if(outputFormat==OutputFormatEnum.Wav )
                        {
                            // For Wav output the pieces are joined into voicePath itself.
                            WavToMp3Svc.Instance.CombineWav(wavFilePathList, voicePath);
                        }
                       
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, so the task completes normally and the
                    // continuation always runs.
                    LogHelper.LogError(ex);
                }
            }).ContinueWith((o) =>
            {
                //新加入文件并将其添加到内存中
                if (!string.IsNullOrEmpty(voicePath))
                {
                    // The output is added only if the joined file actually exists, which covers a
                    // speech step that failed partway through.
                    if(outputFormat==OutputFormatEnum.Mp3)
                    {
                        if (File.Exists(mp3FileName))
                        {
                            ExportApplictionHelper.Instance.AddFolder(mp3FileName, false);
                        }
                    }
                    else if(outputFormat==OutputFormatEnum.Wav)
                    {
                        if (File.Exists(voicePath))
                        {
                            ExportApplictionHelper.Instance.AddFolder(voicePath, false);
                        }
                    }

                }

                // Called whatever the outcome of the task, and on a pool thread rather than the UI
                // thread.
                ExportApplictionHelper.Instance.EndExport(hotkeyItemNagivation, nagivation, GUID, processWindow,
                    desPath, srcPathList);
            });

            // Always true, because nothing in the method assigns false.
            return result;
        }

        #endregion
    }
}
