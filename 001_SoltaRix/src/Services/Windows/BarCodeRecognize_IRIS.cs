/*
 * Recognizes barcodes by saving the native image to a new temporary JPEG file and passing that
 * path to CmOCRProcessHelper.CodeRecognize. When the OCR helper is not initialized, it returns an
 * empty list and saves nothing.
 */
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Helpers.ImageManager;
using LanleVel.Log;
using System;
using System.Collections.Generic;

namespace SoltaRix.Services.Windows
{
    /// <summary>
    /// 条码识别服务 -- IRIS
    /// </summary>
    internal class BarCodeRecognize_IRIS:IBarCodeRecognize
    {
        public List<string> CodeRecognize(IntPtr src, int codeType, int recognizationType)
        {
            
            List<string> result = new List<string>();
            //3.判断初始化是否成功
            if (CmOCRProcessHelper.IsInit)
            {
                //. 图片保存
                string tempPath = PathHelper.GenerateTempFileName(".jpg");
                ImageProcessHelper.SaveImage(tempPath, src, 200, 200, 100);         
                result = CmOCRProcessHelper.CodeRecognize(tempPath, codeType, recognizationType);
            }
            return result;
        }
    }
}
