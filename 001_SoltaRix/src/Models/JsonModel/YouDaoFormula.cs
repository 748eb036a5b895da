using Newtonsoft.Json.Linq;

namespace SoltaRix.Models.JsonModel
{
    /// <summary>
    /// 有道公式返回的json
    /// </summary>
    public class YouDaoFormulaResp
    {
        /// <summary>
        /// Error code is a string; 101 and 102 mean no content was returned, 103 means a format
        /// error.
        /// </summary>
        public string errorCode { get; set; }//错误码 101：没有内容返回，102：没有内容返回 ,103 格式错误
        /// <summary>
        /// This property is capitalized unlike the others; Newtonsoft matches names
        /// case-insensitively by default.
        /// </summary>
        public FormulaResult Result { get; set; }
    }

    /// <summary>
    /// 有道公式识别识别格式
    /// </summary>
    public class FormulaResult
    {
        public string orientation { get; set; }//Up | Down | Left | Right
        /// <summary>
        /// Regions and lines stay as JArray and can be converted into Regions and Lines when
        /// needed.
        /// </summary>
        public JArray regions { get; set; }//[ region ]
    }

    public class Regions
    {
        /// <summary>
        /// Four corner points given as text, in the order top-left, top-right, bottom-right,
        /// bottom-left.
        /// </summary>
        public string boundingBox { get; set; }//重识别区域，格式为 (x1,y1),(x2,y2),(x3,y3),(x4,y4)  顺序为：左上、右上、右下、左下              
        public string dir { get; set; }//h |v                     
        public string lang { get; set; }//ch |en                    
        public JArray lines { get; set; }//[ line ]  
    }

    public class Lines
    {
        public string boundingBox { get; set; }                                          
        public string text_height { get; set; }
        public string text { get; set; }
        public string type { get; set; }
    }
}
