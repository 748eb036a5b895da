// Stand-in for the SDL2-CS binding (namespace SDL2, class SDL), which no registry serves for net48:
// the DllImport declarations, constants and structs of SDL2.dll that 005 and 001 call. SDL2.dll
// itself is a native library that is not part of the project.
using System;
using System.Runtime.InteropServices;

namespace SDL2
{
    public static class SDL
    {
        private const string nativeLibName = "SDL2.dll";

        public const uint SDL_INIT_VIDEO = 0x00000020;

        // SDL_PIXELFORMAT values as SDL_pixels.h defines them (FourCC codes and packed layouts).
        public const uint SDL_PIXELFORMAT_YUY2 = 0x32595559;
        public const uint SDL_PIXELFORMAT_IYUV = 0x56555949;
        public const uint SDL_PIXELFORMAT_BGR24 = 0x17401803;

        [Flags]
        public enum SDL_RendererFlags : uint
        {
            SDL_RENDERER_ACCELERATED = 0x00000002
        }

        [Flags]
        public enum SDL_RendererFlip
        {
            SDL_FLIP_NONE = 0x00000000,
            SDL_FLIP_HORIZONTAL = 0x00000001,
            SDL_FLIP_VERTICAL = 0x00000002
        }

        public enum SDL_TextureAccess
        {
            SDL_TEXTUREACCESS_STREAMING = 1
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SDL_Rect
        {
            public int x;
            public int y;
            public int w;
            public int h;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SDL_Point
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SDL_Surface
        {
            public uint flags;
            public IntPtr format;
            public int w;
            public int h;
            public int pitch;
            public IntPtr pixels;
            public IntPtr userdata;
            public int locked;
            public IntPtr list_blitmap;
            public SDL_Rect clip_rect;
            public IntPtr map;
            public int refcount;
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_Init(uint flags);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_Quit();

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SDL_CreateWindowFrom(IntPtr data);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_DestroyWindow(IntPtr window);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_SetWindowSize(IntPtr window, int w, int h);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SDL_CreateRenderer(IntPtr window, int index, SDL_RendererFlags flags);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_DestroyRenderer(IntPtr renderer);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SDL_CreateTexture(IntPtr renderer, uint format, int access, int w, int h);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_DestroyTexture(IntPtr texture);

        /// <summary>
        /// SDL2-CS also offers an overload that takes the rectangle as an IntPtr, so IntPtr.Zero
        /// can update the whole texture; this stub accepts only a rectangle.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_UpdateTexture(IntPtr texture, ref SDL_Rect rect, IntPtr pixels, int pitch);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_SetRenderDrawColor(IntPtr renderer, byte r, byte g, byte b, byte a);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_RenderClear(IntPtr renderer);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_RenderCopyEx(IntPtr renderer, IntPtr texture, IntPtr srcrect, ref SDL_Rect dstrect,
            double angle, ref SDL_Point center, SDL_RendererFlip flip);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_RenderDrawLines(IntPtr renderer, [In] SDL_Point[] points, int count);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_RenderPresent(IntPtr renderer);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_RenderReadPixels(IntPtr renderer, ref SDL_Rect rect, uint format, IntPtr pixels, int pitch);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SDL_CreateRGBSurface(uint flags, int width, int height, int depth,
            uint Rmask, uint Gmask, uint Bmask, uint Amask);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_FreeSurface(IntPtr surface);

        /// <summary>
        /// SDL2-CS converts the file name and mode to UTF-8 before calling SDL, which expects
        /// UTF-8. This stub marshals them as LPStr, which on .NET Framework for Windows uses the
        /// system ANSI code page, so a non-ASCII path can reach SDL in a different form.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr SDL_RWFromFile([MarshalAs(UnmanagedType.LPStr)] string file, [MarshalAs(UnmanagedType.LPStr)] string mode);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int SDL_SaveBMP_RW(IntPtr surface, IntPtr dst, int freedst);

        /// <summary>
        /// SDL_SaveBMP is a macro in SDL's C header: it writes the surface to a file through SDL_SaveBMP_RW.
        /// </summary>
        public static int SDL_SaveBMP(IntPtr surface, string file)
        {
            return SDL_SaveBMP_RW(surface, SDL_RWFromFile(file, "wb"), 1);
        }
    }
}
