using System;
using System.Collections.Generic;

namespace SoltaRix.Services
{
    internal interface IBarCodeRecognize
    {
        /// <summary>
        /// 识别图片中的条码和二维码
        /// </summary>
        /// <param name="src">图片内容的首地址(首地址必须以3字节对齐)</param>
        /// <param name="codeType">类型</param>
        /// <param name="recognizationType">识别方式</param>
        /// <returns>识别到的识别字符串</returns>
        List<string> CodeRecognize(IntPtr src, int codeType, int recognizationType = 0);
    }
}
