/*
 * Converts a wave file to MP3 by running ffmpeg from the AudioConvert folder under the
 * application's base directory. It does this through a hidden cmd.exe whose command line is
 * written to its standard input. InitParam must run first to configure the shared Process and
 * build the command. Then either ConvertBySync runs it on the caller's thread or Start runs it on
 * a new thread, and both wait up to 60 seconds before closing the process handle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace SoltaRix.Services
{
    public class WavToMp3Svc : IDisposable
    {
        private Thread thread;
        /// <summary>
        /// One Process object is shared by both conversion paths and reconfigured by each InitParam
        /// call.
        /// </summary>
        private Process process = new Process();
        private string paramLine = "";
        private string cmdPath = @"C:\Windows\System32\cmd.exe";
        /// <summary>
        /// 输入文件
        /// </summary>
        private string InputFile = string.Empty;

        private static WavToMp3Svc instance = new WavToMp3Svc();
        /// <summary>
        /// 实例对象
        /// </summary>
        public static WavToMp3Svc Instance
        {
            get { return instance; }
            set { instance = value; }
        }

        public void Start()
        {
            // Convert runs on a foreground thread, so the application does not exit until it
            // returns.
            thread = new Thread(Convert);
            thread.Start();
        }
        /// <summary>
        /// 异步转换
        /// </summary>
        private void Convert()
        {
            try
            {
                process.Start();
                // The appended "&exit" makes cmd quit after ffmpeg finishes; without it cmd would
                // keep waiting on its input and WaitForExit would run the full 60 seconds.
                process.StandardInput.WriteLine(paramLine + "&exit");
                // Setting AutoFlush to true flushes the line already written, which is what
                // delivers the command to cmd.
                process.StandardInput.AutoFlush = true;
                //等待进程退出，最多60秒
                process.WaitForExit(60000);
                //关闭进程
                process.Close();
            }
            catch (Exception ex)
            {
                // After Dispose the field is null, and then only the log entry is written.
                if (process != null)
                {
                    process.Close();
                }
                LanleVel.Log.LogHelper.LogError("Convert wav to mp3 error:" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="outFile"></param>
        /// <returns></returns>
        public bool InitParam(string inputFile,string outFile)
        {
             // Returns false, leaving the process and command unchanged, when cmd.exe is not at
             // this path.
             if (!File.Exists(cmdPath))
            {
                return false;
            }
            process.StartInfo.FileName = cmdPath;
            process.StartInfo.UseShellExecute = false;     //不使用系统外壳程序启动
            process.StartInfo.RedirectStandardInput = true; //重定向输入
            process.StartInfo.RedirectStandardOutput = false;//不重定向输出
            process.StartInfo.RedirectStandardError = false; //不重定向输出错误
            process.StartInfo.CreateNoWindow = true;        //不创建窗口
            string baseInstalledPath = System.AppDomain.CurrentDomain.BaseDirectory + "AudioConvert";
            // Double quotes are removed because each path is wrapped in quotes on the command
            // line; a null path becomes empty.
            string safeInput = (inputFile ?? "").Replace("\"", "");
            string safeOutput = (outFile ?? "").Replace("\"", "");
            // For C:\t\a.wav and C:\t\a.mp3 this builds: cd <base>AudioConvert & ffmpeg -i
            // "C:\t\a.wav" -f mp3 -acodec libmp3lame -y "C:\t\a.mp3", where -y lets ffmpeg
            // overwrite an existing output.
            paramLine = "cd " + baseInstalledPath + " & " + "ffmpeg -i " + "\"" + safeInput + "\"" +" -f mp3 -acodec libmp3lame -y " +  "\"" + safeOutput + "\"";
            return true;
        }
        /// <summary>
        /// 同步转换
        /// </summary>
        public void ConvertBySync()
        {
            // Same steps as Convert, but on the caller's thread, which is blocked for up to 60
            // seconds, and exceptions reach the caller instead of being logged.
            process.Start();
            process.StandardInput.WriteLine(paramLine + "&exit");
            process.StandardInput.AutoFlush = true;
            //等待进程退出，最多60秒
            process.WaitForExit(60000);
            //关闭进程
            process.Close();
        }

        /// <summary>
        /// 合并wav
        /// </summary>
        /// <param name="inputFiles"></param>
        /// <param name="outputfullName"></param>
        public void CombineWav(List<string> inputFiles, string outputfullName)
        {
        }
        /// <summary>
        /// 合并mp3
        /// </summary>
        /// <param name="inputFiles"></param>
        /// <param name="outputfullName"></param>
        public void CombineMp3(List<string> inputFiles, string outputfullName)
        {
        }

        #region Dispose Methods

        public void Dispose()
        {
            // Aborts a running conversion thread and closes the process; afterwards the instance
            // has no Process and cannot convert again.
            if (thread != null)
            {
                thread.Abort();
                thread = null;
            }
            if (process != null)
            {
                process.Close();
                process = null;
            }
        }
        #endregion
    }
}
