/*
 * Records video through the native library wrapped by RecordSDKHepler, either from frames taken
 * from capture devices or from a screen region. In device mode, StartMultiRecord picks a frame
 * rate from the width, sets up the microphone and webcam-only input, restarts a worker thread,
 * opens each device and starts the recording. Callers then call InsertOneFrame, which queues a
 * RecordManage and wakes the worker. The worker takes one entry per pass, copies the main device's
 * latest frame, can overlay a scaled sub-device frame near the bottom-right corner, and feeds the
 * result to the library. Static fields carry the state shared between caller threads and the
 * worker, and Init creates the frame buffers and initializes the library.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Models;
using LanleVel.Log;
using System.Text;
using System.Runtime.ConstrainedExecution;
using SoltaRix.Helpers.Record;
using SoltaRix.Helpers.CmImage;
namespace SoltaRix.Helpers.Record
{
    public class ScnLibRecordHelper
    {
        /// <summary>
        /// Passed as the first argument of every audio-source call; nothing here changes it, so
        /// each of those calls gets false.
        /// </summary>
        private static bool bPlayback = false;
        //声音列表
        public static List<string> g_vectorAudioMDeviceList = new List<string>();
        /// <summary>
        /// Loop condition of the worker; StartMultiRecord clears it to end a previous worker or
        /// after a failed start, and StopMultiRecord clears it to stop.
        /// </summary>
        private static bool g_bStartMultiRecordEx = false;
        //扫描录制相关
        private static int m_nRecordFPS = 25;

        /// <summary>
        /// Binds to the kernel32 CopyMemory export so raw bytes can be copied between unmanaged
        /// pointers; CopyToRect uses it row by row.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CopyMemory")]
        /// <summary>
        /// 使用中函数同时赋值数据
        /// </summary>
        /// <param name="Destination"></param>
        /// <param name="Source"></param>
        /// <param name="Length"></param>
        public static extern void CopyMemory(IntPtr Destination, IntPtr Source, int Length);
        /// <summary>
        /// Set to true while the worker handles a dequeued entry and back to false at the start of
        /// each wait.
        /// </summary>
        public static bool IsInserting { get; set; } = false;
        /// <summary>
        /// Filled by InsertOneFrame on caller threads and drained by the worker; Enqueue, Dequeue
        /// and Clear lock on the queue itself.
        /// </summary>
        private static Queue<RecordManage> ImageDatas = new Queue<RecordManage>();

        //微信子画面比例
        private static double m_SubScale = 0.25;

        private static ScnLibRecordHelper instance=new ScnLibRecordHelper();

        public static ScnLibRecordHelper Instance
        {
            get
            {
                return instance;
            }
        }
        /// <summary>
        /// Reused between frames: each is passed by ref to CopyDataByDevice and stored back, and
        /// the main buffer receives the overlay in place before being sent.
        /// </summary>
        CopyFrameModel MainBufferMode;
        CopyFrameModel SubBufferMode;
        private static int MainDevKey = 0;
        /// <summary>
        /// Reset followed by WaitOne returns early when InsertOneFrame signals, or after the frame
        /// period otherwise. A signal raised while Record runs is cleared by the next Reset, but a
        /// non-empty queue is still served on the next timeout. Each pass handles at most one
        /// entry, e.g. at 30 FPS the wait is 1000 / 30 = 33 ms.
        /// </summary>
        private  void ThreadMultiRecordFuc()
        {
            while (g_bStartMultiRecordEx)
            {
                IsInserting = false;
                resetEvent.Reset();
                resetEvent.WaitOne(1000 / m_nRecordFPS);

                if (ImageDatas.Count > 0)
                {
                    RecordManage item = new RecordManage();
                    IsInserting = true;
                    lock (ImageDatas)
                    {
                        item = ImageDatas.Dequeue();
                    }
                    Record(item.type, item.Width, item.Height);
                }
            }
        }
        private static ManualResetEvent resetEvent = new ManualResetEvent(false);
        private static Thread m_RecordThread = null;

        /// <summary>
        /// Copies height1 rows of widthStep1 bytes from src into dest, starting at row offY and
        /// byte offX * 3 (3 bytes per pixel), stopping at dest's last row; e.g. offX 10 starts each
        /// row 30 bytes in.
        /// </summary>
        private void CopyToRect(IntPtr dest, int widthStep, int height, IntPtr src, int offX, int offY, int widthStep1, int height1)
        {
            for (int i = offY, j = 0; i < height && j < height1; i++, j++)
            {
                CopyMemory(dest + widthStep * i + offX * 3, src + (widthStep1 * j), widthStep1);
            }
        }

        /// <summary>
        /// Pulls the current main-device frame, optionally blends the sub-device frame into it, and
        /// hands it to the library; the arguments from the queued entry are not read here.
        /// </summary>
        private void Record(int type, int width, int height)
        {
            try
            {
                CopyFrameModel mFrame = MainBufferMode;
                DeviceListOps.Instance.CopyDataByDevice(ref mFrame, MainDevKey);
                MainBufferMode = mFrame;

                // A frame with no data pointer or a zero dimension is skipped without sending
                // anything.
                if (MainBufferMode.Data != IntPtr.Zero && MainBufferMode.Width != 0 && MainBufferMode.Height != 0)
                {
                    //插入微信画面
                    if (IsRecordSubCamera)
                    {
                        CopyFrameModel cFrame = SubBufferMode;
                        DeviceListOps.Instance.CopyDataByDevice(ref cFrame, SubDevKey);
                        SubBufferMode = cFrame;

                        if (SubBufferMode.Data != IntPtr.Zero && SubBufferMode.Width != 0 && SubBufferMode.Height != 0)
                        {
                            // Rounds the sub width down to a multiple of 4, e.g. main width 1000
                            // gives (int)250 / 4 * 4 = 248, while 1920 gives 480.
                            int SubWidth = (int)(MainBufferMode.Width * m_SubScale) / 4*4;//除以4是因为算法中*4
                            // Keeps the sub frame's aspect ratio, e.g. a 640x480 sub frame at
                            // width 248 gets height 248 * 480 / 640 = 186.
                            int SubHeight = SubBufferMode.Height * SubWidth / SubBufferMode.Width;

                            // Places the overlay flush with the right edge and 10 pixels above the
                            // bottom edge.
                            int offX = MainBufferMode.Width-SubWidth;
                            int offY = MainBufferMode.Height-SubHeight-10;
                            CmImageHelper.mcvImage_WaterMark_3(MainBufferMode.Data, MainBufferMode.Width, MainBufferMode.Height, SubBufferMode.Data,
                                 SubBufferMode.Width, SubBufferMode.Height, SubWidth, SubHeight, new MPoint() { X = offX, Y = offY });
                        }
                    }
                    // Sent as 24 bits per pixel; SetFrame passes it on only while the library
                    // reports that recording is active.
                    SetFrame(MainBufferMode.Data, MainBufferMode.Width, MainBufferMode.Height, 24);
                }

            }
            catch (System.Exception ee)
            {
                // Errors are only logged, so the worker loop keeps running and tries again on the
                // next entry.
                LogHelper.LogError("Record error:" + ee.Message);
            }
        }

        public static void SetMainDev(int key)
        {
            MainDevKey = key;
        }

        private static int SubDevKey = 0;
        public static void SetSubDev(int key)
        {
            SubDevKey = key;
        }
        /// <summary>
        /// Reads packed 4:2:2 data where each 4-byte group is Y0, U, Y1, V and writes two 3-byte
        /// pixels in B, G, R order; src needs width * height * 2 bytes and rgbData width * height *
        /// 3.
        /// </summary>
        public static void ConvertYUV2ToRGB(byte[] src, ref byte[] rgbData, int width, int height)
        {
            int dwWidthStep = 2 * width;
            for (int i = 0; i < height; i++) //逐行操作
            {
                int offBase = i * dwWidthStep; //每行的偏移
                for (int j = 0; j < dwWidthStep; j = j + 4)
                {
                    int ps0 = j + offBase;
                    int ps1 = ps0 + 2;
                    int ps2 = ps0 + 1;
                    int ps3 = ps0 + 3;

                    // Each source pixel is 2 bytes and each output pixel 3, e.g. ps0 = 4 (third
                    // pixel) gives pd0 = 2 * 3 = 6.
                    int pd0 = (ps0 >> 1) * 3; //前2个字节为ps0对应像素
                    int pd1 = pd0 + 1;
                    int pd2 = pd0 + 2;

                    //下面是像素间的YUV变换公式如下
                    //R = Y + (V - 128) + (V - 128) >> 1 + (V - 128 ) >> 2 + (V - 128) >> 6

                    //G = Y - ((U - 128) >> 2 + (U - 128) >> 4 + (U-128) >> 5) - ((V -128) >> 1 + (V - 128) >> 3 + (V-128) >> 4 + (V-128) >> 5)

                    //B = Y + (U - 128) + (U - 128) >> 2 + (U - 128) >> 3 + (U - 128) >> 5

                    //下面是和上面公式等效YUV变换公式如下,都可以实现YUV到RGB变换

                    int R1 = (int)(src[ps0] + (1.370705) * (src[ps3] - 128));
                    int G1 = (int)(src[ps0] - (0.698001) * (src[ps3] - 128) - (0.337633) * (src[ps2] - 128));
                    int B1 = (int)(src[ps0] + (1.732446) * (src[ps2] - 128));

                    // Clamps each channel to 0..255 before the byte cast, so out-of-range results
                    // saturate instead of wrapping.
                    byte R1data = (byte)((R1 < 0) ? 0 : ((R1 > 255) ? 255 : R1));
                    byte G1data = (byte)((G1 < 0) ? 0 : ((G1 > 255) ? 255 : G1));
                    byte B1data = (byte)((B1 < 0) ? 0 : ((B1 > 255) ? 255 : B1));

                    //数组存放的颜色顺序是B G R，第一个像素的B,G,R分量放在数组的0,1,2个字节，第二个像素B,G,R分量放在数组中的的3,4,5个字节
                    rgbData[pd0] = B1data;                                       //p0 B
                    rgbData[pd1] = G1data;                                       //p0 G
                    rgbData[pd2] = R1data;                                       //p0 R
                    pd0 = pd0 + 3;

                    int R2 = (int)(src[ps1] + (1.370705) * (src[ps3] - 128));
                    int G2 = (int)(src[ps1] - (0.698001) * (src[ps3] - 128) - (0.337633) * (src[ps2] - 128));
                    int B2 = (int)(src[ps1] + (1.732446) * (src[ps2] - 128));

                    byte R2data = (byte)((R2 < 0) ? 0 : ((R2 > 255) ? 255 : R2));
                    byte G2data = (byte)((G2 < 0) ? 0 : ((G2 > 255) ? 255 : G2));
                    byte B2data = (byte)((B2 < 0) ? 0 : ((B2 > 255) ? 255 : B2));

                    rgbData[pd0] = B2data;                                       //p1 B
                    rgbData[pd0 + 1] = G2data;                                   //p1 G
                    rgbData[pd0 + 2] = R2data;                                   //p1 R
                }
            }
        }

        /// <summary>
        /// IRIS采集的是I420格式的。采集数据是YUV格式（没有h264压缩格式），需要将YUV格式数据结合宽度和高度换算成颜色的RGB格式
        /// </summary>
        /// <param name="yuv">YUV数据</param>
        /// <param name="rgbData">需要得到的RBG数据</param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public static void ConvertYUVI420ToRGB(byte[] yuv, ref byte[] rgbData, int width, int height)
        {
            // rgbData must hold width * height * 3 bytes; each 2x2 block of Y samples shares one U
            // and one V sample.
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    //I420中，前width*height为Y，其后依次为U、V，各占width*height / 4

                    int Local_Y = yuv[i * width + j];
                    // U plane starts at width * height and V at width * height * 5 / 4; e.g. width
                    // 4, height 4, pixel (3,3) reads U at 1 * 4 / 2 + 1 + 16 = 19 and V at 23.
                    int Local_U = yuv[(i / 2) * width / 2 + (j / 2) + (width * height)];
                    int Local_V = yuv[(i / 2) * width / 2 + (j / 2) + ((width * height) + ((width * height) / 4))];

                    int r = (int)(Local_Y + 1.370705 * (Local_V - 128));
                    int g = (int)(Local_Y - 0.698001 * (Local_V - 128) - 0.337633 * (Local_U - 128));
                    int b = (int)(Local_Y + 1.732446 * (Local_U - 128));
                    // The byte named Cb holds red and the one named Cr holds blue, so with the
                    // stores below the output order is B, G, R.
                    byte Cb = (byte)((r < 0) ? 0 : ((r > 255) ? 255 : r));
                    byte Cg = (byte)((g < 0) ? 0 : ((g > 255) ? 255 : g));
                    byte Cr = (byte)((b < 0) ? 0 : ((b > 255) ? 255 : b));

                    int index = (i * width + j) * 3;
                    rgbData[index] = Cr;
                    rgbData[index + 1] = Cg;
                    rgbData[index + 2] = Cb;
                }
            }
        }

        /// <summary>
        /// Returns false at once for a null or empty device list. Frame rate follows the width:
        /// 3000 and up gives 10, 1600 to 2999 gives 20, anything smaller 30; e.g. 1920 gives 20 FPS
        /// and a 50 ms worker wait.
        /// </summary>
        public bool StartMultiRecord(List<BaseDevice> devices, string filePath, int micphone, int width, int height, bool isRecordSubCamera)
        {
            if (devices == null || devices.Count <= 0)
            {
                return false;
            }
            if (m_RecordWidth != width || m_RecordHeight != height)
            {
                m_RecordWidth = width;
                m_RecordHeight = height;
            }
            IsRecordSubCamera = isRecordSubCamera;
            if (width >= 3000)
            {
                m_nRecordFPS = 10;
            }
            else if (width >= 1600 && width < 3000)
            {
                m_nRecordFPS = 20;
            }
            else
            {
                m_nRecordFPS = 30;
            }

            // Discards entries left from an earlier session so the new worker does not send stale
            // requests.
            if (ImageDatas != null)
            {
                lock (ImageDatas)
                {
                    ImageDatas.Clear();
                }
            }
            // Ends any active recording before the options below are changed.
            StopRecord();

            //set default options
            SetVideoFrameRate(false, m_nRecordFPS);

            if (micphone >= 0 && micphone < g_vectorAudioMDeviceList.Count)
            {
                RecordMicrophone(true);
                SelectMicrophone(micphone);
                MonitorVolumeLevel(true);
            }
            else
            {
                RecordMicrophone(false);
            }

            RecordWebcamOnly(true);

            RecordSDKHepler.ScnLib_SetWebcamDirection(false, true);

            //开线程录制
            if (m_RecordThread != null && m_RecordThread.IsAlive)
            {
                g_bStartMultiRecordEx = false;
                resetEvent.Set();
                m_RecordThread.Join();
            }
            g_bStartMultiRecordEx = true;
            Thread thread = new Thread(ThreadMultiRecordFuc);
            m_RecordThread = thread;
            thread.Start();

            // Devices are opened before the library starts recording.
            foreach (var item in devices)
            {
                item.OpenRecord();
            }

            // On failure the flag is cleared so the new worker exits after its current wait, and
            // the devices opened above are closed again.
            if (!StartRecord(filePath, width, height))
            {
                g_bStartMultiRecordEx = false;
                foreach (var item in devices)
                {
                    item.CloseRecord();
                }
                IsInserting = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The worker is not joined here; it exits after at most one more wait. Devices are closed
        /// from DeviceListOps.Instance.DeviceList, not from the list given to StartMultiRecord.
        /// </summary>
        public void StopMultiRecord()
        {
            g_bStartMultiRecordEx = false;
            StopRecord();

            if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
            {
                foreach (var item in DeviceListOps.Instance.DeviceList)
                {
                    item.CloseRecord();
                }
            }
            IsInserting = false;
        }
        /// <summary>
        /// Resolution recorded by StartMultiRecord and copied into every queued RecordManage.
        /// </summary>
        private static int m_RecordWidth;
        private static int m_RecordHeight;
        /// <summary>
        /// Read by the worker on every frame, so changing it during a recording turns the overlay
        /// on or off from the next frame.
        /// </summary>
        public static bool IsRecordSubCamera = false;
        private static int m_nVideoBitrate;
        /// <summary>
        /// Queues a request using the resolution set by StartMultiRecord and wakes the worker at
        /// once instead of waiting for the timeout.
        /// </summary>
        public void InsertOneFrame(int dataSize, int type)
        {
            lock (ImageDatas)
            {
                ImageDatas.Enqueue(new RecordManage()
                {
                    DataSize = dataSize,
                    Width = m_RecordWidth,
                    Height = m_RecordHeight,
                    type = type
                });
            }
            resetEvent.Set();
        }
        /// <summary>
        /// Failed library checks, licensing or initialization are only logged; the buffers are
        /// still created and the method returns normally.
        /// </summary>
        public void Init()
        {
            if (!RecordSDKHepler.ScnLib_CheckComponents())
            {
                LogHelper.LogInfo("--ScnLib_CheckComponents--false--");
            }

            if (!RecordSDKHepler.ScnLib_SetLicenseA("ExampleLicensee", "licensee@company.example", "YOUR-LICENSE-KEY"))
            {
                LogHelper.LogInfo("--ScnLib_SetLicenseA--false--");
            }

            if (!RecordSDKHepler.ScnLib_Initialize())
            {
                LogHelper.LogInfo("m_RecordHelper.ScnLib_Initialize--false");
            }
            MainBufferMode=new CopyFrameModel();
            SubBufferMode= new CopyFrameModel();
        }
        public void UnInit()
        {
            RecordSDKHepler.ScnLib_Uninitialize();
        }

        /// <summary>
        /// Sets resolution and output path, then returns the library's start result; screen
        /// recording passes 0 for both dimensions.
        /// </summary>
        private bool StartRecord(string filePath, int width, int height)
        {
            LogHelper.LogInfo(string.Format("StartRecord-B w:{0} h:{1}", width, height));
            RecordSDKHepler.ScnLib_SetVideoResolution(width, height);
            RecordSDKHepler.ScnLib_SetVideoPathA(filePath);
            bool b = RecordSDKHepler.ScnLib_StartRecording();
            if (b)
            {
                LogHelper.LogInfo("ScnLib_StartRecording-TRUE");
                return b;
            }
            else
            {
                LogHelper.LogInfo("ScnLib_StartRecording-FALSE");
                return b;
            }
        }
        /// <summary>
        /// Stops only when the library says it is recording, and returns true in every case.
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
        #region  微信录屏


        /// <summary>
        /// Ends any current recording first, then records the screen without the webcam-only mode.
        /// Returns false only if the library fails to start.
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
            m_nRecordFPS = 30;

            RecordWebcamOnly(false);

            // A region is used only when right > left, bottom > top and both are positive, e.g.
            // (100, 50, 900, 650); otherwise all zeros are passed.
            if (right > 0 && bottom > 0 && bottom > top && right > left)
            {
                SetRecordRegion(left, top, right, bottom);
            }
            else
            {
                SetRecordRegion(0, 0, 0, 0);
            }

            if (!StartRecord(path, 0, 0))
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
        #region 接口方法

        public void RecordWebcamOnly(bool bEnable)
        {
            RecordSDKHepler.ScnLib_RecordWebcamOnly(bEnable);
        }

        //插入一帧数据
        private bool SetFrame(IntPtr buf, int width, int height, int bpp)
        {
            if (RecordSDKHepler.ScnLib_IsRecording())
            {
                RecordSDKHepler.ScnLib_InputWebcamFrame(buf, width, height, bpp);
            }
            return true;
        }

        #endregion

        #region  麦克风相关
        private int GetMicrophoneCount()
        {
            return RecordSDKHepler.ScnLib_GetAudioSourceDeviceCount(bPlayback);
        }

        /// <summary>
        /// Asks the library for each device name into a 1000-character buffer and also replaces
        /// g_vectorAudioMDeviceList with the result.
        /// </summary>
        public List<string> GetAllMicrophoneName()
        {
            List<string> listName = new List<string>();
            int nCount = GetMicrophoneCount();
            for (int i = 0; i < nCount; ++i)
            {
                StringBuilder szSnapShotName = new StringBuilder(1000);
                GetMicrophoneName(i, szSnapShotName);
                listName.Add(szSnapShotName.ToString());
            }
            g_vectorAudioMDeviceList = listName;
            return listName;
        }

        private bool GetMicrophoneName(int nIndex, StringBuilder pszBuffer)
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
        #endregion



        #region 设置扫描仪录制视频参数
        public void SetVideoQuality(int nCRF)
        {
            RecordSDKHepler.ScnLib_SetVideoQuality(nCRF);
        }

        public void SetVideoFrameRate(bool bVariable, double dFPS)
        {
            RecordSDKHepler.ScnLib_SetVideoFrameRate(dFPS);
        }
        /// <summary>
        /// The value is kept in m_nVideoBitrate as well as passed to the library.
        /// </summary>
        public void SetVideoBitrate(int nVideoBitrate)
        {
            m_nVideoBitrate = nVideoBitrate;
            RecordSDKHepler.ScnLib_SetVideoBitrate(nVideoBitrate);
        }

        public void SetAudioBitrate(int nAudioBitrate)
        {
            RecordSDKHepler.ScnLib_SetAudioBitrate(nAudioBitrate);
        }

        /// <summary>
        /// Coordinates go to the library unchanged; StartRecordScreen passes all zeros when its
        /// region is invalid.
        /// </summary>
        public void SetRecordRegion(int left, int top, int right, int bottom)
        {
            RecordSDKHepler.ScnLib_SetCaptureRegion(left, top, right, bottom);
        }
        #endregion
    }
}
