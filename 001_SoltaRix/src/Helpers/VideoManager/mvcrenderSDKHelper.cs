/*
 * Declares the entry points of a native rendering library, each called with the cdecl convention
 * and with strings marshalled as ANSI. Render targets are named by a string key: callers pass a
 * raw frame buffer with its byte size, color-space type, dimensions and a window handle, then read
 * a frame rate or release by that key, or release all. Render types are counted, named, set and
 * read by integer index.
 */
using System;
using System.Text;
using System.Windows.Forms;

using System.Runtime.InteropServices;
namespace SoltaRix.Helpers.VideoManager
{
    public static class mvcrenderSDKHelper
    {
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl, EntryPoint = "mvcrender_init")]
        public static extern int mvcrender_init();

        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl, EntryPoint = "mvcrender_uninit")]
        public static extern void mvcrender_uninit();

        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl, EntryPoint = "mvcrender_render")]
        public static extern int mvcrender_render(string key, IntPtr buff, int size, Enums.VideoManager.MVCColorSpaceType type, int width, int height, IntPtr winHwd);

        /// <summary>
        /// Width and height are passed by reference, so the native side can write values back that
        /// the caller reads after the call returns.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl, EntryPoint = "mvcrender_asyn_render")]
        public static extern int mvcrender_asyn_render(string key, IntPtr buff, int size, Enums.VideoManager.MVCColorSpaceType type, ref int width, ref int height, IntPtr win);

        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl, EntryPoint = "mvcrender_asyn_render_get_fps")]
        public static extern int mvcrender_asyn_render_get_fps(string key, ref double fps);

        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl, EntryPoint = "mvcrender_release_render")]
        public static extern void mvcrender_release_render(string key);

        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl, EntryPoint = "mvcrender_release_all_render")]
        public static extern void mvcrender_release_all_render();

        /// <summary>
        /// The count comes back through the ref argument, not through the int return value.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl, EntryPoint = "mvcrender_get_render_type_count")]
        public static extern int mvcrender_get_render_type_count(ref int count);

        /// <summary>
        /// The caller must size the StringBuilder's capacity before the call, because the
        /// marshaller hands the native side a buffer of only that size.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl, EntryPoint = "mvcrender_get_render_type_string")]
        public static extern int mvcrender_get_render_type_string(int index, StringBuilder name);

        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl, EntryPoint = "mvcrender_set_render_type")]
        public static extern int mvcrender_set_render_type(int index);

        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl, EntryPoint = "mvcrender_get_render_type")]
        public static extern int mvcrender_get_render_type(ref int index); 
        /// <summary>
        /// The library loads on the first call to any method here, so a missing file surfaces as a
        /// DllNotFoundException at that call, not when the class loads.
        /// </summary>
        private const string SDK_DLL_PATH = @"BelsaNexSDK\mvcrender.dll";
    }
}
