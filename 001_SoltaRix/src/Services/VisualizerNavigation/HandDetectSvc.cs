/*
 * Singleton that polls camera frames on a background thread every 150 ms and runs a native hand
 * detector on each. It reacts when the midpoint of the two reported points moves more than 10
 * units. Such a move maps the midpoint into render-window coordinates, pauses detection and starts
 * a 30 ms DispatcherTimer that resumes detection after 20 ticks. isStop pauses polling and Quit
 * ends the thread for good; StartDectect must come first, since it runs Init and starts the
 * thread.
 */
using SoltaRix.Helpers.Algorithms;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Drawing;
using SoltaRix.Models;

namespace SoltaRix.Services.VisualizerNavigation
{
    public class HandDetectSvc
    {
        private static HandDetectSvc instance = new HandDetectSvc();
        public static HandDetectSvc Instance => instance;

        private IRenderVisulizerOptionSvc renderSvc;

        private double RenderWinWidth { get; set; }
        private double RenderWinHeight { get; set; }
        private DispatcherTimer timer { get; set; }
        private double preFPointX = 0;
        private double preFPointY = 0;
        /// <summary>
        /// centerX and centerY hold the last midpoint scaled to the render window; in this class
        /// they are only logged by the timer.
        /// </summary>
        private int count { get; set; }
        private double centerX { get; set; }
        private double centerY { get; set; }

        private int deviceKey { get; set; }
        private bool isInit { get; set; }
        private Thread thread { get; set; }
        private bool isStop { get; set; }
        private bool isQuit { get; set; }
        private CopyFrameModel FrameModel { get; set; }

        /// <summary>
        /// Runs once. The render size comes from the device's first container rectangle, or from
        /// the main window's actual size when that rectangle is empty, and is not updated for later
        /// device keys.
        /// </summary>
        private void Init(int devKey)
        {
            if (!isInit)
            {
                this.renderSvc= IocContainer.Resolve<IRenderVisulizerOptionSvc>();
                this.FrameModel = new CopyFrameModel();
                Rectangle r = renderSvc.GetFirstContainerRect(devKey);
                if (r.Width>0 && r.Height>0)
                {
                    RenderWinWidth = r.Width;
                    RenderWinHeight = r.Height;
                }
                else
                {
                    RenderWinWidth = Application.Current.MainWindow.ActualWidth;
                    RenderWinHeight = Application.Current.MainWindow.ActualHeight;
                }
                LogHelper.LogInfo("RenderWinWidth:" + RenderWinWidth.ToString() + ",RenderWinHeight:" + RenderWinHeight.ToString());
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(30);
                timer.Tick += Timer_Tick;
                thread = new Thread(Check);
            }
            isInit = true;    
        }

        public void Quit()
        {
            isStop = true;
            isQuit = true;
        }

        /// <summary>
        /// Stops the pause timer and sets isStop without ending the thread; a later StartDectect
        /// resumes polling.
        /// </summary>
        public void StopDectect()
        {
            if (!isInit)
            {
                return;
            }
            TimerStop();
            isStop = true;
        }

        /// <summary>
        /// Each call switches to devKey and clears isStop. The thread is started only if it is not
        /// running, and never after Quit.
        /// </summary>
        public void StartDectect(int devKey)
        {
            if (!isInit)
            {
                Init(devKey);
            }
            this.deviceKey = devKey;
            if (thread==null)
            {
                return;
            }
            isStop = false;
            if (!thread.IsAlive && !isQuit)
            {
                thread.Start();
                LogHelper.LogInfo("Start two finger check thread");
            }
        }

