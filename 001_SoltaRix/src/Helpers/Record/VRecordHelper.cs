/*
 * Records video through two native libraries. In the camera path, frames from a main device,
 * optionally overlaid with a scaled sub-camera picture, are pushed to a UVC recorder. In the
 * screen path, the screen-capture SDK is configured and started, and it can also turn a list of
 * image files into a stop-motion video. StartMultiRecord sets the shared static state, opens the
 * devices and, for sub-camera recording, starts a worker thread. InsertOneFrame queues a frame
 * descriptor and signals the event that wakes the worker, which then calls Record. StopMultiRecord
 * clears the running flag and signals the same event so the worker loop ends.
 */
using SoltaRix.Models;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using SoltaRix.Helpers.CmImage;

namespace SoltaRix.Helpers.Record
{
    /// <summary>
    /// Groups native buffer pointers with a byte size and frame dimensions.
    /// </summary>
    public class RecordBufferMode
    {
        public IntPtr YUVPtr = new IntPtr();
        public IntPtr SrcPtr = new IntPtr();
        public IntPtr DestPtr = new IntPtr();
        public int PtrSize = 0;
        public int Width = 0;
        public int Height = 0;
    }
    /// <summary>
    /// Reached through the single static Instance; most of its state is static, so every caller
    /// shares one recording session.
    /// </summary>
    public class VRecordHelper
    {
        /// <summary>
        /// Native block copy of Length bytes from Source to Destination, used for the row copies in
        /// CopyToRect and the stop-motion frame buffer.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CopyMemory")]
        public static extern void CopyMemory(IntPtr Destination, IntPtr Source, int Length);

        public static VRecordHelper Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// False while the worker waits and true while it runs Record; also held true for the whole
        /// of a stop-motion export.
        /// </summary>
        public static bool IsInserting { get; set; }
        /// <summary>
        /// When true, Record fetches a second device's frame and passes it to the watermark routine
        /// together with the main frame.
        /// </summary>
        public static bool IsRecordSubCamera;
        /// <summary>
        /// Holds the bytes of the current stop-motion image file and is replaced for each file.
        /// </summary>
        static byte[] ImageData;
        static int m_nVideoBitrate = 0;
        /// <summary>
        /// Together with m_RecordHeight, set by StartMultiRecord and stamped onto every descriptor
        /// that InsertOneFrame queues.
        /// </summary>
        static int m_RecordWidth = 0;
        static int m_RecordHeight = 0;
        /// <summary>
        /// Passed as the first argument to each audio-source call of the screen SDK and never
        /// changed in this class.
        /// </summary>
        static bool bPlayback = false;

        /// <summary>
        /// Running flag for the worker loop; set by StartMultiRecord and cleared by StopMultiRecord
        /// or by a failed camera start.
        /// </summary>
        static bool g_bStartMultiRecordEx = false;


        static int m_nRecordFPS = 30;

        /// <summary>
        /// Sub-camera overlay width as a fraction of the main frame width.
        /// </summary>
        static double m_SubScale = 0.25;

        /// <summary>
        /// Filled by GetAllMicrophoneName; StartMultiRecord and StartRecordScreen check microphone
        /// indexes against its Count, so an index is accepted only after that call has filled it.
        /// </summary>
        public static List<string> g_vectorAudioMDeviceList = new List<string>();

        /// <summary>
        /// Manual-reset event that wakes the worker; the worker resets it itself before each wait.
        /// </summary>
        static ManualResetEvent resetEvent = new ManualResetEvent(false);

        /// <summary>
        /// Frame descriptors from InsertOneFrame; every access takes a lock on the queue itself.
        /// </summary>
        static Queue<CopyFrameModel> ImageDatas = new Queue<CopyFrameModel>();
        static VRecordHelper instance = new VRecordHelper();
        /// <summary>
        /// The three buffer models are created in Init and reused on every Record call.
        /// </summary>
        CopyFrameModel MainBufferMode;
        CopyFrameModel SubBufferMode;
        CopyFrameModel FlipBuffer;
        /// <summary>
        /// Device key for the sub camera; StartMultiRecord changes it only when at least two
        /// devices are given, otherwise the previous value stays.
        /// </summary>
        static int SubDevKey = 1;
        internal static int MainDevKey = 0;
        /// <summary>
        /// Unmanaged frame buffer kept across stop-motion exports and reallocated only when the
        /// frame byte size changes.
        /// </summary>
        static CopyFrameModel StopMotionBuffer = new CopyFrameModel();


