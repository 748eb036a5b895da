/*
 * Decodes barcodes with the native CmDecoder helper. CodeRecognize reads the image header behind
 * the native pointer and passes the pixel data and size to the decoder, then fetches each result
 * string by index. IsAvailable checks only that a CmDecoder folder exists beside the executing
 * assembly.
 */
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmDecoder;
using SoltaRix.Helpers.CmImage;
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SoltaRix.Services.Windows
{
    /// <summary>
    /// 条码识别服务 -- CmDecoder
    /// </summary>
    internal class BarCodeRecognize_CmDecoder:IBarCodeRecognize
    {

        public static bool IsAvailable()
        {
            //1.判断编码器文件夹是否存在
            var strUriBuilder = new UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            // CodeBase is a URI, so it is unescaped and reduced to a directory before the
            // subfolder is appended. The folder's contents are not checked.
            var targetPath = Path.GetDirectoryName(Uri.UnescapeDataString(strUriBuilder.Path)) + "\\CmDecoder\\";
            if (!Directory.Exists(targetPath))
            {
                return false;             
            }
            return true;            
        }


        public List<string> CodeRecognize(IntPtr srcImage, int codeType, int recognizationType)
        {
            List<string> result = new List<string>();
            //采用c#调用c++
            if (srcImage == IntPtr.Zero)
            {
                return result;
            }
            // srcImage must point to a native MImage structure, whose Width, Height and Channel
            // are passed to the decoder.
            MImage tempImage = (MImage)System.Runtime.InteropServices.Marshal.PtrToStructure(srcImage, typeof(MImage));
            CmDecoderHelper.process_codes2multi_CSharp(CmImageHelper.mcvGetImageData(srcImage), tempImage.Width, tempImage.Height, tempImage.Channel);
            int iResultCount = CmDecoderHelper.process_getResultCount_CSharp() ;

            if (iResultCount > 0)
            {
                for(int i=0;i < iResultCount;++i)
                {
                    // Each result goes into a buffer of 1024 characters. Only results for which
                    // the native call returns true for this codeType are kept, and the index still
                    // advances past rejected ones.
                    int iLength =1024  ;//返回二维码串的长度
                    StringBuilder strBuilderStr = new StringBuilder(new string('\0', iLength));
                    if (CmDecoderHelper.process_getBarcodeInfo_CSharp(i,strBuilderStr, iLength,codeType))
                    {
                        result.Add(strBuilderStr.ToString());

                        //如果只需要返回第一个结果
                        if (recognizationType == 1)
                        {
                            break;
                        }

                    }

                }
            }
          

            return result;
        }
    }
}