        private void Check()
        {
            while (!isQuit)
            {
                Thread.Sleep(150);
                if (!isStop)
                {
                    // FrameModel is copied to a local because a property cannot be passed by ref;
                    // the filled copy is stored back before use.
                    CopyFrameModel data = this.FrameModel;
                    DeviceListOps.Instance.CopyDataByDevice(ref data, this.deviceKey);
                    this.FrameModel = data;
                    if (FrameModel.Data != IntPtr.Zero && FrameModel.Width != 0 && FrameModel.Height != 0)
                    {
                        HandDetection(FrameModel.Data, FrameModel.Width, FrameModel.Height);
                    }
                }
            }
        }

        /// <summary>
        /// Ticks every 30 ms on the dispatcher of the thread that ran Init. On the 20th tick, about
        /// 600 ms after TimerStart, it stops itself and clears isStop so Check resumes.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            LogHelper.LogInfo("timer is on scale centerx:" + centerX.ToString() + ",centery:" + centerY.ToString());
            count += 1;
            if (count >= 20)
            {
                timer.Stop();
                count = 0;                
                isStop = false;
            }
        }

        private void TimerStop()
        {
            timer.Stop();
            count = 0;
        }

        /// <summary>
        /// Scales a frame coordinate to render-window units; e.g. x 960 in a 1920-wide frame with
        /// an 800-wide render area gives centerX 400. Restarting the timer and setting isStop gives
        /// each new move a fresh 20-tick pause.
        /// </summary>
        private void TimerStart(double x, double y, double resolutionW, double resolutionH)
        {
            centerX = x * RenderWinWidth / resolutionW;
            centerY = y * RenderWinHeight / resolutionH;
            if (timer.IsEnabled)
            {
                timer.Stop();
            }
            timer.Start();
            isStop = true;
        }

        private void HandDetection(IntPtr data, int width, int height)
        {
            StringBuilder sb = new StringBuilder();
            // Hand_detection writes its points into sb as comma-separated text; a zero return is
            // treated as no hand and ends this frame.
            var result = AlgorithmHelper.Hand_detection(data, width, height, 3, sb);
            if (result == 0)
            {
                LogHelper.LogInfo("hand is leave return false");
                return;
            }

            string point = sb.ToString();
            if (!string.IsNullOrEmpty(point))
            {
                string[] arr = point.Split(',');
                if (arr != null && arr.Count() >= 4)
                {
                    double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
                    // A field that fails to parse stays 0, which blocks the trigger below because
                    // all four coordinates must be nonzero.
                    if (double.TryParse(arr[0], out x1))
                    {
                        x1 = double.Parse(arr[0]);
                    }
                    if (double.TryParse(arr[1], out y1))
                    {
                        y1 = double.Parse(arr[1]);
                    }
                    if (double.TryParse(arr[2], out x2))
                    {
                        x2 = double.Parse(arr[2]);
                    }
                    if (double.TryParse(arr[3], out y2))
                    {
                        y2 = double.Parse(arr[3]);
                    }
                    LogHelper.LogInfo("HandDetect x1:" + x1.ToString() + ",y1:" + y1.ToString() + ";x2:" + x2.ToString() + ",y2:" + y2.ToString());
                    // The midpoint of (100,200) and (140,260) is (120,230). It triggers only if it
                    // moved more than 10 in x or y from the previous midpoint, which is saved on
                    // every parsed frame whether or not it triggered.
                    double fInterior_Z1x = (x1 + x2) / 2.0;
                    double fInterior_Z1y = (y1 + y2) / 2.0;
                    if (Math.Abs(preFPointX - fInterior_Z1x) > 10.0 || Math.Abs(preFPointY - fInterior_Z1y) > 10.0)
                    {
                        if (x1 != 0 && y1 != 0 && x2 != 0 && y2 != 0)
                        {
                            LogHelper.LogInfo("x:" + fInterior_Z1x.ToString() + ",y:" + fInterior_Z1y.ToString());
                            TimerStop();
                            TimerStart(fInterior_Z1x, fInterior_Z1y, width, height);
                        }
                    }
                    preFPointX = fInterior_Z1x;
                    preFPointY = fInterior_Z1y;
                }
            }
        }
    }
}