        /// <summary>
        /// Worker loop. Each pass dequeues one descriptor and discards the rest, so any backlog
        /// collapses into a single Record call. Record fetches the latest frame from the device
        /// itself, so the queue only acts as a wake-up signal.
        /// </summary>
        private void ThreadMultiRecordFuc()
        {
            while (g_bStartMultiRecordEx)
            {
                IsInserting = false;
                // The wait returns on the next InsertOneFrame or StopMultiRecord signal, or after
                // 100 ms, which bounds how long a cleared flag goes unnoticed.
                resetEvent.Reset();
                resetEvent.WaitOne(100);
                if (ImageDatas.Count > 0)
                {
                    CopyFrameModel mode = new CopyFrameModel();
                    lock (ImageDatas)
                    {
                        var item = ImageDatas.Dequeue();

                        ImageDatas.Clear();
                    }
                    IsInserting = true;
                    // Checked again because StopMultiRecord may have cleared the flag while this
                    // pass was waiting.
                    if (g_bStartMultiRecordEx)
                    {
                        Record();
                    }
                }
            }
        }

        /// <summary>
        /// Copies widthStep1 bytes from each source row into dest, starting at row offY and at byte
        /// offX*3 of each row (3 bytes per pixel). Copying stops when either image runs out of
        /// rows; for example, offY 10, height 100 and height1 200 copy source rows 0..89 into dest
        /// rows 10..99.
        /// </summary>
        void CopyToRect(IntPtr dest, int widthStep, int height, IntPtr src, int offX, int offY, int widthStep1, int height1)
        {
            for (int i = offY, j = 0; i < height && j < height1; i++, j++)
            {
                VRecordHelper.CopyMemory(dest + widthStep * i + offX * 3, src + widthStep1 * j, widthStep1);
            }
        }


        /// <summary>
        /// Fetches the main device frame, optionally overlays the sub-camera frame, and pushes the
        /// result to the recorder. Any exception is logged and swallowed, so the worker loop keeps
        /// running.
        /// </summary>
        public void Record()
        {
            try
            {
                // CopyDataByDevice receives the model by ref, and the value it leaves behind is
                // stored back into the field.
                CopyFrameModel mainmode = MainBufferMode;
                DeviceListOps.Instance.CopyDataByDevice(ref mainmode, MainDevKey);
                MainBufferMode = mainmode;
                // A frame with no data pointer or a zero dimension is not pushed at all.
                if (MainBufferMode.Data != IntPtr.Zero && MainBufferMode.Width != 0 && MainBufferMode.Height != 0)
                {
                    if (IsRecordSubCamera)
                    {
                        CopyFrameModel submode = SubBufferMode;
                        DeviceListOps.Instance.CopyDataByDevice(ref submode, SubDevKey);
                        SubBufferMode = submode;
                        if (SubBufferMode.Data != IntPtr.Zero && SubBufferMode.Width != 0 && SubBufferMode.Height != 0)
                        {
                            // 缩放到指定大小五1/4
                            int width = (int)(MainBufferMode.Width * m_SubScale) / 4 * 4;
                            // Example: a 1920x1080 main frame and a 640x480 sub frame give width
                            // 480, height 480*480/640 = 360, left 1920-480 = 1440 and top
                            // 1080-360-10 = 710, placing the overlay at the right edge, 10 rows
                            // above the bottom.
                            var height = SubBufferMode.Height * width / SubBufferMode.Width;
                            var left = (MainBufferMode.Width - width);
                            var top = (MainBufferMode.Height - height - 10);
                            // Passes both frames, the target overlay size and its top-left point
                            // to the watermark routine before the main frame is pushed.
                            CmImageHelper.mcvImage_WaterMark_3(MainBufferMode.Data, MainBufferMode.Width, MainBufferMode.Height,
                                    SubBufferMode.Data, SubBufferMode.Width, SubBufferMode.Height, width,height,
                                    new MPoint() { X=left,Y=top});

                        }
                    }
                    CamSDKHelper.camPushRecordFrame(MainDevKey, MainBufferMode.Data, MainBufferMode.Width, MainBufferMode.Height, MainBufferMode.DataSize, 1);
                }
            }
            catch(Exception ex)
            {
                LogHelper.LogError("Record error:" + ex.Message);
            }
        }

