/*
 * Holds the bindable state of a slide export settings dialog: localized labels, an ExportType
 * choice, five option flags and the dialog's commands. Every label and flag property raises
 * PropertyChanged under its own name; SelectItem does not. Each command forwards to a static
 * BookExportViewModelService handler, and InitializedCommand also subscribes that service's
 * BookExport method to the BookExportEventArg event aggregator. RegisterLanguageHandle fills the
 * labels from LanguageHelper.CurrentModel.Package. InitializedAttribute is empty, so all flags
 * start false and SelectItem starts at the default ExportType value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanleVel.MVVM.Framework;
using System.Windows.Input;
using SoltaRix.ViewModels.Services.SubWindows;
using SoltaRix.EventHandlers.NavigationBar;

namespace SoltaRix.ViewModels.SubWindows
{
    #region "投影片匯出設定(目前不使用)"

    /// <summary>
    /// 投影片匯出設定視圖模組
    /// </summary>
    public class BookExportViewModel : BaseViewModel
    {
        #region "資料&命令綁定"

        #region "字典項目"

        /// <summary>
        /// Holds the chosen export type. It starts at the default ExportType value because
        /// InitializedAttribute does not set it.
        /// </summary>
        private ExportType selectItem;

        /// <summary>
        /// 項目
        /// </summary>
        public ExportType SelectItem
        {
            get
            {
                return this.selectItem;
            }

            // Unlike the other properties, this setter raises no PropertyChanged, so assigning it
            // from code does not refresh controls bound to it.
            set
            {
                this.selectItem = value;
            }
        }

        #endregion

        #region "顯示文字項目"

        /// <summary>
        /// Label texts filled by RegisterLanguageHandle. Each public wrapper raises PropertyChanged
        /// under its own property name, so the view picks up each new assignment.
        /// </summary>
        private string exportFormatText;

        /// <summary>
        /// RegisterLanguageHandle does not assign formatText, so FormatText stays null unless
        /// something outside this class sets it.
        /// </summary>
        private string formatText;

        private string combineOptionText;

        private string notCombineFlipRightOptionText;

        private string notCombineOptionText;

        private string onlyOddText;

        private string onlyEvenText;

        private string exportText;

        private string cancelText;

        /// <summary>
        /// 匯出格式文字
        /// </summary>
        public string ExportFormatText
        {
            get
            {
                return this.exportFormatText;
            }

            set
            {
                this.exportFormatText = value;
                this.RaisePropertyChanged("ExportFormatText");
            }
        }

        /// <summary>
        /// 匯出格式(副本)
        /// </summary>
        public string FormatText
        {
            get
            {
                return this.formatText;
            }

            set
            {
                this.formatText = value;
                this.RaisePropertyChanged("FormatText");
            }
        }

        /// <summary>
        /// 合併選項文字內容
        /// </summary>
        public string CombineOptionText
        {
            get
            {
                return this.combineOptionText;
            }

            set
            {
                this.combineOptionText = value;
                this.RaisePropertyChanged("CombineOptionText");
            }
        }

        /// <summary>
        /// 非合併右側投影片選項內容
        /// </summary>
        public string NotCombineFlipRightOptionText
        {
            get
            {
                return this.notCombineFlipRightOptionText;
            }

            set
            {
                this.notCombineFlipRightOptionText = value;
                this.RaisePropertyChanged("NotCombineFlipRightOptionText");
            }
        }

        /// <summary>
        /// 非合併左側投影片選項內容
        /// </summary>
        public string NotCombineOptionText
        {
            get
            {
                return this.notCombineOptionText;
            }

            set
            {
                this.notCombineOptionText = value;
                this.RaisePropertyChanged("NotCombineOptionText");
            }
        }

        /// <summary>
        /// 僅奇數頁選項內容
        /// </summary>
        public string OnlyOddText
        {
            get
            {
                return this.onlyOddText;
            }

            set
            {
                this.onlyOddText = value;
                this.RaisePropertyChanged("OnlyOddText");
            }
        }

        /// <summary>
        /// 僅偶數頁選項內容
        /// </summary>
        public string OnlyEvenText
        {
            get
            {
                return this.onlyEvenText;
            }

            set
            {
                this.onlyEvenText = value;
                this.RaisePropertyChanged("OnlyEvenText");
            }
        }

        /// <summary>
        /// 匯出按鈕文字
        /// </summary>
        public string ExportText
        {
            get
            {
                return this.exportText;
            }

            set
            {
                this.exportText = value;
                this.RaisePropertyChanged("ExportText");
            }
        }

        /// <summary>
        /// 取消按鈕文字
        /// </summary>
        public string CancelText
        {
            get
            {
                return this.cancelText;
            }

            set
            {
                this.cancelText = value;
                this.RaisePropertyChanged("CancelText");
            }
        }
        #endregion

        #region "選項是否被勾選"

        /// <summary>
        /// The five flags are independent bools. Setting one leaves the others unchanged, so this
        /// class itself does not make the options exclusive.
        /// </summary>
        private bool isCombine;

        /// <summary>
        /// 合併選項是否被勾選
        /// </summary>
        public bool IsCombine
        {
            get
            {
                return this.isCombine;
            }

            set
            {
                this.isCombine = value;
                // As with the labels, the string must match the property name for bound controls
                // to see changes made from code.
                this.RaisePropertyChanged("IsCombine");
            }
        }


        private bool isNotCombineFlipRight;

        /// <summary>
        /// 非合併右側投影片選項是否被勾選
        /// </summary>
        public bool IsNotCombineFlipRight
        {
            get
            {
                return this.isNotCombineFlipRight;
            }

            set
            {
                this.isNotCombineFlipRight = value;
                this.RaisePropertyChanged("IsNotCombineFlipRight");
            }
        }


        private bool isNotCombine;

        /// <summary>
        /// 非合併左側投影片選項是否被勾選
        /// </summary>
        public bool IsNotCombine
        {
            get
            {
                return this.isNotCombine;
            }

            set
            {
                this.isNotCombine = value;
                this.RaisePropertyChanged("IsNotCombine");
            }
        }


        private bool isOddOnly;

        /// <summary>
        /// 僅奇數頁選項是否被勾選
        /// </summary>
        public bool IsOddOnly
        {
            get
            {
                return this.isOddOnly;
            }

            set
            {
                this.isOddOnly = value;
                this.RaisePropertyChanged("IsOddOnly");
            }
        }


        private bool isEvenOnly;

        /// <summary>
        /// 僅偶數頁選項是否被勾選
        /// </summary>
        public bool IsEvenOnly
        {
            get
            {
                return this.isEvenOnly;
            }

            set
            {
                this.isEvenOnly = value;
                this.RaisePropertyChanged("IsEvenOnly");
            }
        }
        #endregion

        /// <summary>
        /// 視窗載入
        /// </summary>
        public ICommand WinLoadedCommand { get; set; }

        /// <summary>
        /// 視窗關閉
        /// </summary>
        public ICommand WinCloseCommand { get; set; }

        /// <summary>
        /// 滑鼠左鍵按下
        /// </summary>
        public ICommand MouseLeftButtonDownCommand { get; set; }

        /// <summary>
        /// 匯出按鈕點擊
        /// </summary>
        public ICommand ExportClickCommand { get; set; }

        /// <summary>
        /// 取消按鈕點擊
        /// </summary>
        public ICommand CancelClickCommand { get; set; }

        /// <summary>
        /// 選擇下拉選單
        /// </summary>
        public ICommand SelectCommand { get; set; }

        #endregion

        /// <summary>
        /// 初始化本ViewModel的屬性
        /// </summary>
        protected override void InitializedAttribute()
        {
        }

        /// <summary>
        /// 初始化本ViewModel的命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // Each command wraps a static BookExportViewModelService method whose parameter type
            // matches the generic argument. Most of them take the EventCommandParameter that the
            // view supplies.
            this.WinLoadedCommand = new DelegateCommand<EventCommandParameter>(BookExportViewModelService.WinLoaded);
            this.WinCloseCommand = new DelegateCommand<EventCommandParameter>(BookExportViewModelService.WinClosing);
            this.MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(BookExportViewModelService.MouseLeftButtonDown);
            this.ExportClickCommand = new DelegateCommand<EventCommandParameter>(BookExportViewModelService.ExportClick);
            this.CancelClickCommand = new DelegateCommand<EventCommandParameter>(BookExportViewModelService.CancelClick);
            // SelectCommand takes an ExportType value as its parameter instead.
            this.SelectCommand = new DelegateCommand<ExportType>(BookExportViewModelService.Select);
            // Unlike the commands above, this is an event subscription rather than a binding. Each
            // BookExportEventArg published through EventAggregator<BookExportEventArg>.Instance
            // reaches the service's static BookExport handler, and the += adds one subscription
            // each time this method runs.
            EventAggregator<BookExportEventArg>.Instance.Event += new Action<object, BookExportEventArg>(BookExportViewModelService.BookExport);
        }

        /// <summary>
        /// 註冊語系為語系事件
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            //註冊國際化語系訊息
            Dictionary<string, string> resource = LanguageHelper.CurrentModel.Package;

            // Keys are looked up with the dictionary indexer, which throws KeyNotFoundException
            // when the current package has no such key. Nothing here catches it, so the labels
            // after that key would stay unset.
            this.Title = resource["EXPORTSETKEY"];
            this.ExportFormatText = resource["EXPORTOUTPUTFORMATKEY"];
            this.CombineOptionText = resource["EXPORTMERGEKEY"];
            // The two flip-page option texts use "*" as a line-break marker. A package value like
            // Left*page becomes Left, a new line, then page, where Environment.NewLine is \r\n on
            // Windows.
            this.NotCombineOptionText = resource["Key_BookExport_FlipLeftPage"].Replace("*", Environment.NewLine);
            this.NotCombineFlipRightOptionText = resource["Key_BookExport_FlipRightPage"].Replace("*", Environment.NewLine);
            this.OnlyOddText = resource["EXPORTODDKEY"];
            this.OnlyEvenText = resource["EXPORTEVENKEY"];
            this.ExportText = resource["Key_ExportSetting_Export"];
            this.CancelText = resource["Key_Common_Cancel"];
        }
    }

    #endregion
}
