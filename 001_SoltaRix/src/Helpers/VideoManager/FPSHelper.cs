/*
 * Computes frame rate and throughput from counters that callers feed per frame: AddFrameCount and
 * AddFrameBit accumulate frames and bits. Elapsed milliseconds come either from StartTiming and
 * PauseTiming on an internal Stopwatch, or from AddFrameTickCount and SetFrameTickCount. GetFPS
 * and GetBPS divide the totals by the elapsed seconds. ResetData clears every counter and the
 * stopwatch.
 */
using SoltaRix.Enums.VideoManager;
using System;
using System.Diagnostics;

namespace SoltaRix.Helpers.VideoManager
{
    public class FPSHelper: IDisposable
    {
        private Stopwatch sw = new Stopwatch();
        private long m_nBit;
        private long m_nFrameCount;
        private long m_nTotalTickCount;
        private long m_nStartTickCount;

        public void Dispose()
        {
            // Only stops the stopwatch; the counters keep their values.
            sw.Stop();
        }

        /// <summary>
        /// 每帧数据结束后调用
        /// </summary>
        public void AddFrameCount()
        {
            m_nFrameCount += 1;
            CheckOverflow(m_nFrameCount);
        }

        /// <summary>
        /// 每帧数据结束前调用
        /// </summary>
        public void AddFrameBit(long nBit)
        {
            m_nBit += nBit;
            CheckOverflow(m_nBit);
        }

        /// <summary>
        /// 累加经过的时长
        /// </summary>
        /// <param name="nTickCount"></param>
        public void AddFrameTickCount(long nTickCount)
        {
            m_nTotalTickCount += nTickCount;
            CheckOverflow(m_nTotalTickCount);
        }

        /// <summary>
        /// 开始计时：取当前经过的时长，用来预备计算时间间隔
        /// </summary>
        public void StartTiming()
        {            
            if (sw.IsRunning)
            {
                sw.Restart();
            }
            else
            {
                sw.Start();
            }
            // Recorded as the baseline that PauseTiming subtracts.
            m_nStartTickCount = sw.ElapsedMilliseconds;
        }

        /// <summary>
        /// 暂停计时：用当前经过的时长减去先前保存的m_nStartTickCount，作为总时长
        /// </summary>
        public void PauseTiming()
        {
            long nEndTickCount = sw.ElapsedMilliseconds;
            // Replaces the total rather than adding to it, so any amounts given to
            // AddFrameTickCount earlier are dropped; the stopwatch keeps running.
            m_nTotalTickCount = nEndTickCount - m_nStartTickCount;
            CheckOverflow(m_nTotalTickCount);
        }

        ///<summary>
        /// 设置图像浏览的总时间
        /// </summary>
        public void SetFrameTickCount(long nTickCount)
        {
            m_nTotalTickCount = nTickCount;
            CheckOverflow(m_nTotalTickCount);
        }

        /// <summary>
        /// 展示帧的流量
        /// </summary>
        public double GetBPS()
        {
            // With no elapsed time yet this gives 0 instead of dividing by zero.
            if (m_nTotalTickCount <= 0)
                return 0;
            // Bits per second, rounded to a whole number: 500000 bits over 2000 ms gives 250000.
            return Math.Round((double)m_nBit / ((double)m_nTotalTickCount / 1000), 0);
        }

        /// <summary>
        /// 展示帧的帧率
        /// </summary>
        public double GetFPS()
        {
            if (m_nTotalTickCount <= 0)
                return 0;
            // 60 frames over 2000 ms gives 30; Math.Round's default midpoint-to-even rule turns
            // 30.5 into 30.
            return Math.Round((double)m_nFrameCount / ((double)m_nTotalTickCount / 1000), 0);            
        }

        /// <summary>
        /// 检查范围
        /// </summary>
        public void CheckOverflow(long value)
        {
            if (m_nTotalTickCount > long.MaxValue)
            {
                ResetData();
            }
        }

        /// <summary>
        /// 重置数值
        /// </summary>
        public void ResetData()
        {
            m_nBit = 0;
            m_nFrameCount = 0;
            m_nTotalTickCount = 0;
            m_nStartTickCount = 0;
            // Reset stops the stopwatch and zeroes it, so the next StartTiming begins from 0.
            sw.Reset();
        }
    }
}