        /// <summary>
        /// Closes recording on every device even when no camera recording is running; the SDK stop
        /// and the wake-up happen only if the running flag is still set.
        /// </summary>
        public void StopMultiRecord()
        {
            if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
            {
                foreach (MainDevice dev in DeviceListOps.Instance.DeviceList)
                {
                    dev.CloseRecord();
                }
            }

            if (!g_bStartMultiRecordEx)
            {
                return;
            }
            g_bStartMultiRecordEx = false;
            // Wakes the worker so it sees the cleared flag at once instead of waiting out its 100
            // ms timeout.
            resetEvent.Set();
            CamSDKHelper.camStopUVCRecord(MainDevKey);
            // The 100 ms pause matches the worker's wait timeout before IsInserting is cleared.
            Thread.Sleep(100);
            IsInserting = false;
        }
        /// <summary>
        /// Queues a descriptor carrying the current recording size and then signals the worker.
        /// Only ThreadMultiRecordFuc drains this private queue, and StartMultiRecord empties it
        /// when a recording starts.
        /// </summary>
        public void InsertOneFrame(int dataSize, int type)
        {
            lock (ImageDatas)
            {
                CopyFrameModel mode = new CopyFrameModel() {
                    DataSize=dataSize,
                    Width=m_RecordWidth,
                    Height=m_RecordHeight,
                    type =type
                };
                ImageDatas.Enqueue(mode);
            }
            resetEvent.Set();
        }

        #region Convert Methods
        //R = Y + 1.375 * (Cr - 128)  
        //G = Y - 0.699 * (Cb - 128) - 0.337 * (Cr - 128)  
        //B = Y + 1.732 * (Cb - 128)  

        public static void ConvertYUV2ToRGB(byte[] src, ref byte[] rgbData, int width, int height)
        {
            // Packed 4:2:2 input uses two bytes per pixel, so one row is 2*width bytes and each
            // 4-byte group yields two pixels that share one chroma pair.
            int line = 2 * width;
            for (var Y = 0; Y < height; Y++)
            {
                var shift = Y * line;
                for (var X = 0; X < line; X += 4)
                {
                    var x = X + shift;

                    // These names index bytes by position, not by colour: src[x] and src[x+2] are
                    // the two luma samples, and src[x+1] and src[x+3] are the shared chroma bytes.
                    var rI = x + 2;
                    var gI = x + 1;
                    var bI = x + 3;
                    // Byte offset over pixel index x/2 gives a tightly packed output; for example,
                    // x = 8 is pixel 4 and writes from byte 12. rgbData must hold width*height*3
                    // bytes.
                    int dataIndex = (x >> 1) * 3;
                    int r = (int)(src[x] + 1.370705 * (src[bI] - 128));
                    int g = (int)(src[x] - 0.698001 * (src[bI] - 128) - 0.337633 * (src[gI] - 128));
                    int b = (int)(src[x] + 1.732446 * (src[gI] - 128));

                    // Clamps each channel to 0..255 before it is narrowed to a byte.
                    byte rResult = (byte)(r < 0 ? 0 : (r > 255 ? 255 : r));
                    byte gResult = (byte)(g < 0 ? 0 : (g > 255 ? 255 : g));
                    byte bResult = (byte)(b < 0 ? 0 : (b > 255 ? 255 : b));

                    // Stored in B, G, R order, the byte order of 24-bit bitmaps.
                    rgbData[dataIndex] = bResult;
                    rgbData[dataIndex + 1] = gResult;
                    rgbData[dataIndex + 2] = rResult;



                    dataIndex += 3;

                    r = (int)(src[rI] + 1.370705 * (src[bI] - 128));
                    g = (int)(src[rI] - 0.698001 * (src[bI] - 128) - 0.337633 * (src[gI] - 128));
                    b = (int)(src[rI] + 1.732446 * (src[gI] - 128));

                    rResult = (byte)(r < 0 ? 0 : (r > 255 ? 255 : r));
                    gResult = (byte)(g < 0 ? 0 : (g > 255 ? 255 : g));
                    bResult = (byte)(b < 0 ? 0 : (b > 255 ? 255 : b));

                    rgbData[dataIndex] = bResult;
                    rgbData[dataIndex+1] = gResult;
                    rgbData[dataIndex+2] = rResult;
                }
            }
        }
        #endregion

