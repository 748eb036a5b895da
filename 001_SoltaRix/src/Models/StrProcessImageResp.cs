/*
 * Image-processing response holding the result type, text, image data, an integer error field and
 * an untyped result.
 */
namespace SoltaRix.Models
{
    public class StrProcessImageResp
    {
        //返回结果类型
        public string type { get; set; }
        //文本信息
        public string str { get; set; }
        //图片信息
		public string image { get; set; }
        //错误信息
        public int errMsg { get; set; }
        public object result { set; get; }
    }
}
