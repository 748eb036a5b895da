/*
 * Runs the desktop detection algorithm on camera frames in a background thread and keeps the
 * latest crop rectangles for callers. On its first call, StartDetect initializes the singleton
 * once: it resolves the render service, takes sizes from the first container of the given device
 * and creates the worker thread. It then clears the stop flag and starts the thread if it is not
 * running. Every 150 ms the thread copies a frame for deviceKey, runs detection and hands the text
 * result to the render service, which fills the list stored in CropRects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using SoltaRix.Models;
using LanleVel.Log;
using System.Threading;
using LanleVel.MVVM.Framework;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.Algorithms;

namespace SoltaRix.Services.VisualizerNavigation
{
    /// <summary>
    /// 桌面物料检测服务
    /// </summary>
    public class DesktopDetectSvc
    {

        private IRenderVisulizerOptionSvc renderSvc;

        #region 单例服务
        /// <summary>
        /// Created eagerly and reached only through Instance. Its fields are shared between callers
        /// and the detection thread.
        /// </summary>
        private static DesktopDetectSvc instance = new DesktopDetectSvc();
        public static DesktopDetectSvc Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Size of the first render container, captured only once in Init for the device key of the
        /// first StartDetect, and used to scale detection results.
        /// </summary>
        private double RenderWinWidth { get; set; }

        private double RenderWinHeight { get; set; }

        private bool isInit { get; set; } = false;
        #endregion
        /// <summary>
        /// 检测线程
        /// </summary>
        private Thread thread { get; set; }

        /// <summary>
        /// 拷贝一张帧数据
        /// </summary>
        private CopyFrameModel FrameModel { get; set; }

        /// <summary>
        /// 摄像头Key
        /// </summary>
        private int deviceKey { get; set; } = 0;

        /// <summary>
        /// 是否停止检测
        /// </summary>
        private bool isStop { get; set; } = false;

        /// <summary>
        /// 是否已经退出软件
        /// </summary>
        private bool isQuit { get; set; } = false;


        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="devKey"></param>
        private void Init(int devKey)
        {
            // The isInit guard means the service is resolved and the thread created only once.
            // Later calls with another device key keep the first container size.
            if (!isInit)
            {
                renderSvc = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
                FrameModel = new CopyFrameModel();
                Rectangle rect = renderSvc.GetFirstContainerRect(devKey);
                this.RenderWinWidth = rect.Width;
                this.RenderWinHeight = rect.Height;
                LogHelper.LogInfo("RenderWinWidth:" + RenderWinWidth + ",RenderWinHeight:" + RenderWinHeight);
                // The thread is created here but started only in StartDetect.
                thread = new Thread(Detect);
            }
            isInit = true;
        }

        /// <summary>
        /// 退出线程(退出软件时调用)
        /// </summary>
        public void Quit()
        {
            this.isQuit = true;
            this.isStop = true;
        }

        /// <summary>
        /// 关闭桌面物料检测
        /// </summary>
        public void StopDetect()
        {
            if (!isInit)
            {
                return;
            }
            // The detection thread sees isStop on its next cycle. It keeps calling
            // CloseDesktopDetect until StartDetect clears the flag or Quit ends the loop.
            isStop = true;
            renderSvc.CloseDesktopDetect(deviceKey);
        }

        /// <summary>
        /// 开启桌面物料检测
        /// </summary>
        public void StartDetect(int devKey)
        {
            if (!isInit)
            {
                this.Init(devKey);
            }
            if (thread == null)
            {
                return;
            }
            this.deviceKey = devKey;
            this.isStop = false;
            // The IsAlive check stops a second StartDetect from starting the same thread twice. A
            // restart after StopDetect only clears isStop for the loop that is already running.
            if (!thread.IsAlive)
            {
                thread.Start();
                LogHelper.LogInfo("Start desktop detect thread");
            }
        }

        /// <summary>
        /// 设置摄像头Key
        /// </summary>
        /// <param name="devKey"></param>
        public void SetDeviceKey(int devKey)
        {
            this.deviceKey = devKey;
        }

        /// <summary>
        /// 开始桌面物料检测
        /// </summary>
        private void Detect()
        {
            // The loop ends only after Quit. While stopped, it keeps sleeping and closing the
            // detection display on each cycle.
            while (!isQuit)
            {
                Thread.Sleep(150);
                if (!isStop)
                {
                    // 拷贝一帧数据
                    CopyFrameModel frame = FrameModel;
                    // The frame is passed by ref, so the copy may replace the model. It is stored
                    // back so the next cycle reuses it.
                    DeviceListOps.Instance.CopyDataByDevice(ref frame, deviceKey);
                    FrameModel = frame;
                    // 检测
                    if (FrameModel.Data != IntPtr.Zero && FrameModel.Width != 0 && FrameModel.Height != 0)
                    {
                        DesktopDetect(FrameModel.Data, FrameModel.Width, FrameModel.Height);
                    }
                }
                else
                {
                    renderSvc.CloseDesktopDetect(deviceKey);
                }
            }
        }

        /// <summary>
        /// 调用桌面检测算法
        /// </summary>
        /// <param name="data"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        private void DesktopDetect(IntPtr data, int width, int height)
        {
            // A buffer of 1024 NUL characters is passed to the algorithm to fill with its result
            // text.
            StringBuilder str = new StringBuilder("".PadRight(1024, '\0'));
            AlgorithmHelper.Desktop_detection(data, width, height, 3, str);
            string Rectxmlstr = str.ToString();

            // These ratios map frame coordinates to render-window coordinates. For example, a
            // 1280-wide container over a 1920-wide frame gives a ratioW of about 0.667.
            double ratioW = RenderWinWidth / width;
            double ratioH = RenderWinHeight / height;
            List<MRectR> rects = new List<MRectR>();
            // 获取裁切框
            renderSvc.OpenSetDesktopDetect(deviceKey, ratioW, ratioH, Rectxmlstr, ref rects);
            // The whole list is replaced rather than changed in place, so a caller of GetCropRects
            // holds the list from a single cycle.
            CropRects = rects;
        }

        private List<MRectR> CropRects = new List<MRectR>();
        /// <summary>
        /// 获取裁切矩形框信息
        /// </summary>
        /// <returns></returns>
        public List<MRectR> GetCropRects()
        {
            // While stopped, a new empty list is returned, so callers do not get rectangles left
            // from the last run.
            if (this.isStop)
            {
                return new List<MRectR>();
            }
            return CropRects;
        }
    }
}
