/*
 * Request and response shapes for a picture recognition service, with property names that mirror
 * its JSON fields. TuringPicReqForPam carries credentials, scan and module codes and an extra
 * block of options. TuringPicResp returns a token, speech text, a code, an emotion value and a raw
 * func object. RespFuc, with TitleData, InnerData, HotZoneData and FuncData nested in it, gives
 * typed fields for function data: an intent code, a message, a command URL, title, inner-page and
 * hot-zone data, and OCR and finger switches.
 */
using Newtonsoft.Json.Linq;

namespace SoltaRix.Models.JsonModel
{
    #region 书籍漫游图谱
    public class TuringPicReqForPam
    {
        public string ak { get; set; }
        public string uid { get; set; }
        public string token { get; set; }//扫描枪扫描出从开放平台获取的token值
        public int flag { get; set; }//扫描类型 1 True  2 Picture
        public int type { get; set; }//模块类型 1 book 2 card
        public extra extra { get; set; }//附加参数
    }

    /// <summary>
    /// The per-call option block nested in TuringPicReqForPam.extra. Every int option is 0 on a new
    /// instance until the caller sets it, and 0 is what gets sent if it stays unset.
    /// </summary>
    public class extra
    {
        public string imgFlagId { get; set; }
        public int cameraId { get; set; }//摄像头编号         
        public int bookId { get; set; }//源端文件ID              
        public int innerUrlFlag { get; set; }//调用内网图片，此标志符位1
        public int debug { get; set; }//debug模式参数
        public int typeFlag { get; set; }//1仅检测结果2仅检索结果，默认为3
        public int accessModel { get; set; }
        public int modelOrder { get; set; }//该参数用于标识书籍类型（0：普通书1：故事书2：英文），方便算法发音方案及发音音色。
        public int languageOrder { get; set; }//系统当前使用语言标记 0 中文 1 英文
        public int textFlag { get; set; }//当调用模式为OCR指点模式时，设置该标志
        public string osState { get; set; }//表明当前linux系统状态
    }

    /// <summary>
    /// 响应的公共参数如下。当没有返回结果时，返回结果，会显示未返回结果或是未知请求。
    /// </summary>
    public class TuringPicResp
    {
        public string token { get; set; }
        public string tts { get; set; }
        public int code { get; set; }
        public int emotion { get; set; }//声音表现形式 						 
        /// <summary>
        /// func stays an untyped JObject, so reading it needs key lookups or a conversion such as
        /// ToObject into a typed class.
        /// </summary>
        public JObject func { get; set; }//功能返回
    }

    /// <summary>
    /// 返回指令类功能数据
    /// </summary>
    public class RespFuc
    {
        public int intentCode { get; set; }//表明功能编号                    
        public string msg { get; set; }//错误原因
        public string commandUrl { get; set; }//scroll指令滚动条滚动指令   
        public TitleData titleData { get; set; }//标题界面滚动数据文件
        public InnerData innerData { get; set; }//内页数据文件
        public HotZoneData hotZone { get; set; }//热区数据文件
        public FuncData funcData { get; set; }//功能请求数据文件
        /// <summary>
        /// operateState has no note. As an int, it is 0 when the field is missing from the JSON.
        /// </summary>
        public int operateState { get; set; }
        public string bookSign { get; set; }//表明一本书只进入一次绘本库并过滤至第一页
    }

    public class TitleData//图片的json
    {
        /// <summary>
        /// bookId is a long here and in InnerData, while extra.bookId in the request is an int.
        /// </summary>
        public long bookId { get; set; }//书籍ID                    
        public string name { get; set; }//书名                         
        public string author { get; set; }//作者                      
        public string publisher { get; set; }//出版社                    
        public string cover { get; set; }//封面链接                   
        public string zipUrl { get; set; }//书籍的下载链接，需下载后壳体才能读取
        public int bookVersion { get; set; }//书籍版本号               
        public string nameUrl { get; set; }//书名发音文件下载路径
        public string bookName { get; set; }//书名，OCR模式返回不返回ID
    }

    /// <summary>
    /// 内页数据文件返回
    /// </summary>
    public class InnerData
    {
        public long bookId { get; set; }//书籍ID                 
        public int pageNum { get; set; }//页码                   
        public string url { get; set; }//内页图像下载路径，仅作标识文件名用，图像内的发音文件
        public string pageUrl { get; set; }//一页内所有内容的图像，OCR模式返回，CFG标记文件也在该文件中
    }

    /// <summary>
    /// 热区数据文件返回
    /// </summary>
    public class HotZoneData
    {
        public int pieceIndex { get; set; }//热区定位序号                   
        public string pieceUrl { get; set; }//热区图像下载路径，不需要下载图像内的发音文件
    }

    /// <summary>
    /// 功能请求数据文件返回
    /// </summary>
    public class FuncData
    {
        public int ocr { get; set; }//调用OCR功能，0为关闭、1为开启
        public int finger { get; set; }//指点翻译功能，0为关闭、1为开启
    }
    #endregion

}
