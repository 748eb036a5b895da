/*
 * File helpers for ITextService: append a line, create an empty file and test whether a file
 * exists. The first two log a failure and return false instead of throwing.
 */
using System;
using System.Linq;
using System.Text;

using System.IO;

using LanleVel.Log;

namespace SoltaRix.Services.Navigation
{
    public class TextService : ITextService
    {
        /// <summary>
        /// 追加文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public bool AppendText(string path, string content)
        {
            // Only IOException is caught here. Other exceptions, such as
            // UnauthorizedAccessException, reach the caller.
            try
            {
                // FileMode.Append creates a missing file and writes after any existing content.
                // Encoding.Default depends on the runtime and system, so the written bytes can
                // differ between machines.
                using (FileStream fs = new FileStream(path, FileMode.Append))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        sw.WriteLine(content);
                    }
                }
            }
            catch (IOException e)
            {
                LogHelper.LogError(e);
                return false;
            }

            return true;
        }

        public bool CreateText(string targetPath)
        {
            bool resultMode = false;           
            try
            {
                // File.Create truncates an existing file to zero length. The returned stream is
                // disposed at once so the file is not left open.
                File.Create(targetPath).Dispose();
                resultMode = true;
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
                resultMode = false;
            }

            return resultMode;
        }

        /// <summary>
        /// 文本文件是否存在
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool TextIsExist(string path)
        {
            return File.Exists(path);
        }
    }
}
