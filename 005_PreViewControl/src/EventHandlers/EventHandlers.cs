/*
 * Event argument classes for the preview control. Four of them pair an integer device key with a
 * window key to pick out one preview window, and two of those also carry an on/off flag.
 * AddFrameEventArg instead carries a split type and a dictionary that maps integers to integers.
 */
using System;
using System.Collections.Generic;

namespace PreViewControl.EventHandlers
{      /// <summary>
       /// 切换显示画面事件的参数类
       /// </summary>
    public class AddFrameEventArg : EventArgs
    {
        public PreViewControl.SDL2_CS.ScreenSplitType SplitType { set; get; }
        public Dictionary<Int32,Int32> DevWindows { set; get; }
    }
    public class RemoveFrameEventArg : EventArgs
    {
        public Int32 DevKey { set; get; }
        public Int32 WinKey { set; get; }
    }
    public class SetOrignalEventArg : EventArgs
    {
        public Int32 DevKey { set; get; }
        public Int32 WinKey { set; get; }
        public bool IsOrignal { set; get; }
    }
    public class SetEmptyViewToVideoEventArg : EventArgs
    {
        public Int32 DevKey { set; get; }
        public Int32 WinKey { set; get; }
    }
    public class FreeZeenFrameEventArg :EventArgs
    {
        public Int32 DevKey { set; get; }
        public Int32 WinKey { set; get; }
        public bool IsFreeZeen { set; get; }
    }
}
