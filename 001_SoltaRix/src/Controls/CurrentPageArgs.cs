/*
 * Routed event arguments that add two settable integers, currentPageNum and pageNum, to the usual
 * routed event and source.
 */
using System.Windows;

namespace SoltaRix.Controls
{
    /// <summary>
    /// 分页控件当前页事件参数
    /// </summary>
    public class CurrentPageArgs : RoutedEventArgs
    {
        public CurrentPageArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }

        public int currentPageNum { get; set; }

        public int pageNum { get; set; }
    }
}
