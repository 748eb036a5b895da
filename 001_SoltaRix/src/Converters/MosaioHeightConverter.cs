/*
 * Keeps the vertical layout of a crop control in step with the image height on the page layout
 * view, returning the bound layout height unchanged and adjusting the control as a side effect.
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
    /// 用于拼版页面参数转换(图片高度)
    /// </summary>
    public class MosaioHeightConverter : IMultiValueConverter
    {
        /// <summary>
        /// values are the cropping model, the layout height, the crop top, the crop bottom and the
        /// CustomRectControl, in that order.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //修复切换拼版方式报错问题
            if (values[0] == DependencyProperty.UnsetValue)
            {
                return 0;
            }

            var model = (CroppingOptionModel)values[0];
            var layoutHeight = (double)values[1];
            double height = layoutHeight;
            var tempTop = (double)values[2];
            var tempButtom = (double)values[3];
            var croppingControl = (CustomRectControl)values[4];
            if (model.CroppingMode == CroppingEnum.SelfDefined)
            {
                if (croppingControl.CanvasLayout != null)
                {
                    var thickness = croppingControl.CanvasLayout.Margin;
                    // In self-defined mode the canvas spans from the crop top to the crop bottom:
                    // layout height 600, top 50 and bottom 500 give a top margin of 50, a bottom
                    // margin of 100 and a height of 450.
                    croppingControl.CanvasLayout.Margin=new Thickness(thickness.Left, tempTop, thickness.Right, layoutHeight - tempButtom);
                    croppingControl.CanvasLayout.Height = tempButtom - tempTop;
                }
            }

            //当前图片高度变更，刷新剪切控件的锚点y坐标
            if (croppingControl.CanvasLayout != null)
            {
                // Runs in every mode once the canvas exists: top anchors go to y 100 and bottom
                // anchors to 100 above the canvas bottom, which is 350 in the example above.
                croppingControl.LeftTopPointY = 100;
                croppingControl.LeftBottomPointY = croppingControl.CanvasLayout.Height - 100;
                croppingControl.RightTopPointY = 100;
                croppingControl.RightBottomPointY = croppingControl.CanvasLayout.Height - 100;
            }
            // The height itself passes through unchanged.
            return height;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
