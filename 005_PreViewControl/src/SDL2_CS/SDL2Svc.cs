/*
 * Renders video frames with SDL2 into native window handles, grouped by integer device key.
 * AddNewHandle wraps a handle in an SDL window and renderer and files the new SDL2Model under its
 * key in DevRenders. For each incoming frame, UpdateByDevKey runs PreviewImage on every model of
 * that key. PreviewImage picks a pixel format from the buffer size, uploads the frame to a
 * streaming texture and draws it with the model's zoom, drag, rotation, flip and overlay settings.
 * The other per-key methods only edit those settings, which take effect on the next frame. Init
 * must succeed before anything is drawn, and Dispose destroys the SDL objects and calls SDL_Quit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SDL2;

namespace PreViewControl.SDL2_CS
{
    public  class SDL2Svc : IDisposable
    {

        public SDL2Svc() { }
        /// <summary>
        /// Shared instance created when the type loads and returned by Instance; the constructor is
        /// public, so other instances each get their own DevRenders but share the static isInit and
        /// isReseting flags.
        /// </summary>
        private static SDL2Svc instance = new SDL2Svc();

        /// <summary>
        /// 拷贝
        /// </summary>
        /// <param name="Destination"></param>
        /// <param name="Source"></param>
        /// <param name="Length"></param>
        [DllImport("kernel32.dll", EntryPoint = "CopyMemory", SetLastError = false)]
        public static extern void CopyMemory(IntPtr Destination, IntPtr Source, int Length);

        public static SDL2Svc Instance { get { return instance; } }

        /// <summary>
        /// 是否已经初始化
        /// </summary>
        static bool isInit { get; set; }

        /// <summary>
        /// 控制重新设置的时，不更新画面
        /// </summary>
        static bool isReseting { get; set; }

        /// <summary>
        /// 初始化
        ///   
        ///                                 |----|
        /// 设备ID———>设备句柄集合—————>SDL2Model基本数据结构
        /// 
        /// SDL2Model包含，设备句柄，设备ID，Photo在设备句柄上的各种操作参数（移动，缩放等）,视屏流数据的各种参数（大小，格式等）
        /// </summary>
        /// <returns></returns>
        internal bool Init()
        {
            // Repeat calls after a success return true without touching SDL; after a failed
            // SDL_Init isInit stays false, so PreviewImage draws nothing and a later call tries
            // again.
            if (isInit)
                return true;

            if (SDL.SDL_Init(SDL.SDL_INIT_VIDEO) < 0)
            {
                isInit = false;
                return false;
            }
            isInit = true;
            return true;
        }
        public void Dispose()
        {
            // Holds the map lock so no frame is drawn while the objects go away; unlike
            // RemoveOneHandle, the SDL windows are destroyed too.
            lock (DevRenders)
            {
                if (DevRenders.Count > 0)
                {
                    foreach (KeyValuePair<int, List<SDL2Model>> item in DevRenders)
                    {
                        List<SDL2Model> models = item.Value;

                        if (models != null)
                        {
                            foreach (var model in models)
                            {
                                DestroyModel(model,true);
                            }
                        }
                    }
                }
            }


            // Called after every model is torn down and outside the lock.
            SDL.SDL_Quit();
        }
        /// <summary>
        /// Destroys the model's texture and renderer and zeroes their handles; the SDL window is
        /// destroyed only when isDestroyWindow is true.
        /// </summary>
        private void DestroyModel(SDL2Model model,bool isDestroyWindow)
        {
            if (isDestroyWindow)
            {
                if(model!=null&&model.pWindow!=IntPtr.Zero)
                {
                    SDL.SDL_DestroyWindow(model.pWindow);
                }

                model.pWindow = IntPtr.Zero;
            }
            if (model != null && model.pTexture != IntPtr.Zero)
            {
                SDL.SDL_DestroyTexture(model.pTexture);
            }
            if (model != null && model.pRender != IntPtr.Zero)
            {
                SDL.SDL_DestroyRenderer(model.pRender);
            }

            model.pRender = IntPtr.Zero;
            model.pTexture = IntPtr.Zero;

        }
        /// <summary>
        /// 调试大小
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="handle"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        internal void ReSize(int devKey, IntPtr handle,int width,int height)
        {

            // Finds the model whose handle matches (by its numeric string form) and rebuilds its
            // renderer after resizing the SDL window; an unknown key or handle is ignored.
            if (DevRenders.ContainsKey(devKey))
            {
                List<SDL2Model> models = DevRenders[devKey];

                if (models == null)
                    return;
                var model = models.FirstOrDefault(o => o.m_hWnd.ToString().Equals(handle.ToString()));
                if (model == null)
                    return;
                lock (DevRenders)
                {
                    // PreviewImage returns early while this flag is set.
                    isReseting = true;

                    SDL.SDL_SetWindowSize(model.pWindow, width, height);
                    if (model != null && model.pTexture != IntPtr.Zero)
                    {
                        SDL.SDL_DestroyTexture(model.pTexture);
                    }
                    model.pTexture = IntPtr.Zero;
                    if (model != null && model.pRender != IntPtr.Zero)
                    {
                        SDL.SDL_DestroyRenderer(model.pRender);
                    }

                    // Zeroing the cached size forces the next PreviewImage to create a new
                    // texture, as the old one went with the old renderer.
                    model.m_nWidth = 0;
                    model.m_nHeight = 0;
                    // Same driver index and flags as CreateSDL2Model; if creation fails pRender is
                    // zero and PreviewImage skips drawing.
                    model.pRender = SDL.SDL_CreateRenderer(model.pWindow, 0, SDL.SDL_RendererFlags.SDL_RENDERER_ACCELERATED);


                    isReseting = false;
                }
            }

        }

        /// <summary>
        /// 创建sdlmodel
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="pHandle"></param>
        /// <returns></returns>
        private SDL2Model CreateSDL2Model(int devKey,IntPtr pHandle)
        {
            SDL2Model sdlmodel = new SDL2Model();
            sdlmodel.m_hWnd = pHandle;
            // SDL_CreateWindowFrom wraps the existing native window instead of opening a new one;
            // on failure no model is returned and the caller adds nothing.
            sdlmodel.pWindow = SDL.SDL_CreateWindowFrom(pHandle);
            if (sdlmodel.pWindow == IntPtr.Zero)
                return null;

            // Driver index 0 with hardware acceleration requested; the result is not checked here,
            // and PreviewImage skips drawing while it is zero.
            sdlmodel.pRender = SDL.SDL_CreateRenderer(sdlmodel.pWindow, 0, SDL.SDL_RendererFlags.SDL_RENDERER_ACCELERATED);
            sdlmodel.DeviceKey = devKey;
            return sdlmodel;
        }

        /// <summary>
        /// 添加新的控件
        /// </summary>
        /// <param name="pHandle"></param>
        internal void AddNewHandle(int devKey, IntPtr pHandle)
        {
            // A key can hold several models, one per handle added; adding the same handle again
            // makes a second model, as nothing checks for duplicates.
            if (DevRenders.ContainsKey(devKey))
            {
                List<SDL2Model> models = DevRenders[devKey];

                // A null list under the key is replaced by a new one, which is written back under
                // the lock.
                if (models == null)
                    models = new List<SDL2Model>();

                var sdlmodel = CreateSDL2Model(devKey, pHandle);
                if (sdlmodel == null)
                    return;
                // Only the insertion is locked; the SDL window and renderer are created before the
                // lock is taken.
                lock (DevRenders)
                {
                    models.Add(sdlmodel);
                    DevRenders[devKey] = models;
                }

            }
            else
            {
                List<SDL2Model> models = new List<SDL2Model>();

                var sdlmodel = CreateSDL2Model(devKey, pHandle);
                if (sdlmodel == null)
                    return;
                lock (DevRenders)
                {
                    models.Add(sdlmodel);
                    DevRenders.Add(devKey, models);
                }
            }

        }
        /// <summary>
        /// 移除句柄
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="handle"></param>
        internal void RemoveOneHandle(int devKey, IntPtr handle)
        {
            // Removes the model for this handle and deletes the key when its list empties; with
            // AddNewHandle this keeps the lists under DevRenders non-empty, so the FirstOrDefault
            // lookups elsewhere find a model.
            if (DevRenders.ContainsKey(devKey))
            {
                List<SDL2Model> models = DevRenders[devKey];

                if (models == null)
                    return;
                var model = models.FirstOrDefault(o => o.m_hWnd.ToString().Equals(handle.ToString()));
                if (model == null)
                    return;
                int index = models.IndexOf(model);
                lock (DevRenders)
                {
                    models.RemoveAt(index);

                    if (models.Count == 0)
                    {
                        DevRenders.Remove(devKey);
                    }



                    // false keeps the SDL window made from the handle; only the texture and
                    // renderer are released.
                    DestroyModel(model, false);
                }

            }
        }
        /// <summary>
        /// 根据设备key值更新数据
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="buf"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="size"></param>
        internal void UpdateByDevKey(int devKey, IntPtr buf, int width, int height, int size)
        {
            // Frame entry point: under the map lock the same buffer is drawn into every window of
            // the key, so handle changes, ReSize and Dispose wait for the frame; PreviewImage
            // copies the buffer, so it is only read during this call.
            if (DevRenders.Count <= 0)
                return;
            lock (DevRenders)
            {
                if (DevRenders.ContainsKey(devKey))
                {
                    List<SDL2Model> models = DevRenders[devKey];

                    if (models == null)
                        return;
                    foreach (var model in models)
                    {
                        PreviewImage(model, buf, width, height, size);
                    }
                }
            }

        }
        /// <summary>
        /// 画面调整
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="angle"></param>
        /// <param name="rendererFlip"></param>
        internal void RotateByDevKey(int devKey, int angle, SDL.SDL_RendererFlip rendererFlip)
        {
            // Stores the angle (degrees, handed to SDL_RenderCopyEx) and flip on every model of
            // the key; the next frame applies them.
            if (DevRenders.Count <= 0)
                return;
            if (!DevRenders.ContainsKey(devKey))
                return;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return;
            foreach (var model in models)
            {
                model.m_angle = angle;
                model.m_RendererFlip = rendererFlip;
            }

        }
        /// <summary>
        /// Multiplies each model's zoom by Delta, capped at m_maxScale; unlike ZoomByDevKey there
        /// is no lower bound and m_isReScaleByCenter is left as it was.
        /// </summary>
        internal void SetDeltaScale(int devKey, double Delta)
        {
            if (DevRenders.Count <= 0)
                return;
            if (!DevRenders.ContainsKey(devKey))
                return;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return;
            foreach (var model in models)
            {
                double scale = model.m_previewPercent * Delta;
                if (scale >= model.m_maxScale)
                {
                    model.m_previewPercent = model.m_maxScale;
                }
                else
                {
                    model.m_previewPercent = scale;
                }
            }

        }
        /// <summary>
        /// 获取当前屏幕的旋转方式
        /// </summary>
        /// <param name="devKey"></param>
        /// <returns></returns>
        internal SDL.SDL_RendererFlip GetCurrentFlipByKey(int devKey)
        {
            if (DevRenders.Count <= 0)
                return SDL.SDL_RendererFlip.SDL_FLIP_NONE;
            if (!DevRenders.ContainsKey(devKey))
                return SDL.SDL_RendererFlip.SDL_FLIP_NONE;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null || models.Count <= 0)
                return SDL.SDL_RendererFlip.SDL_FLIP_NONE;
            // Reads the first model only; the per-key setters give every model of a key the same
            // flip.
            return models.FirstOrDefault().m_RendererFlip;
        }
        /// <summary>
        /// 获取角度
        /// </summary>
        /// <param name="devKey"></param>
        /// <returns></returns>
        internal double GetCurrentAngleByKey(int devKey)
        {
            // NaN signals an unknown or empty key; the integer angle is widened to double.
            if (DevRenders.Count <= 0)
                return double.NaN;
            if (!DevRenders.ContainsKey(devKey))
                return double.NaN;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null || models.Count <= 0)
                return double.NaN;
            return models.FirstOrDefault().m_angle;
        }

        /// <summary>
        /// 获取缩放的比例
        /// </summary>
        /// <param name="devKey"></param>
        /// <returns></returns>
        internal double GetCurrentScaleByKey(int devKey)
        {
            if (DevRenders.Count <= 0)
                return double.NaN;
            if (!DevRenders.ContainsKey(devKey))
                return double.NaN;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null || models.Count <= 0)
                return double.NaN;
            return models.FirstOrDefault().m_previewPercent;
        }
        /// <summary>
        /// 重置控件的大小和显示内容
        /// </summary>
        /// <param name="devKey"></param>
        internal void ResetLocaltionByKey(int devKey)
        {
            // Resets zoom to 1 and clears drag offsets; angle, flip and scale bounds are kept,
            // unlike SetOpmation.
            if (DevRenders.Count <= 0)
                return;
            if (!DevRenders.ContainsKey(devKey))
                return;
            List<SDL2Model> models = DevRenders[devKey];
            if (models == null || models.Count <= 0)
                return;
            foreach (var model in models)
            {
                model.m_previewPercent = 1;
                model.m_nOffsetX = 0;
                model.m_nOffsetY = 0;
            }
        }
        /// <summary>
        /// 画面缩小获取放大
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="scaleDelta"></param>
        internal double ZoomByDevKey(int devKey, double scaleDelta)
        {
            // Returns the factor actually applied, so a caller can scale its own positions by it:
            // percent 9, max 10, delta 1.2 gives 10.8, clamped to 10, returning 10/9 ≈ 1.11. With
            // several models the return comes from the last one clamped, else it is scaleDelta.
            // NaN means unknown key.
            if (DevRenders.Count <= 0)
                return double.NaN;
            if (!DevRenders.ContainsKey(devKey))
                return double.NaN;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return double.NaN;
            double tempScaleDelta = scaleDelta;
            foreach (var model in models)
            {
                double scale = model.m_previewPercent * scaleDelta;
                if (scale >= model.m_maxScale)
                {
                    tempScaleDelta = model.m_maxScale / model.m_previewPercent;
                    model.m_previewPercent = model.m_maxScale;
                }
                else if (scale <= model.m_minScale)
                {
                    tempScaleDelta = model.m_minScale / model.m_previewPercent;
                    model.m_previewPercent = model.m_minScale;
                }
                else
                {
                    model.m_previewPercent = scale;
                }
                // Clearing the flag makes SetAdjustRect zoom about the image centre instead of the
                // stored anchor.
                model.m_isReScaleByCenter = false;
            }
            return tempScaleDelta;
        }
        /// <summary>
        /// 画面放大
        /// </summary>
        internal double ZoomOutByDevKey(int devKey)
        {
            if (DevRenders.Count <= 0)
                return double.NaN;
            if (!DevRenders.ContainsKey(devKey))
                return double.NaN;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return double.NaN;
            // Fixed 1.1 step upward, capped at m_maxScale with the applied factor returned; the
            // step only grows, so no lower check is made.
            double tempScaleDelta = 1.1;
            foreach (var model in models)
            {
                double scale = model.m_previewPercent * 1.1;
                if (scale >= model.m_maxScale)
                {
                    tempScaleDelta = model.m_maxScale / model.m_previewPercent;
                    model.m_previewPercent = model.m_maxScale;
                }
                else
                {
                    model.m_previewPercent = scale;
                }
                model.m_isReScaleByCenter = false;
            }
            return  tempScaleDelta;
        }

        /// <summary>
        /// 画面缩小
        /// </summary>
        internal double ZoomInByDevKey(int devKey)
        {
            if (DevRenders.Count <= 0)
                return double.NaN;
            if (!DevRenders.ContainsKey(devKey))
                return double.NaN;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return double.NaN;
            // Fixed 0.9 step downward, floored at m_minScale: with the default minimum 1, a
            // percent of 1.05 becomes 1 and the return is 1/1.05 ≈ 0.952.
            double tempScaleDelta = 0.9;
            foreach (var model in models)
            {
                double scale = model.m_previewPercent * 0.9;
                if (scale <= model.m_minScale)
                {
                    tempScaleDelta = model.m_minScale / model.m_previewPercent;
                    model.m_previewPercent = model.m_minScale;
                }
                else
                {
                    model.m_previewPercent = scale;
                }
                model.m_isReScaleByCenter = false;
            }
            return tempScaleDelta;
        }
        /// <summary>
        /// 设置以任意键为中心的缩放比例
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="scaleDevalue"></param>
        internal double SetScaleByAnyCenter(int devKey, double centerX,double centerY,double scaleDevalue)
        {
            if (DevRenders.Count <= 0)
                return double.NaN;
            if (!DevRenders.ContainsKey(devKey))
                return double.NaN;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return double.NaN;
            // Same clamping and return rule as ZoomByDevKey, but also stores the anchor and sets
            // m_isReScaleByCenter, so SetAdjustRect keeps (centerX, centerY), measured from the
            // fitted image's top-left, fixed on screen.
            double tempScaleDelta = scaleDevalue;
            foreach (var model in models)
            {
                double scale = model.m_previewPercent * scaleDevalue;
                if (scale >= model.m_maxScale)
                {
                    tempScaleDelta = model.m_maxScale / model.m_previewPercent;
                    model.m_previewPercent = model.m_maxScale;
                }
                else if (scale <= model.m_minScale)
                {
                    tempScaleDelta = model.m_minScale / model.m_previewPercent;
                    model.m_previewPercent = model.m_minScale;
                }
                else
                {
                    model.m_previewPercent = scale;
                }
                model.m_ScaleCenterX = centerX;
                model.m_ScaleCenterY = centerY;
                model.m_isReScaleByCenter = true;
            }
            return tempScaleDelta;
        }

        /// <summary>
        /// 设置最小缩放
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="minScale"></param>
        internal void SetMinScaleByKey(int devKey, double minScale)
        {
            // Only stores the bound; the current percent is not re-clamped until the next zoom
            // call.
            if (DevRenders.Count <= 0)
                return ;
            if (!DevRenders.ContainsKey(devKey))
                return ;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return ;
            foreach (var model in models)
            {
                model.m_minScale = minScale;
            }
        }

        /// <summary>
        /// 设置最大缩放
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="maxScale"></param>
        internal void SetMaxScaleByKey(int devKey, double maxScale)
        {
            if (DevRenders.Count <= 0)
                return;
            if (!DevRenders.ContainsKey(devKey))
                return;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return;
            foreach (var model in models)
            {
                model.m_maxScale = maxScale;
            }
        }

        /// <summary>
        /// 设置智能监测效果
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="rectangle"></param>
        internal void SetDesktopDetect(int devKey,SDL.SDL_Point[] rectangle)
        {
            if (DevRenders.Count <= 0)
                return;
            if (!DevRenders.ContainsKey(devKey))
                return;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return;
            foreach (var model in models)
            {
                // The array reference is stored as given; PreviewImage draws it only when it has
                // at least five points and none of the first five has a zero coordinate.
                model.m_isOpenDesktopDetect = true;
                model.m_crosPoints = rectangle;
            }
        }
        /// <summary>
        /// 取消智能监测效果
        /// </summary>
        /// <param name="devKey"></param>
        internal void CloseDesktopDetect(int devKey)
        {
            if (DevRenders.Count <= 0)
                return;
            if (!DevRenders.ContainsKey(devKey))
                return;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return;
            foreach (var model in models)
            {
                model.m_isOpenDesktopDetect = false;
                // A fresh array of five default points has all-zero coordinates, which
                // PreviewImage's check rejects as well.
                model.m_crosPoints = new SDL.SDL_Point[5];
            }
        }
        /// <summary>
        /// 平移
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="offsetX"></param>
        /// <param name="offsetY"></param>
        internal void OffsetBykey(int devKey,bool isCheck,ref double offsetX, ref double offsetY)
        {
            // Adds a drag delta to each model's running offset. With isCheck the offset is clamped
            // against the last computed m_PreviewImageRect and m_containerRect, and the delta used
            // is written back through offsetX and offsetY.
            if (DevRenders.Count <= 0)
                return;
            if (!DevRenders.ContainsKey(devKey))
                return;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return;
            foreach (var model in models)
            {
                double nOffsetX = model.m_nOffsetX + offsetX;
                double nOffsetY = model.m_nOffsetY + offsetY;
                if (isCheck)
                {
                    // For an image larger than the container the bounds keep it covering the
                    // container: 1600 wide at Left -400 in an 800 container gives bounds -800 and
                    // 1600, so the offset stays within -400..400. A smaller image is kept inside
                    // bounds 0 and the container's right edge.
                    int Left = model.m_PreviewImageRect.Left * 2;
                    if (model.m_PreviewImageRect.Left > 0)
                        Left = 0;
                    int Right = model.m_PreviewImageRect.Right + Math.Abs(model.m_PreviewImageRect.Left);
                    if (model.m_PreviewImageRect.Right < model.m_containerRect.Right)
                        Right = model.m_containerRect.Right;
                    int Top = model.m_PreviewImageRect.Top * 2;
                    if (model.m_PreviewImageRect.Top > 0)
                        Top = 0;
                    int Bottom = model.m_PreviewImageRect.Bottom + Math.Abs(model.m_PreviewImageRect.Top);
                    if (model.m_PreviewImageRect.Bottom < model.m_containerRect.Bottom)
                        Bottom = model.m_containerRect.Bottom;
                    if (model.m_PreviewImageRect.Left + nOffsetX<=Left)
                    {
                        nOffsetX = Left - model.m_PreviewImageRect.Left;
                        // Rewriting the ref delta tells the caller the clamped movement; a later
                        // model in the list starts from this adjusted value.
                        offsetX = nOffsetX - model.m_nOffsetX;
                    }
                        
                    if (model.m_PreviewImageRect.Right + nOffsetX >= Right)
                    {
                        nOffsetX = Right - model.m_PreviewImageRect.Right;
                        offsetX = nOffsetX - model.m_nOffsetX;
                    }
                        
                    if (model.m_PreviewImageRect.Top + nOffsetY <= Top)
                    {
                        nOffsetY = Top - model.m_PreviewImageRect.Top;
                        offsetY = nOffsetY - model.m_nOffsetY;
                    }
                        
                    if (model.m_PreviewImageRect.Bottom + nOffsetY >= Bottom)
                    {
                        nOffsetY = Bottom - model.m_PreviewImageRect.Bottom;
                        offsetY = nOffsetY - model.m_nOffsetY;
                    }
                }
                
                // These totals are added to m_PreviewImageRect when drawing and by GetDstRect;
                // PreviewImage ignores them while m_isOriginal is set.
                model.m_nOffsetX = nOffsetX;
                model.m_nOffsetY = nOffsetY;
            }
        }
        /// <summary>
        /// 定格
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="isFreeZeen"></param>
        internal void FreeZeen(int devKey,IntPtr handle, bool isFreeZeen)
        {
            // Only the window with the matching handle changes; a model with m_isFreeZeen set is
            // skipped by PreviewImage, so nothing new is drawn into it.
            if (DevRenders.Count <= 0)
                return;
            if (!DevRenders.ContainsKey(devKey))
                return;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return;
            foreach (var model in models)
            {
                if (handle.ToString().Equals(model.m_hWnd.ToString()))
                {
                    model.m_isFreeZeen = isFreeZeen;
                }
                    
            }
        }
        /// <summary>
        /// 获取设置比例还是默认比例
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="isOrignal"></param>
        internal void SetOrignal(int devKey,  bool isOrignal)
        {
            // Switches every model of the key between native size (SetOriginalRect) and the
            // fitted, zoomed layout (SetAdjustRect) from the next frame on.
            if (DevRenders.Count <= 0)
                return;
            if (!DevRenders.ContainsKey(devKey))
                return;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return;
            foreach (var model in models)
            {
                model.m_isOriginal = isOrignal;
            }
        }
        /// <summary>
        /// 获取画面大小
        /// </summary>
        /// <param name="devKey"></param>
        /// <returns></returns>
        internal System.Drawing.Rectangle GetDstRect(int devKey,int width,int height)
        {
            // Recomputes the first model's layout for the given frame size, overwriting its stored
            // rects. It returns the on-screen rect with drag offsets added, the same one
            // PreviewImage draws in fitted mode. Empty for an unknown key.
            if (DevRenders.Count <= 0)
                return System.Drawing.Rectangle.Empty;
            if (!DevRenders.ContainsKey(devKey))
                return System.Drawing.Rectangle.Empty;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return System.Drawing.Rectangle.Empty;
            var model = models.FirstOrDefault();

            model.SetAdjustRect(width, height);
            return new System.Drawing.Rectangle()
            {
                X = (int)(model.m_PreviewImageRect.Left + model.m_nOffsetX),
                Y = (int)(model.m_PreviewImageRect.Top + model.m_nOffsetY),
                Width = model.m_PreviewImageRect.Width,
                Height = model.m_PreviewImageRect.Height
            };
        }
        /// <summary>
        /// 获取窗口矩形
        /// </summary>
        /// <param name="devKey"></param>
        /// <returns></returns>
        internal System.Drawing.Rectangle GetContainerRect(int devKey)
        {
            if (DevRenders.Count <= 0)
                return System.Drawing.Rectangle.Empty;
            if (!DevRenders.ContainsKey(devKey))
                return System.Drawing.Rectangle.Empty;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return System.Drawing.Rectangle.Empty;
            var model = models.FirstOrDefault();

            // Live client area of the first model's window.
            return model.GetContainerRect();
        }

        /// <summary>
        /// 重置操作
        /// </summary>
        /// <param name="devKey"></param>
        internal void SetOpmation(int devKey)
        {
            // Full view reset: zoom, drag offsets, flip and angle; scale bounds and the anchor
            // flag are kept.
            if (DevRenders.Count <= 0)
                return;
            if (!DevRenders.ContainsKey(devKey))
                return;
            List<SDL2Model> models = DevRenders[devKey];
            if (models == null)
                return;
            foreach (var model in models)
            {
                model.m_previewPercent = 1;
                model.m_nOffsetX = 0;
                model.m_nOffsetY = 0;
                model.m_RendererFlip = SDL.SDL_RendererFlip.SDL_FLIP_NONE;
                model.m_angle = 0;
            }


        }




        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="path"></param>
        internal void SaveImage(int devKey,string path)
        {
            // Captures what the first model's renderer shows, at its client-area size, into a BMP
            // file at path.
            if (DevRenders.Count <= 0)
                return;
            if (!DevRenders.ContainsKey(devKey))
                return;
            List<SDL2Model> models = DevRenders[devKey];

            if (models == null)
                return;
            var model = models.FirstOrDefault();
            var rect= model.GetContainerRect();
            SDL.SDL_Rect sRect = new SDL.SDL_Rect();
            sRect.x = 0;
            sRect.y = 0;
            sRect.w = rect.Width;
            sRect.h = rect.Height;
            var width = sRect.w;
            var height = sRect.h;
            int depth;
            int pitch = width * 4;
            depth = 32;
            // 32-bit pixels with red, green and blue in the low three bytes and no alpha; pitch
            // width*4 matches this depth.
            uint Rmask = 0x00ff0000;
            uint Gmask = 0x0000ff00;
            uint Bmask = 0x000000ff;
            uint Amask = 0;
            var bmp = SDL.SDL_CreateRGBSurface(0, width, height, depth, Rmask,Gmask,Bmask,Amask);

            // PtrToStructure copies the surface header only to read its pixels pointer; the pixel
            // memory stays owned by the surface.
            var srcImage = (SDL.SDL_Surface)Marshal.PtrToStructure(bmp, typeof(SDL.SDL_Surface));

            var imaPtr = srcImage.pixels;

            lock (DevRenders)
            {
                // Format 0 reads in the render target's own format; the map lock keeps a frame
                // from being drawn on this renderer during the read.
                SDL.SDL_RenderReadPixels(model.pRender, ref sRect, 0, imaPtr, pitch);
            }

            // The surface is freed after saving; return values of the read and the save are not
            // inspected.
            SDL.SDL_SaveBMP(bmp, path);
            SDL.SDL_FreeSurface(bmp);
        }
        /// <summary>
        /// 解码
        /// </summary>
        private void PreviewImage(SDL2Model model, IntPtr buf, int width, int height, int size)
        {
            // Draws one frame into one model, skipped during ReSize and while frozen. The order is
            // fixed: copy the data, rebuild the texture if needed, upload, lay out, clear, draw
            // rotated and flipped, draw the overlay, present.
            if (isReseting)
                return;
            if (model.m_isFreeZeen)
                return;
            uint SDL_format = 255;
            int df_pitch = width * 3;
            // Integer bytes per pixel picks the format. For 640x480, 614400 bytes gives 2 (YUY2,
            // pitch 1280) and 921600 gives 3 (BGR24). 460800 gives 720, then 1 (IYUV, luma pitch
            // 640). Any other ratio drops the frame.
            double divideSize = size / width / height;
            if (divideSize == 2)
            {
                SDL_format = SDL.SDL_PIXELFORMAT_YUY2;
                df_pitch = width * 2;
            }

            else if (divideSize == 3)
            {
                SDL_format = SDL.SDL_PIXELFORMAT_BGR24;
                df_pitch = width * 3;
            }

            else if (divideSize == 1.5 || divideSize == 1)
            {
                SDL_format = SDL.SDL_PIXELFORMAT_IYUV;
                df_pitch = width;
            }

            else
            {
                return;
            }

            if (SDL_format == 255)
                return;

            if (!isInit)
                return;
            if (model == null)
                return;
            if (model.pWindow == IntPtr.Zero)
                return;
            // Each model keeps its own unmanaged copy of the frame, reallocated only when the byte
            // size changes.
            if (model.m_Size != size)
            {
                if (model.m_Data != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(model.m_Data);
                }
                model.m_Data = Marshal.AllocHGlobal(size);
                model.m_Size = size;
            }
            CopyMemory(model.m_Data, buf, size);

            if (model.pRender == IntPtr.Zero)
                return;
            // The streaming texture is rebuilt when width, height or format differ from the cached
            // values; ReSize zeroes the cached size to force this after it replaces the renderer.
            if ((model.m_nWidth != width) || (model.m_nHeight != height) || model.m_nformat != SDL_format)
            {

                if (model.pTexture != IntPtr.Zero)
                    SDL.SDL_DestroyTexture(model.pTexture);
                model.pTexture = SDL.SDL_CreateTexture(model.pRender, SDL_format, (int)SDL.SDL_TextureAccess.SDL_TEXTUREACCESS_STREAMING, width, height);
                model.m_nWidth = width;
                model.m_nHeight = height;
                model.m_nformat = SDL_format;
            }

            SDL.SDL_Rect sRect = new SDL.SDL_Rect();
            sRect.x = 0;
            sRect.y = 0;
            sRect.w = width;
            sRect.h = height;
            // Uploads the whole frame from the model's copy; for IYUV the pitch given is the luma
            // row width.
            SDL.SDL_UpdateTexture(model.pTexture, ref sRect, model.m_Data, df_pitch);
            SDL.SDL_RenderClear(model.pRender);
            // Layout is recomputed from the live client area every frame, so window resizes and
            // zoom changes show up without extra calls.
            if (model.m_isOriginal)
            {
                model.SetOriginalRect(width, height);
            }
            else
            {
                model.SetAdjustRect(width, height);
            }

            SDL.SDL_Rect dstRect = new SDL.SDL_Rect();
            SDL.SDL_Point center = new SDL.SDL_Point();
            // Drag offsets apply only in fitted mode; native mode draws at the centred position.
            if (!model.m_isOriginal)
            {
                dstRect.x = (int)(model.m_PreviewImageRect.Left + model.m_nOffsetX);
                dstRect.y = (int)(model.m_PreviewImageRect.Top + model.m_nOffsetY);
                dstRect.w = model.m_PreviewImageRect.Width;
                dstRect.h = model.m_PreviewImageRect.Height;
            }
            else
            {
                dstRect.x = model.m_PreviewImageRect.Left;
                dstRect.y = model.m_PreviewImageRect.Top;
                dstRect.w = model.m_PreviewImageRect.Width;
                dstRect.h = model.m_PreviewImageRect.Height;
            }

            // Rotation pivot is the centre of the destination rect, given relative to its top-left
            // as SDL_RenderCopyEx expects.
            center.x = dstRect.w / 2;
            center.y = dstRect.h / 2;
            
            // Black background; the colour must be set here because the overlay below leaves the
            // draw colour cyan for the next frame.
            SDL.SDL_SetRenderDrawColor(model.pRender, 0, 0, 0, 255);

            SDL.SDL_RenderClear(model.pRender);

            //绘制视频图像
            SDL.SDL_RenderCopyEx(model.pRender, model.pTexture, IntPtr.Zero, ref dstRect, model.m_angle, ref center, model.m_RendererFlip);
            //绘制画刀效果
            if (model.m_isOpenDesktopDetect && model.m_crosPoints != null && model.m_crosPoints.Count() >= 5)
            {
                // Both coordinates of each of the first five points must be non-zero, so the array
                // left by CloseDesktopDetect draws nothing.
                if (model.m_crosPoints[0].x != 0 && model.m_crosPoints[0].y != 0 && model.m_crosPoints[1].x != 0 && model.m_crosPoints[1].y != 0 && model.m_crosPoints[2].x != 0 && model.m_crosPoints[2].y != 0 && model.m_crosPoints[3].x != 0 && model.m_crosPoints[3].y != 0 && model.m_crosPoints[4].x != 0 && model.m_crosPoints[4].y != 0)
                {
                    SDL.SDL_SetRenderDrawColor(model.pRender, 0, 255, 255, 255);
                    // Joins the five points in order with four cyan segments.
                    SDL.SDL_RenderDrawLines(model.pRender, model.m_crosPoints, 5);
                }
            }
            // One present per frame, after video and overlay are drawn.
            SDL.SDL_RenderPresent(model.pRender);
        }

        /// <summary>
        /// 设备
        /// </summary>
        Dictionary<int, List<SDL2Model>> DevRenders = new Dictionary<int, List<SDL2Model>>();
    }
}
