using System;

namespace HttpService
{
    /// <summary>
    /// 描述下载完成事件的参数
    /// </summary>
    public class DownloadComplatedEventArgs : EventArgs
    {
        /// <summary>
        /// 下载完成的文件的完整路径
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// 版本名称
        /// </summary>
        public string VersionName { get; set; }
    }
}