        #region BaiduIm Methods YUVI420 to RGB888
        /// <summary>
        /// Planar 4:2:0 input: a width*height Y plane followed by quarter-size U and V planes; the
        /// output is packed B, G, R bytes.
        /// </summary>
        public static void ConvertYUVI420ToRGB(byte[] yuv, ref byte[] rgbData, int width, int height)
        {
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    byte y = yuv[i * width + j];

                    // The expression evaluates left to right as ((i/2)*width)/2. For a 4x4 frame
                    // at i=3, j=3: U index = 2 + 1 + 16 = 19, and V is a quarter plane (4 bytes)
                    // later at 23.
                    int u = yuv[i / 2 * width / 2 + j / 2 + width * height];
                    int v = yuv[i / 2 * width / 2 + j / 2 + width * height + width * height / 4];

                    int r = (int)(y + 1.370705 * (v - 128));
                    int g = (int)(y - 0.698001 * (v - 128) - 0.337633 * (u - 128));
                    int b = (int)(y + 1.732446 * (u - 128));

                    byte rResult = (byte)(r < 0 ? 0 : (r > 255 ? 255 : r));
                    byte gResult = (byte)(g < 0 ? 0 : (g > 255 ? 255 : g));
                    byte bResult = (byte)(b < 0 ? 0 : (b > 255 ? 255 : b));

                    int offset = (i * width + j) * 3;

                    rgbData[offset] = bResult;
                    rgbData[offset + 1] = gResult;
                    rgbData[offset + 2] = rResult;
                }
            }
        } 
        #endregion

        #region Start Stop MotionExport Methods
        /// <summary>
        /// Start Stop Motion Export Methods
        /// </summary>
        /// <param name="imgPaths">Source</param>
        /// <param name="fps">FrameRate</param>
        /// <param name="quality">Clarity</param>
        /// <param name="exportPath"></param>
        /// <param name="action"></param>
        public void StartStopMotionExport(List<string> imgPaths, int fps, int quality, string exportPath, Action action)
        {
            // An empty or null list returns without invoking action.
            if (imgPaths == null || imgPaths.Count <= 0)
            { return; }
            // The output resolution comes from the first image only; each frame is later fed at
            // its own bitmap size.
            var size = FileHelper.GetImageSize(imgPaths.FirstOrDefault());
            int width = size.Width;
            int height = size.Height;
            // Reconfigures the screen SDK for frame input: any current recording is stopped, the
            // microphone is disabled, the frame rate is set, quality is passed on as a CRF value,
            // and webcam-only mode is enabled so SetFrame supplies the picture.
            StopRecord();
            RecordMicrophone(false);
            SetVideoFrameRate(false, fps);
            SetVideoQuality(quality);
            RecordWebcamOnly(true);
            RecordSDKHepler.ScnLib_SetWebcamDirection(false, true);
            bool bStart = StartRecord(exportPath, width, height);
            // On a failed start, action runs synchronously on the calling thread and no background
            // task starts.
            if (!bStart)
            {
                LogHelper.LogError("Stop Motion Export To Start Record Error");
                action();
                return;
            }
            IsInserting = true;


            Task.Factory.StartNew(() =>
            {
                try
                {
                    int index = 0;//在已经生成的视频里添加帧的顺序。
                    Stopwatch sw = new Stopwatch();
                    
                    foreach (var imagePath in imgPaths)
                    {
                        // Missing files are skipped without the pacing delay and are not counted
                        // in index.
                        if (File.Exists(imagePath))
                        {
                            sw.Restart();
                            System.IO.FileInfo fileInfo = new System.IO.FileInfo(imagePath);
                            if (ImageData == null || ImageData.Length != fileInfo.Length)
                            {
                                ImageData = new byte[fileInfo.Length];
                            }
                            ImageData = File.ReadAllBytes(imagePath);
                            MemoryStream ms = new MemoryStream(ImageData);
                            // A Bitmap built from a stream needs that stream open for its
                            // lifetime, which is why bm is disposed before ms below.
                            Bitmap bm = new Bitmap(ms);
                            if ((bm.Width > 0))
                            {
                                if ((bm.Height > 0))
                                {
                                    Rectangle area = new Rectangle(0, 0, bm.Width, bm.Height);
                                    // LockBits with Format24bppRgb yields 3-byte pixels whether or
                                    // not the file is 24-bit.
                                    BitmapData bmpdata = bm.LockBits(area, System.Drawing.Imaging.ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);


                                    IntPtr mPtr = bmpdata.Scan0;
                                    //RBG24图片
                                    int nChannel = Math.Abs(bmpdata.Stride) * bmpdata.Height;
                                    #region
                                    if (StopMotionBuffer.Data == IntPtr.Zero || StopMotionBuffer.DataSize != nChannel)
                                    {
                                        if (StopMotionBuffer.Data != IntPtr.Zero)
                                        {
                                            Marshal.FreeHGlobal(StopMotionBuffer.Data);
                                        }
                                        StopMotionBuffer.Data = Marshal.AllocHGlobal(nChannel);
                                        StopMotionBuffer.DataSize = nChannel;
                                    }
                                    // The pixels must be copied out before UnlockBits releases the
                                    // locked memory.
                                    CopyMemory(StopMotionBuffer.Data, mPtr, nChannel);
                                    if (StopMotionBuffer.Data != IntPtr.Zero)
                                    {
                                        // SetFrame forwards the frame only while the SDK reports
                                        // that it is recording.
                                        SetFrame(StopMotionBuffer.Data, bm.Width, bm.Height, 24);
                                    }
                                    #endregion
                                    bm.UnlockBits(bmpdata);

                                }
                            }
                            bm.Dispose();
                            ms.Dispose();
                            sw.Stop();
                            var ticks = sw.ElapsedMilliseconds;
                            index++;
                            LogHelper.LogInfo("Stop Motion one ticks:" + sw.ElapsedMilliseconds + ",index:" + index);
                            // Paces frames by fps. For example, fps 10 with a 40 ms load gives
                            // 1000/10-40 = 60 ms.
                            Thread.Sleep(Math.Max(0, 1000 / fps - (int)ticks));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception ends the remaining frames; the continuation below still runs
                    // because it is attached without a condition.
                    IsInserting = false;
                }
            }).ContinueWith(r =>
            {
                Thread.Sleep(1000);
                StopRecord();
                IsInserting = false;
                // Dispatcher.Invoke runs action on the UI thread and blocks this continuation
                // until action returns.
                Application.Current.Dispatcher.Invoke(action);
            });
        } 
        #endregion

        /// <summary>
        /// Returns false for an empty device list or when the camera SDK start result is negative.
        /// The first device becomes the main source, and the second, if present, becomes the sub
        /// camera.
        /// </summary>
        public bool StartMultiRecord(List<BaseDevice> devices, string filePath, int micphone, int width, int height, bool isRecordSubCamera, int crf)
        {
            if (devices == null || devices.Count <= 0)
            { return false; }
            if (m_RecordWidth != width || m_RecordHeight != height)
            {
                m_RecordWidth = width;
                m_RecordHeight = height;
            }
            IsRecordSubCamera = isRecordSubCamera;
            // Drops descriptors left over from an earlier session.
            if (ImageDatas != null)
            {
                lock (ImageDatas)
                {
                    ImageDatas.Clear();
                }
            }
            MainDevKey = devices.FirstOrDefault().CurrentDevice.Key;
            g_bStartMultiRecordEx = true;

            if (isRecordSubCamera)
            {
                if (devices.Count > 1)
                {
                    SubDevKey = devices[1].CurrentDevice.Key;
                }
                // A foreground thread by default, so it keeps the process alive until
                // StopMultiRecord or a failed start clears the running flag.
                Thread td = new Thread(ThreadMultiRecordFuc);
                td.Start();
            }

            // Every device is put into record mode before the SDK recording starts.
            foreach (BaseDevice dev in devices)
            {
                dev.OpenRecord();
            }

            int camRes = 0;
            int camRecordType = isRecordSubCamera ? 1 : 0;
            // A microphone index is used only if it falls inside the list that
            // GetAllMicrophoneName filled; otherwise -1 is passed.
            if (micphone >= 0 && micphone < g_vectorAudioMDeviceList.Count)
            {
                camRes = CamSDKHelper.camStartUVCRecord(MainDevKey, micphone, camRecordType, filePath, crf);
            }
            else
            {
                camRes = CamSDKHelper.camStartUVCRecord(MainDevKey, -1, camRecordType, filePath, crf);
            }
            // On a negative result the flag is cleared, so a started worker exits within one 100
            // ms wait, and every device is closed again.
            if (camRes < 0)
            {
                g_bStartMultiRecordEx = false;
                foreach (BaseDevice dev in devices)
                {
                    dev.CloseRecord();
                }
                IsInserting = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks components, sets the license and initializes the screen SDK, logging each failure
        /// without stopping. If any of these calls throws, the buffer models below are not created.
        /// </summary>
        public void Init()
        {
            try
            {
                if (!RecordSDKHepler.ScnLib_CheckComponents())
                {
                    LogHelper.LogInfo("--ScnLib_CheckComponents--false--");
                }
                if (!RecordSDKHepler.ScnLib_SetLicenseA("<LICENSE_NAME>", "<LICENSE_EMAIL>", "<LICENSE_KEY>"))
                {
                    LogHelper.LogInfo("--ScnLib_SetLicenseA--false--");
                }
                if (!RecordSDKHepler.ScnLib_Initialize())
                {
                    LogHelper.LogInfo("m_RecordHelper.ScnLib_Initialize--false");
                }

                MainBufferMode = new CopyFrameModel();
                SubBufferMode = new CopyFrameModel();
                FlipBuffer = new CopyFrameModel();
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.Message);
            }
        }

        public void UnInit()
        {
            RecordSDKHepler.ScnLib_Uninitialize();
        }

        /// <summary>
        /// Sets the resolution and output path, then starts recording and returns the SDK result.
        /// </summary>
        private bool StartRecord(string filePath, int width, int height)
        {
            LogHelper.LogInfo(string.Format("StartRecord-B w:{0} h:{1}", width, height));
            RecordSDKHepler.ScnLib_SetVideoResolution(width, height);
            RecordSDKHepler.ScnLib_SetVideoPathA(filePath);
            bool started = RecordSDKHepler.ScnLib_StartRecording();
            if (started)
            {
                LogHelper.LogInfo("ScnLib_StartRecording-TRUE");
                return started;
            }
            LogHelper.LogInfo("ScnLib_StartRecording-FALSE");
            return started;
        }

        /// <summary>
        /// Calls the SDK stop only while it reports recording; the result is true either way.
        /// </summary>
        private bool StopRecord()
        {
            LogHelper.LogInfo("StopRecord");
            if (RecordSDKHepler.ScnLib_IsRecording())
            {
                RecordSDKHepler.ScnLib_StopRecording();
                LogHelper.LogInfo("ScnLib_StopRecording End");
            }
            return true;
        }

        #region 录制屏幕

        /// <summary>
        /// Stops any current recording, then records the given region. The microphone is enabled
        /// and selected only for an index within g_vectorAudioMDeviceList; otherwise it is
        /// disabled.
        /// </summary>
        public bool StartRecordScreen(string path, int audioindex, int left, int top, int right, int bottom)
        {
            StopRecord();
            if (audioindex < g_vectorAudioMDeviceList.Count && audioindex >= 0)
            {
                RecordMicrophone(true);
                SelectMicrophone(audioindex);
                MonitorVolumeLevel(true);
            }
            else
            {
                RecordMicrophone(false);
            }
            // Overwrites the stored rate with 30 for every screen recording.
            m_nRecordFPS = 30;
            SetVideoFrameRate(false, m_nRecordFPS);
            RecordWebcamOnly(false);
            SetRecordRegion(left, top, right, bottom);
            bool started = StartRecord(path, 0, 0);
            if (!started)
            {
                LogHelper.LogError("camStartRecord-ERR_UNKNOW;");
                return false;
            }
            return true;
        }

        public void StopRecordScreen()
        {
            StopRecord();
        }
        #endregion

        public void RecordWebcamOnly(bool bEnable)
        {
            RecordSDKHepler.ScnLib_RecordWebcamOnly(bEnable);
        }

        /// <summary>
        /// Frames arriving while the SDK is not recording are dropped; the return value is true in
        /// both cases.
        /// </summary>
        private bool SetFrame(IntPtr buf, int width, int height, int bpp)
        {
            if (RecordSDKHepler.ScnLib_IsRecording())
            {
                RecordSDKHepler.ScnLib_InputWebcamFrame(buf, width, height, bpp);
            }
            return true;
        }

        /// <summary>
        /// Counts devices through the screen SDK, while g_vectorAudioMDeviceList is filled from the
        /// camera SDK.
        /// </summary>
        private int GetMicrophoneCount()
        {
            return RecordSDKHepler.ScnLib_GetAudioSourceDeviceCount(bPlayback);
        }

        public List<string> GetAllMicrophoneName()
        {
            List<string> microphoneNames = new List<string>();
            int microphoneCount = CamSDKHelper.camGetAudioDevsCount();
            for (int i = 0; i < microphoneCount; i++)
            {
                // Prefilled with 256 NUL characters so the native call receives a buffer of that
                // length.
                System.Text.StringBuilder pszBuffer = new System.Text.StringBuilder("".PadLeft(256, '\0'));
                CamSDKHelper.camGetAudioName(i, pszBuffer);

                microphoneNames.Add(pszBuffer.ToString());
            }
            // Replaces the shared list that the microphone index checks in StartMultiRecord and
            // StartRecordScreen rely on.
            g_vectorAudioMDeviceList = microphoneNames;
            return microphoneNames;
        }

        private bool GetMicrophoneName(int nIndex, System.Text.StringBuilder pszBuffer)
        {
            return RecordSDKHepler.ScnLib_GetAudioSourceDeviceA(bPlayback, nIndex, pszBuffer);
        }

        private void RecordMicrophone(bool bEnable)
        {
            RecordSDKHepler.ScnLib_RecordAudioSource(bPlayback, bEnable);
        }

        public void SelectMicrophone(int nIndex)
        {
             RecordSDKHepler.ScnLib_SelectAudioSourceDevice(bPlayback, nIndex);
        }

        public void MonitorVolumeLevel(bool bEnable)
        {
            RecordSDKHepler.ScnLib_MonitorVolumeLevel(bEnable);
        }

        public int GetMicrophoneVolumeLevel()
        {
            return RecordSDKHepler.ScnLib_GetAudioSourceVolumeLevel(bPlayback);
        }

        public void SetVideoQuality(int nCRF)
        {
            RecordSDKHepler.ScnLib_SetVideoQuality(nCRF);
        }

        public void SetVideoFrameRate(bool bVariable, double dFPS)
        {
            RecordSDKHepler.ScnLib_SetVideoFrameRate(dFPS);
        }

        public void SetVideoBitrate(int nVideoBitrate)
        {
            // Keeps the last requested bitrate alongside sending it to the SDK.
            m_nVideoBitrate = nVideoBitrate;
            RecordSDKHepler.ScnLib_SetVideoBitrate(nVideoBitrate);
        }

        public void SetAudioBitrate(int nAudioBitrate)
        {
            RecordSDKHepler.ScnLib_SetAudioBitrate(nAudioBitrate);
        }

        public void SetRecordRegion(int left, int top, int right, int bottom)
        {
            RecordSDKHepler.ScnLib_SetCaptureRegion(left, top, right, bottom);
        }
    }
}
