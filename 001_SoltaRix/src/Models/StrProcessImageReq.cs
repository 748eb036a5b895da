/*
 * Request payload for an image-processing call: the model name, a result-type code and the image
 * stream.
 */
using System.IO;

namespace SoltaRix.Models
{
    public class StrProcessImageReq
    {
        //模型名称：identify、batchidentify、layout版面分析识别
        public string model { get; set; }
        //返回类型：1-pb或者blob，2-json或text
        public int type { get; set; }
        //图片文件
        public Stream file { get; set; }
    }
}
