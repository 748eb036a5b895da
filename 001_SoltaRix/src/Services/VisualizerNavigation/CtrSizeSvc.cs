/*
 * Holds shared pixel sizes for toolbar, title bar, button and list-item elements as public static
 * fields that other code reads directly. InitCtrSize multiplies these sizes in place by a scaling
 * ratio, so values read after it runs are the scaled ones.
 */
using System;

namespace SoltaRix.Services.VisualizerNavigation
{
    /// <summary>
    /// 界面元素的大小设定
    /// </summary>
    public class CtrSizeSvc
    {
        #region Visualizer/KneeWin/MeasureWin
        /// <summary>
        /// 左边工具栏按钮的宽度
        /// </summary>
        public static double ToolBarVBtnWidth = 34;
        /// <summary>
        /// 左边工具栏按钮的高度
        /// </summary>
        public static double ToolBarVBtnHeight = 34;
        /// <summary>
        /// 左边工具栏的宽度
        /// </summary>
        public static double LeftToolBarWidth = 40;
        /// <summary>
        /// 顶部标题栏的高度
        /// </summary>
        public static double TitleBarHeight = 32;
        /// <summary>
        /// 底部功能按钮的宽度
        /// </summary>
        public static double BootomFucBtnWidth = 40;
        /// <summary>
        /// 底部功能按钮的高度
        /// </summary>
        public static double BootomFucBtnHeight = 40;
        /// <summary>
        /// 切换个性化设置按钮的宽度
        /// </summary>
        public static double WhiteBorderBtnWidth = 40;
        /// <summary>
        /// 切换个性化设置按钮的高度
        /// </summary>
        public static double WhiteBorderBtnHeight = 40;
        /// <summary>
        /// 顶部标题栏的文字的大小
        /// </summary>
        public static double TitleFontSize = 18;
        /// <summary>
        /// 操作图像按钮的高度(如左右镜像、上下翻转)
        /// </summary>
        public static double SHBtnHeight = 26;
        /// <summary>
        /// 操作图像按钮的宽度(如左右镜像、上下翻转)
        /// </summary>
        public static double SHBtnWidth = 30;

        /// <summary>
        /// 图像模式列表栏按钮的宽(如标准视频、默认模式等)
        /// </summary>
        public static double QuitBtnColWidth = 58;
        /// <summary>
        /// 图像放大、缩小按钮的宽
        /// </summary>
        public static double ListItemWidth = 156;
        /// <summary>
        /// 图像放大、缩小按钮的高
        /// </summary>
        public static double ListItemHeight = 105;
        /// <summary>
        /// 触摸显示方式选择栏的按钮的宽
        /// </summary>
        public static double ContentBtnWidth = 80;
        /// <summary>
        /// 触摸显示方式选择栏的按钮的高
        /// </summary>
        public static double ContentBtnHeight = 26;
        #endregion

        /// <summary>
        /// Scaling works in place on the shared statics, so every reader sees the result, and each
        /// call applies the ratio again to values that may already be scaled.
        /// </summary>
        public static void InitCtrSize(IntPtr winHandle, int designWidth, int designHeight)
        {
            // With a ratio of 1, TitleFontSize stays 18. A ratio of 1.5 would make it 27, and a
            // second call would make it 40.5.
            double ratio = 1;
            ToolBarVBtnWidth *= ratio;
            ToolBarVBtnHeight *= ratio;
            ToolBarVBtnHeight *= ratio;
            BootomFucBtnWidth *= ratio;
            BootomFucBtnHeight *= ratio;
            WhiteBorderBtnWidth *= ratio;
            WhiteBorderBtnHeight *= ratio;
            LeftToolBarWidth *= ratio;
            TitleBarHeight *= ratio;
            TitleFontSize *= ratio;
            SHBtnHeight *= ratio;
            SHBtnWidth *= ratio;
            QuitBtnColWidth *= ratio;
            ListItemWidth *= ratio;
            ListItemHeight *= ratio;
            ContentBtnWidth *= ratio;
            ContentBtnHeight *= ratio;
        }
    }
}
