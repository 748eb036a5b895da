namespace SoltaRix.Models.VideoManager
{
    /// <summary>
    /// Other is pinned at 99, so the values added after Deputy and Certificate (3 and on) never
    /// collide with it.
    /// </summary>
    public enum DeviceTypeEnum
    {
        Main,
        Deputy,
        Certificate,
        TeraVoice,
        MaxD,
        Other = 99
    }

    /// <summary>
    /// The codes are grouped by range: general errors from 0 to 8, device errors from 257, upload
    /// errors from 1025, and missing recognition modules from 1281. These numbers are compared with
    /// native results, so never renumber them.
    /// </summary>
    public enum CmCaptureErrorCodeEnum
    {
        ERR_NONE = 0,
        ERR_UNKNOW,
        ERR_PROPERTY,
        ERR_INIT,
        ERR_OUTOFBOUNDS,
        ERR_NULLPOINT,
        ERR_PARAM,
        ERR_INVALIDPATH,
        ERR_NONSUPPORT,                    //不支持的

        ERR_OPENDEVFAILD = 257,            //连接USB设备失败
        ERR_STARTVIDEOFAILD,                //启动视频失败
        ERR_SETRESOLUTIONFAILD,                //设置分辨率失败
        ERR_AUTOFOCUSFAILD,                    //自动对焦失败
        ERR_CAPTURENULLBUF,                //采集图像空数据
        ERR_SAVEIMAGEFAILD,                    //保存图像失败
        ERR_NOLICENSE,                        //license过期
        ERR_WRITEDEVFAILED,                //向硬件写数据失败
        ERR_FTPCONNECTFAILED = 1025,        //ftp连接失败
        ERR_FTPDISCONNECTFAILED,            //ftp关闭失败
        ERR_FTPADDRESSERROR,                //ftp连接失败地址不对
        ERR_FTPPUTFILEFAILED,                //fpt 上传文件失败
        ERR_HTTPPUTFILEFAILED,                //http 上传文件失败
        ERR_LOADIDCardOCRFAILED = 1281,                // IDCardOCR未加载
        ERR_LOADBARCODEFAILED = 1297,                    //BarCode未加载

        /// <summary>
        /// ERR_DEVICEBUS is set by hand to 258, which is the same value ERR_STARTVIDEOFAILD gets
        /// implicitly. The two names therefore compare equal.
        /// </summary>
        ERR_DEVICEBUS = 258
    };
}
