/*
 * Declares cdecl entry points of a native muxer library, with strings marshaled as ANSI. The
 * create call writes a key into a caller-supplied buffer, and that key string then identifies the
 * muxer in the muxer and release calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using SoltaRix.Enums.VideoManager;

namespace SoltaRix.Helpers.VideoManager
{
    public static class mvcmuxerSDKHelper
    {
        /// <summary>
        /// Relative path, resolved by the loader against the process's DLL search order, so the
        /// BelsaNexSDK folder must sit where the executable looks.
        /// </summary>
        private const string SDK_DLL_PATH = @"BelsaNexSDK\mvcmuxer.dll";


        [DllImport(SDK_DLL_PATH, EntryPoint = "mvcmuxer_init", CallingConvention = CallingConvention.Cdecl)]
        public static extern int mvcmuxer_init();


        [DllImport(SDK_DLL_PATH, EntryPoint = "mvcmuxer_uninit", CallingConvention = CallingConvention.Cdecl)]
        public static extern void mvcmuxer_uninit();


        /// <summary>
        /// The native side writes into the StringBuilder, so callers must set its capacity before
        /// the call; the marshaler passes a buffer of that size.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mvcmuxer_get_version", CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int mvcmuxer_get_version(StringBuilder version);


        /// <summary>
        /// The key is an output buffer sized by its capacity; audio settings are passed alongside
        /// the is_audio flag.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mvcmuxer_create_muxer", CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int mvcmuxer_create_muxer(StringBuilder key, String path, int width, int height,
            MVCMediaType type, int frame_rate,
            int v_gop_size, int is_audio, int a_channels, int a_sample_rate, int a_bit_rate);


        /// <summary>
        /// buff must point to unmanaged or pinned memory holding size bytes.
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "mvcmuxer_muxer", CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int mvcmuxer_muxer(String key, IntPtr buff, int size, int is_audio);

        [DllImport(SDK_DLL_PATH, EntryPoint = "mvcmuxer_release_muxer", CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int mvcmuxer_release_muxer(String key);
    }
}
