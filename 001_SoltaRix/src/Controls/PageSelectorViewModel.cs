/*
 * Keeps the paging state for a page selector: the current page, the total page count and a record
 * count. SetConfig fills these in. The previous and next commands move the current page within 1
 * to TotalPage, and each move that happens calls back into Selector with the new page and
 * PageCount. Selector must be assigned before a command runs or a callback method is called,
 * because every callback dereferences it. RegisterLanguageHandle fills the four label strings from
 * the current language package.
 */
using System;
using LanleVel.MVVM.Framework;
using System.Windows.Input;
using System.Windows;

namespace SoltaRix.Controls
{
    public class PageSelectorViewModel : BaseViewModel
    {
        #region Property

        private string totalText;
        private string itemText;
        private string theText;
        private string pageText;
        private Visibility visible = Visibility.Visible;
 

        /// <summary>
        /// 每页显示的条数
        /// </summary>
        private const int pageShowCount = 3;
        /// <summary>
        /// 总条数
        /// </summary>
        private int pageCount;
        /// <summary>
        /// 总条数
        /// </summary>
        private int sumNumber;
        /// <summary>
        /// 当前页
        /// </summary>
        private int _curruntPage;
        /// <summary>
        /// 总共页数
        /// </summary>
        private int _totalPage;

        /// <summary>
        /// 前一页的命令 - Support UIBinding
        /// </summary>
        private ICommand _preCommand;
        /// <summary>
        /// 后一页的命令 - Support UIBinding
        /// </summary>
        private ICommand _nextCommand;

        #endregion

        #region CTOR

        /// <summary>
        /// Each label setter raises PropertyChanged, so bound text follows whatever
        /// RegisterLanguageHandle loads.
        /// </summary>
        public string TotalText { get { return totalText; } set { totalText = value; RaisePropertyChanged("TotalText"); } }
        public string ItemText { get { return itemText; } set { itemText = value; RaisePropertyChanged("ItemText"); } }
        public string TheText { get { return theText; } set { theText = value; RaisePropertyChanged("TheText"); } }
        public string PageText { get { return pageText; } set { pageText = value; RaisePropertyChanged("PageText"); } }

        public PageSelector Selector { get; set; }

        public Visibility SimpleModel { get { return visible; } set { visible = value; RaisePropertyChanged("SimpleModel"); } }
     
        /// <summary>
        /// 记录总条数
        /// </summary>
        public int PageCount
        {
            get { return pageCount; }
            // Unlike the other setters, this one raises no PropertyChanged, so a binding to
            // PageCount does not see values written by SetConfig.
            set { pageCount = value; }
        }

        /// <summary>
        /// 总条数
        /// </summary>
        public int SumNumber
        {
            get { return sumNumber; }
            set { sumNumber = value; RaisePropertyChanged("SumNumber"); }
        }

        /// <summary>
        /// 当期页
        /// </summary>
        public int CurruntPage
        {
            get { return _curruntPage; }
            set
            {
                _curruntPage = value;
                RaisePropertyChanged("CurruntPage");
            }
        }

        /// <summary>
        /// 总共页数
        /// </summary>
        public int TotalPage
        {
            get
            {
                // A zero backing value reads as 1, so an empty result shows page 1 of 1. From page
                // 1, NextCommand_Excute then does nothing, because CurruntPage < 1 is false.
                if (_totalPage == 0) return 1;
                return _totalPage;
            }
            set
            {
                _totalPage = value;
                RaisePropertyChanged("TotalPage");
            }
        }


        public ICommand PrePageCommand
        {
            get
            {
                if (_preCommand == null)
                {
                    // The command is created on first access and then cached. Dispose clears the
                    // cache, and the next read builds a fresh command.
                    _preCommand = new DelegateCommand<object>(PreCommand_Excute);
                }
                return _preCommand;
            }
        }

        public void PreCommand_Excute(object obj)
        {
            // Page 1 is the floor. From page 1 nothing changes and Selector is not called.
            if (CurruntPage > 1)
            {
                CurruntPage--;
                CallBackForPageInfo();
            }

        }

        public ICommand NextPageCommand
        {
            get
            {
                if (_nextCommand == null)
                {
                    _nextCommand = new DelegateCommand<object>(NextCommand_Excute);
                }
                return _nextCommand;
            }
        }

        private void NextCommand_Excute(object obj)
        {
            // The page stops at TotalPage. With TotalPage 3, for example, page 3 stays as it is
            // and no callback is made.
            if (CurruntPage < TotalPage)
            {
                CurruntPage++;
                CallBackForPageInfo();
            }
        }

        #endregion

        #region Func

        /// <summary>
        /// The second argument is stored as both SumNumber and PageCount. TotalPage is that
        /// argument divided by the first and rounded up: SetConfig(10, 25, 1) gives SumNumber =
        /// PageCount = 25, TotalPage = ceil(2.5) = 3 and CurruntPage = 1. A zero first argument
        /// makes the quotient infinite or NaN, and Convert.ToInt32 then throws OverflowException.
        /// currentPageNum is stored without a range check.
        /// </summary>
        public void SetConfig(double sumCount, double pageCount, int currentPageNum)
        {
            SumNumber = Convert.ToInt32(pageCount);

            TotalPage = Convert.ToInt32(Math.Ceiling(pageCount / sumCount));
            PageCount = Convert.ToInt32(pageCount);

            CurruntPage = currentPageNum;
        }


        public void CallBackForPageInfo()
        {
            Selector.vm_eventGetPageByView(CurruntPage, PageCount);
        }

        /// <summary>
        /// Resets to page 1 before reporting, whereas CallBackForPageInfo reports the page as it
        /// stands.
        /// </summary>
        public void CallBackForPageInfopage()
        {
            CurruntPage = 1;
            Selector.vm_eventGetPageByView(CurruntPage, PageCount);
        }

        public void Dispose()
        {
            // Only drops the cached commands. A later read of either command property creates a
            // new one.
            _nextCommand = null;
            _preCommand = null;
        }
        #endregion

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
        }

        protected override void RegisterLanguageHandle()
        {
            TotalText = LanguageHelper.CurrentPackage["Key_PageSelector_TotalText"];
            ItemText = LanguageHelper.CurrentPackage["Key_PageSelector_ItemText"];
            TheText = LanguageHelper.CurrentPackage["Key_PageSelector_TheText"];
            PageText = LanguageHelper.CurrentPackage["Key_PageSelector_PageText"];
        }
    }
}
