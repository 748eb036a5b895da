/*
 * Keeps the horizontal layout of a crop control in step with the image width on the page layout
 * view, returning the bound layout width unchanged while moving and clamping the control as a side
 * effect.
 */
using System;
using System.Windows;
using System.Windows.Data;
using SoltaRix.Controls;
using SoltaRix.Enums;
using SoltaRix.Models.Navigation;

namespace SoltaRix.Converters
{
    /// <summary>
    /// 用于拼版页面参数转换(图片宽度度)
    /// </summary>
    public class MosaioWidthConverter : IMultiValueConverter
    {
        /// <summary>
        /// 修正两个锚点的x坐标
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //修复切换拼版方式报错问题
            if (values[0] == DependencyProperty.UnsetValue)
            {
                return 0;
            }

            // values are the cropping model, the layout width, the crop left, the crop right and
            // the CustomRectControl, in that order.
            var model = (CroppingOptionModel)values[0];
            var layoutWidth = (double)values[1];
            double width = layoutWidth;
            var tempLeft = (double)values[2];
            var tempRight = (double)values[3];
            var croppingControl = (CustomRectControl)values[4];

            if (model.CroppingMode == CroppingEnum.SelfDefined)//自定义模式抛出数据
            {
                if (croppingControl.CanvasLayout != null)
                {
                    var thickness = croppingControl.CanvasLayout.Margin;
                    // Self-defined mode places the canvas between the crop left and right: layout
                    // width 500, left 40 and right 400 give a left margin of 40, a right margin of
                    // 100 and a width of 360.
                    croppingControl.CanvasLayout.Margin = new Thickness(tempLeft, thickness.Top, layoutWidth - tempRight, thickness.Bottom);
                    croppingControl.CanvasLayout.Width = tempRight - tempLeft;
                }
            }

            //当前图片宽度变更，刷新剪切控件的锚点x坐标
            if (croppingControl.CanvasLayout != null)
            {
                // In any mode with a canvas, left anchors are raised to tempLeft and right anchors
                // lowered to tempRight, and anchors already inside stay put; in the example a left
                // anchor at 10 moves to 40 and a right anchor at 450 moves to 400.
                if (croppingControl.LeftTopPointX < tempLeft)
                {
                    croppingControl.LeftTopPointX = tempLeft;
                }
                if (croppingControl.LeftBottomPointX < tempLeft)
                {
                    croppingControl.LeftBottomPointX = tempLeft;
                }
                if (croppingControl.RightTopPointX > tempRight)
                {
                    croppingControl.RightTopPointX = tempRight;
                }
                if (croppingControl.RightBottomPointX > tempRight)
                {
                    croppingControl.RightBottomPointX = tempRight;
                }
            }
            // The width itself passes through unchanged.
            return width;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
