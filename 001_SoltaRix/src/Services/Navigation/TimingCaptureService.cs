/*
 * Publishes the progress of a timed capture and, when the count reaches its total, disables the
 * stop button and queues the page's capture action again on the UI thread. The hot-key action is
 * used when the page was started by hot key. GetSleepTime returns a fixed 500.
 */
using System;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels;
using SoltaRix.Enums;
using System.Windows;
using SoltaRix.Helpers;

namespace SoltaRix.Services.Navigation
{
    public class TimingCaptureService : ITimingCapture
    {
        public void TimingCapture(int curValue, int totalValue, BaseNavigationViewModel baseNavigation)
        {
            // Nothing is reported only when timing is off and the mode is Auto. With timing off in
            // any other mode, progress is still published.
            if (!baseNavigation.IsTiming &&
                    baseNavigation.NavigationParameter.Timing.TimingMode == TimingEnum.Auto)
            {
                return;
            }

            LanleVel.MVVM.Framework.EventAggregator<EventHandlers.TempFile.TempFileProcessValueChangedEventArg>.Instance.Publish(null, new EventHandlers.TempFile.TempFileProcessValueChangedEventArg()
            {
                ProcessValue = curValue,
                Total = totalValue
            });

            // At completion the stop button is disabled, and if timing is still on the action runs
            // again with the page's current parameters.
            if (curValue == totalValue)
            {
                ApplicationHelper.BeginInvoke(new Action(() =>
                {
                    baseNavigation.StopTimingButtonIsEnable = false;
                }));


                if (!baseNavigation.IsTiming)
                {
                    return;
                }

                if (baseNavigation.IsHotKey)
                {
                    ApplicationHelper.BeginInvoke(new Action(() =>
                    {
                        baseNavigation.ExcuteAction(NavigationEnum.HotKey, baseNavigation.NavigationParameter, baseNavigation.ToolBarParameter);
                    }));
                }
                else
                {
                    ApplicationHelper.BeginInvoke(new Action(() =>
                    {
                        baseNavigation.ExcuteAction(baseNavigation.Navigation, baseNavigation.NavigationParameter, baseNavigation.ToolBarParameter);
                    }));
                }
            }

            // Runs on every pass that did not return early, including a completion pass with
            // timing still on.
            ApplicationHelper.BeginInvoke(new Action(() =>
            {
                baseNavigation.StopTimingButtonIsEnable = true;
            }));
        }
        /// <summary>
        /// 休眠时间
        /// </summary>
        /// <returns></returns>
        public int GetSleepTime()
        {
            return 500;
        }
    }
}
