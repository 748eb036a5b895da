using System.Runtime.Serialization;

namespace HttpService.Models
{
    /// <summary>
    /// 服务器返回的版本信息。version 为 0 表示没有新版本。
    /// </summary>
    [DataContract]
    public class ResultContent
    {
        /// <summary>
        /// 服务器上的版本号
        /// </summary>
        [DataMember(Name = "version")]
        public long version { get; set; }

        /// <summary>
        /// 版本说明
        /// </summary>
        [DataMember(Name = "desc")]
        public string desc { get; set; }
    }
}
