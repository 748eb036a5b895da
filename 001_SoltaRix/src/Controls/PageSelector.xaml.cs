/*
 * Wraps a PageSelectorViewModel in a user control: the constructor creates it and makes it the
 * DataContext, Config and JumpPrePage forward to it, and on Loaded the control hands the model a
 * reference to itself. vm_eventGetPageByView turns a page number pair into a bubbling
 * GetCurrentPage routed event carrying CurrentPageArgs. Dispose detaches the two buttons' commands
 * and disposes the model once.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// PageSelector.xaml 的交互逻辑
    /// </summary>
    public partial class PageSelector : UserControl, IDisposable
    {
        #region ###################字段或常量#####################

        public const int MaxPageCount = 18;

        //声明视图模型
        private PageSelectorViewModel vm;

        // 跟踪 Dispose 的冗余调用
        private bool disposedValue = false;

        #endregion ###############################字段或常量#####################################

        #region ###############################自定义事件#################################
        /// <summary>
        /// Registered with the plain RoutedEventHandler type, so handlers must cast the args to
        /// CurrentPageArgs to read currentPageNum and pageNum; bubbling lets any ancestor element
        /// listen.
        /// </summary>
        public static readonly RoutedEvent GetCurrentPageEvent =
EventManager.RegisterRoutedEvent("GetCurrentPage", RoutingStrategy.Bubble,
typeof(RoutedEventHandler), typeof(PageSelector));

        public event RoutedEventHandler GetCurrentPage
        {
            add
            {
                this.AddHandler(PageSelector.GetCurrentPageEvent, value);
            }
            remove
            {
                this.RemoveHandler(PageSelector.GetCurrentPageEvent, value);
            }
        }

        #endregion ###############################自定义事件#################################
        /// <summary>
        ///分页控件默认构造函数
        /// </summary>
        public PageSelector()
        {
            InitializeComponent();
            vm = new PageSelectorViewModel();
            this.DataContext = vm;
        }

        /// <summary>
        ///分页选择器得到当前选择的页面函数
        /// </summary>
        public void vm_eventGetPageByView(int currentPageNum, int pageNum)
        {
            // The control is passed as source, so handlers find it in e.Source.
            CurrentPageArgs eventArg = new CurrentPageArgs(PageSelector.GetCurrentPageEvent, this);
            eventArg.currentPageNum = currentPageNum;
            eventArg.pageNum = pageNum;
            this.RaiseEvent(eventArg);
        }

        /// <summary>
        /// 暴露配置分页控件参数函数
        /// </summary>
        /// <param name="pageCount"></param>
        /// <param name="sumCount"></param>
        /// <param name="currentPageNum"></param>
        public void Config(int pageCount, int sumCount, int currentPageNum)
        {
            vm.SetConfig(pageCount, sumCount, currentPageNum);
        }

        public void JumpPrePage()
        {
            object parameter = new object();
            vm.PreCommand_Excute(parameter);
        }
        //关联视图和控件的函数(使用了MVVM必选函数)
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Assigned on Loaded rather than in the constructor, so the model has no Selector
            // until the control has loaded.
            vm.Selector = this;
        }

        #region ###############################手动资源回收###################################

        //释放资源的函数
        protected virtual void Dispose(bool disposing)
        {
            // disposedValue turns every Dispose call after the first into a no-op, so the model is
            // disposed only once.
            if (!disposedValue)
            {
                // The button commands are cleared before the model is disposed, so the buttons no
                // longer hold command objects once the model is gone.
                if (btnNext.Command != null)
                {
                    btnNext.Command = null;
                }
                if (btnUp.Command != null)
                {
                    btnUp.Command = null;
                }
                vm.Dispose();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion ###############################手动资源回收###################################
    }
}
