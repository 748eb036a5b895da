using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SoltaRix.Helpers
{
    public class TTSSDKHelper
    {
        #region 引用DLL方法
        /// <summary>
        /// Every import resolves this DLL by name at first call. If it is missing, that call throws
        /// DllNotFoundException, not an error code.
        /// </summary>
        private const string TTSSDK_DLL_PATH = "TextToSpeek.dll";


        /// <summary>
        /// This is the default flag for ttsSpeak, so by default the call returns without waiting
        /// for speech to finish.
        /// </summary>
        private const int SPF_ASYNC = 1;
        /// <summary>
        /// 初始化TTS
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="WM_TTSAPPCUSTOMEVENT"></param>
        /// <returns></returns>
        [DllImport(TTSSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ttsInit( IntPtr hWnd, uint WM_TTSAPPCUSTOMEVENT);
        /// <summary>
        /// 资源释放
        /// </summary>
        /// <returns></returns>
        [DllImport(TTSSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ttsUnInit();
        /// <summary>
        /// 设置朗读速度
        /// </summary>
        /// <param name="nRate">速度值－10-10之间</param>
        /// <returns>0：成功，失败返回错误码</returns>
        [DllImport(TTSSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ttsSetRate(long nRate);
        /// <summary>
        /// 获取当前朗读速度
        /// </summary>
        /// <param name="nRate"></param>
        /// <returns>0：成功，失败返回错误码</returns>
        [DllImport(TTSSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ttsGetRate(ref long nRate);
        /// <summary>
        /// 设置朗读的相对音量
        /// </summary>
        /// <param name="nVolume">相对音量，0-100之间</param>
        /// <returns>0：成功，失败返回错误码</returns>
        [DllImport(TTSSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ttsSetVolume(int nVolume);
        /// <summary>
        /// 获取当前朗读相对音量
        /// </summary>
        /// <param name="nVolume"></param>
        /// <returns>0：成功，失败返回错误码</returns>
        [DllImport(TTSSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ttsGetVolume(ref int nVolume);
        /// <summary>
        /// 设置朗读TTS引擎
        /// </summary>
        /// <param name="szTokenID">TTS引擎的Token标识</param>
        /// <returns>0：成功，失败返回错误码</returns>
        [DllImport(TTSSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ttdSetVoice(string szTokenID);
        /// <summary>
        /// 获取语音引擎个数
        /// </summary>
        /// <param name="nCount"></param>
        /// <returns>0：成功，失败返回错误码</returns>
        [DllImport(TTSSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ttsGetVoiceCount(ref long nCount);
        /// <summary>
        /// 根据序号获取语音引擎ＩＤ
        /// </summary>
        /// <param name="nIndex">序号， 从0开始小于ttsGetVoiceCount返回的个数</param>
        /// <param name="szTokenID"></param>
        /// <returns>0：成功，失败返回错误码</returns>
        [DllImport(TTSSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ttsGetVoice(int nIndex, StringBuilder szTokenID);
        /// <summary>
        /// 朗读指定内容
        /// </summary>
        /// <param name="strContent">要朗读的内容</param>
        /// <param name="dwFlags">朗读模式</param>
        /// <returns>0：成功，失败返回错误码</returns>
        [DllImport(TTSSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ttsSpeak(string strContent, int dwFlags = SPF_ASYNC);
        /// <summary>
        /// 将指定的文本转换为WAV声波文件
        /// </summary>
        /// <param name="sText">指定的文本.</param>
        /// <param name="sFile">Wav文件的保存路径.</param>
        /// <returns>0：成功，失败返回错误码 </returns>
        [DllImport(TTSSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ttsSaveWav(string sText, string sFile);
        /// <summary>
        /// 暂停朗读
        /// </summary>
        /// <param name="nPause">非0：暂停朗读 0：继续朗读</param>
        /// <returns>0：成功，失败返回错误码</returns>
        [DllImport(TTSSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ttsPause(int nPause);
        /// <summary>
        /// 停止朗读
        /// </summary>
        /// <returns>0：成功，失败返回错误码</returns>
        [DllImport(TTSSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ttsStop();
        /// <summary>
        /// 获取当前朗读状态
        /// </summary>
        /// <param name="Pos"></param>
        /// <param name="Len"></param>
        /// <param name="runingState"></param>
        /// <returns>0：成功，失败返回错误码</returns>
        [DllImport(TTSSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ttsGetSpeakingWord(ref long Pos, ref long Len, ref UInt32 runingState);

        #endregion
    }
}
