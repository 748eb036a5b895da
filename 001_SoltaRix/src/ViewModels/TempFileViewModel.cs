/*
 * Bindable state for the temp file page: a shade layer flag, front and back side labels with check
 * and enabled flags, left and right cover page models, delete and select labels, a voice tip flag
 * and a TTS flag, each raising a property-change notification. The view model holds almost no
 * behavior of its own. InitializedCommand builds every command from static
 * TempFileViewModelService handlers, several paired with a can-execute predicate, and subscribes
 * service handlers to events on the EventAggregator singletons. The only instance logic beyond
 * property setters is a lambda that copies the TTS state into IsOpenTTS. RegisterLanguageHandle
 * fills the display strings from LanguageHelper.CurrentPackage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using SoltaRix.Consts;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.Services;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// Derives from BaseViewModel and overrides its InitializedAttribute, InitializedCommand and
    /// RegisterLanguageHandle hooks. Every command handler it wires is a static member of
    /// TempFileViewModelService, so changing a command's behavior means editing the service, not
    /// this class.
    /// </summary>
    public class TempFileViewModel : BaseViewModel
    {
        #region 属性区

        #region 界面

        /// <summary>
        /// Starts false, so no shade layer is shown until something sets it.
        /// </summary>
        private bool shadeLayer = false;

        public bool ShadeLayer
        {
            get { return this.shadeLayer; }
            set
            {
                // This equality guard skips RaisePropertyChanged when the value is unchanged, so
                // bound controls are not refreshed needlessly. Most setters in this class use the
                // same guard; the ones without it notify on every assignment.
                if (this.shadeLayer == value)
                    return;

                this.shadeLayer = value;
                this.RaisePropertyChanged("ShadeLayer");
            }
        }

        #endregion 界面

        #region 命令

        /// <summary>
        /// All command properties stay null until InitializedCommand assigns them, so a binding
        /// read before that sees no command. ExportCommand is wired to the service members Exprot
        /// and CanExprot under those exact names.
        /// </summary>
        public ICommand ExportCommand { get; set; }
        public ICommand InsertCommand { get; set; }
        public ICommand CleanUpCommand { get; set; }
        public ICommand EditAdjustCommand { get; set; }
        public ICommand LeftRotateCommand { get; set; }
        public ICommand RightRotateCommand { get; set; }
        public ICommand UpImageCommand { get; set; }
        public ICommand DownImageCommand { get; set; }
        /// <summary>
        /// DeleteImageCommand's can-execute predicate, CanDeleteImage, is reused by the select-all
        /// and unselect-all commands in InitializedCommand.
        /// </summary>
        public ICommand DeleteImageCommand { get; set; }
        /// <summary>
        /// The list-click, blank-area-click and selection-changed commands are built without a
        /// can-execute predicate, so their handlers decide for themselves what to do with each
        /// event.
        /// </summary>
        public ICommand LVMouseLeftButtonDownCommand { get; set; }
        public ICommand BookListViewLeftButtonDownCommand { get; set; }
        public ICommand LVSelectionChangedCommand { get; set; }
        /// <summary>
        /// BorderLoadedCommand and UnloadedCommand carry the load and unload events of the view to
        /// the service, again with no predicate.
        /// </summary>
        public ICommand BorderLoadedCommand { get; set; }
        public ICommand UnloadedCommand { get; set; }
        public ICommand MouseDoubleCommand { get; set; }
        /// <summary>
        /// FrontCheckedCommand, BackCheckedCommand and the two mouse-up commands each forward a
        /// plain event to the service, with no can-execute predicate.
        /// </summary>
        public ICommand FrontCheckedCommand { get; set; }
        public ICommand BackCheckedCommand { get; set; }
        public ICommand FrontMouseLeftButtonUpCommand { get; set; }
        public ICommand BackMouseLeftButtonUpCommand { get; set; }
        /// <summary>
        /// The two cover delete commands each have their own predicate, CanLeftCoverDelete and
        /// CanRightCoverDelete, so the left and right covers can be enabled for deletion
        /// independently.
        /// </summary>
        public ICommand LeftCoverDeleteCommand { get; set; }
        public ICommand RightCoverDeleteCommand { get; set; }
        public ICommand CoverMouseDoubleCommand { get; set; }
        /// <summary>
        /// SelectAllClickCommand and UnSelectAllClickCommand take CanDeleteImage as their
        /// can-execute predicate, so their availability follows the same check as deleting images.
        /// </summary>
        public ICommand SelectAllClickCommand { get; set; }
        public ICommand UnSelectAllClickCommand { get; set; }

        #endregion 命令

        #region 零时文件参数

        /// <summary>
        /// Starts with a new model instance, so bindings never see null at first. The setter has no
        /// equality guard, so assigning the same instance again still raises TempFileParameter.
        /// </summary>
        private TempFileParameterModel tempFileParameter = new TempFileParameterModel();

        public TempFileParameterModel TempFileParameter
        {
            get { return this.tempFileParameter; }
            set
            {
                this.tempFileParameter = value;
                this.RaisePropertyChanged("TempFileParameter");
            }
        }

        #endregion 零时文件参数

        #region 正反面

        /// <summary>
        /// Stays null until RegisterLanguageHandle loads the localized front label.
        /// </summary>
        private string frontText;

        public string FrontText
        {
            get { return this.frontText; }
            set
            {
                if (this.frontText == value)
                    return;

                frontText = value;
                this.RaisePropertyChanged("FrontText");
            }
        }

        private string frontTextToolTip;

        public string FrontTextToolTip
        {
            get { return this.frontTextToolTip; }
            set
            {
                if (this.frontTextToolTip == value)
                    return;

                frontTextToolTip = value;
                this.RaisePropertyChanged("FrontTextToolTip");
            }
        }

        /// <summary>
        /// Defaults to true, so cover export starts checked.
        /// </summary>
        private bool coverExportIsChecked = true;

        public bool CoverExportIsChecked
        {
            get { return this.coverExportIsChecked; }
            set
            {
                if (this.coverExportIsChecked == value)
                    return;

                this.coverExportIsChecked = value;
                this.RaisePropertyChanged("CoverExportIsChecked");
            }
        }

        private string backText;

        public string BackText
        {
            get { return this.backText; }
            set
            {
                if (this.backText == value)
                    return;

                backText = value;
                this.RaisePropertyChanged("BackText");
            }
        }

        private string backTextToolTip;

        public string BackTextToolTip
        {
            get { return this.backTextToolTip; }
            set
            {
                if (this.backTextToolTip == value)
                    return;

                backTextToolTip = value;
                this.RaisePropertyChanged("BackTextToolTip");
            }
        }

        /// <summary>
        /// FrontIsChecked and BackIsChecked both start false. No code in this class keeps them
        /// mutually exclusive; any such rule has to come from the bound controls or the service
        /// handlers.
        /// </summary>
        private bool frontIsChecked;

        public bool FrontIsChecked
        {
            get { return this.frontIsChecked; }
            set
            {
                if (this.frontIsChecked == value)
                    return;

                frontIsChecked = value;
                this.RaisePropertyChanged("FrontIsChecked");
            }
        }

        private bool backIsChecked;

        public bool BackIsChecked
        {
            get { return this.backIsChecked; }
            set
            {
                if (this.backIsChecked == value)
                    return;

                backIsChecked = value;
                this.RaisePropertyChanged("BackIsChecked");
            }
        }

        /// <summary>
        /// 左封面
        /// </summary>
        private BookSinglePageModel leftCover;

        /// <summary>
        /// Raises LeftCover only when the whole model is replaced. Edits made inside the existing
        /// BookSinglePageModel are not reported by this setter.
        /// </summary>
        public BookSinglePageModel LeftCover
        {
            get { return this.leftCover; }
            set
            {
                if (this.leftCover == value)
                {
                    return;
                }
                this.leftCover = value;
                this.RaisePropertyChanged("LeftCover");
            }
        }

        /// <summary>
        /// 右封面
        /// </summary>
        private BookSinglePageModel rightCover;

        /// <summary>
        /// Raises RightCover only when the whole model is replaced, just like LeftCover.
        /// </summary>
        public BookSinglePageModel RightCover
        {
            get { return this.rightCover; }
            set
            {
                if (this.rightCover == value)
                {
                    return;
                }
                this.rightCover = value;
                this.RaisePropertyChanged("RightCover");
            }
        }

        /// <summary>
        /// FrontIsEnabled and BackIsEnabled both start true.
        /// </summary>
        private bool frontIsEnabled = true;

        public bool FrontIsEnabled
        {
            get { return this.frontIsEnabled; }
            set
            {
                if (this.frontIsEnabled == value)
                    return;

                frontIsEnabled = value;
                this.RaisePropertyChanged("FrontIsEnabled");
            }
        }

        private bool backIsEnabled = true;

        public bool BackIsEnabled
        {
            get { return this.backIsEnabled; }
            set
            {
                if (this.backIsEnabled == value)
                    return;

                backIsEnabled = value;
                this.RaisePropertyChanged("BackIsEnabled");
            }
        }

        #endregion 正反面

        #region 删除

        private String processDeleteText;

        /// <summary>
        /// Has no equality guard, so each assignment notifies, including when the language text is
        /// reloaded unchanged.
        /// </summary>
        public String ProcessDeleteText
        {
            get { return this.processDeleteText; }
            set
            {
                this.processDeleteText = value;
                this.RaisePropertyChanged("ProcessDeleteText");
            }
        }

        #endregion 删除

        #region 全选、全不选

        /// <summary>
        /// Starts at the bool default, false, so the select buttons are disabled until something
        /// sets this flag.
        /// </summary>
        private bool selectButtonIsEnabled;

        public bool SelectButtonIsEnabled
        {
            get
            {
                return this.selectButtonIsEnabled;
            }
            set
            {
                this.selectButtonIsEnabled = value;
                this.RaisePropertyChanged("SelectButtonIsEnabled");
            }
        }

        private string selectAllText;

        public string SelectAllText
        {
            get { return this.selectAllText; }
            set
            {
                this.selectAllText = value;
                this.RaisePropertyChanged("SelectAllText");
            }
        }

        private string unSelectAllText;

        public string UnSelectAllText
        {
            get { return this.unSelectAllText; }
            set
            {
                this.unSelectAllText = value;
                this.RaisePropertyChanged("UnSelectAllText");
            }
        }

        #endregion 全选、全不选
        #region 语音提示

        /// <summary>
        /// Starts false; the setter has no guard and raises on every assignment.
        /// </summary>
        private bool isVoiceTipCanVisible = false;

        public bool IsVoiceTipCanVisible
        {
            get { return this.isVoiceTipCanVisible; }
            set
            {
                this.isVoiceTipCanVisible = value;
                this.RaisePropertyChanged("IsVoiceTipCanVisible");
            }
        }
        #endregion
        
        #region 是否有声功能

        /// <summary>
        /// Starts false and is changed by the IsOpenTTSChangedEventArg handler registered in
        /// InitializedCommand.
        /// </summary>
        private bool isOpenTTS = false;

        public bool IsOpenTTS
        {
            get { return this.isOpenTTS; }
            set
            {
                this.isOpenTTS = value;
                this.RaisePropertyChanged("IsOpenTTS");
            }
        }

        #endregion
        #endregion 属性区

        #region 构造方法

        /// <summary>
        /// Sets the backing fields directly, so no property-change notifications fire during
        /// construction. Each cover gets its own BookSinglePageModel and FileModel, both pointing
        /// at ShopConsts.BookCover, so changing one cover's model does not touch the other.
        /// </summary>
        public TempFileViewModel()
        {
            leftCover = new BookSinglePageModel()
            {
                FileInfo = new FileModel()
                {
                    Path = ShopConsts.BookCover
                }
            };
            // A separate instance from the left cover, not a shared reference, even though both
            // start with the same path.
            rightCover = new BookSinglePageModel()
            {
                FileInfo = new FileModel()
                {
                    Path = ShopConsts.BookCover
                }
            };  
        }

        #endregion 构造方法

        #region 重写方法

        /// <summary>
        /// 初始化附加属性
        /// </summary>
        protected override void InitializedAttribute()
        {
        }

        /// <summary>
        /// 初始命令
        /// </summary>
        protected override void InitializedCommand()
        {
            //Border加载事件
            this.BorderLoadedCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.BorderLoaded);
            //卸载事件
            this.UnloadedCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.Unloaded);
            //鼠标左击List中的单项
            this.LVMouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.LVMouseLeftButtonDown);
            //鼠标左击List的空白处
            this.BookListViewLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.BookListViewLeftButtonDown);
            //List的选区改变
            this.LVSelectionChangedCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.LVSelectionChanged);
            //插入
            this.InsertCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.Insert, TempFileViewModelService.CanInsert);
            //清空
            this.CleanUpCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.CleanUp, TempFileViewModelService.CanCleanUp);
            //左旋
            this.LeftRotateCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.LeftRotate, TempFileViewModelService.CanLeftRotate);
            //右旋
            this.RightRotateCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.RightRotate, TempFileViewModelService.CanRightRotate);
            //上移
            this.UpImageCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.UpImage, TempFileViewModelService.CanUpImage);
            //下移
            this.DownImageCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.DownImage, TempFileViewModelService.CanDownImage);
            //删除
            this.DeleteImageCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.DeleteImage, TempFileViewModelService.CanDeleteImage);
            //鼠标双击
            this.MouseDoubleCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.MouseDouble);
            //选中正面
            this.FrontCheckedCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.FrontChecked);
            //选中反面
            this.BackCheckedCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.BackChecked);
            //鼠标左键弹起正面
            this.FrontMouseLeftButtonUpCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.FrontMouseLeftButtonUp);
            //鼠标左键弹起反面
            this.BackMouseLeftButtonUpCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.BackMouseLeftButtonUp);
            //左封面删除
            this.LeftCoverDeleteCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.LeftCoverDelete, TempFileViewModelService.CanLeftCoverDelete);
            //右封面删除
            this.RightCoverDeleteCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.RightCoverDelete, TempFileViewModelService.CanRightCoverDelete);
            //在封面中双击图片
            this.CoverMouseDoubleCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.CoverMouseDouble);
            //全选
            this.SelectAllClickCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.SelectAllChecked, TempFileViewModelService.CanDeleteImage);
            //全不选
            this.UnSelectAllClickCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.UnSelectAllChecked, TempFileViewModelService.CanDeleteImage);
            //导出
            this.ExportCommand = new DelegateCommand<EventCommandParameter>(TempFileViewModelService.Exprot, TempFileViewModelService.CanExprot);

            // 导航栏Tab切换
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Event += TempFileViewModelService.NavigationSlectionChanged;
            // 切换扫描状态
            EventAggregator<ScanChangedEventArg>.Instance.Event += TempFileViewModelService.ScanChangedChanged;
            // 零时数据发生改变
            EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Event += TempFileViewModelService.TempFileCollectionChanged;
            // 切换计时状态
            EventAggregator<TimingChangedEventArg>.Instance.Event += TempFileViewModelService.TimingChanged;
            // 零时数据转码状态变更
            EventAggregator<TempFileProcessValueChangedEventArg>.Instance.Event += TempFileViewModelService.TempFileProcessValueChanged;
            // 更新Header状态的显示
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Event += TempFileViewModelService.CaptureStatusChanged;
            // 零时书籍数据发生变更
            EventAggregator<TempFileBookCollectionChangedEventArg>.Instance.Event += TempFileViewModelService.TempFileBookCollectionChanged;
            // 封面数据发生变更
            EventAggregator<TemFileBookCoverCaptureEventArg>.Instance.Event += TempFileViewModelService.TemFileBookCoverCapture;
            // 退出封面模式
            EventAggregator<ExitBookCoverModelEventArg>.Instance.Event += TempFileViewModelService.ExitBookCoverModel;
            // 快捷键导航
            EventAggregator<HotKeySelectedItemChangedEventArgs>.Instance.Event += TempFileViewModelService.HotKeySelectedItemChanged;
            // Subscribes the service to changes in the enabled state and to progress reports; both
            // handlers are static service methods like the others.
            EventAggregator<TempFileChangIsEnabledEventArg>.Instance.Event += TempFileViewModelService.TempFileChangIsEnabled;
            // ReportProcess receives ReportProcessEventArgs from whichever publisher raises that
            // event through the aggregator.
            EventAggregator<ReportProcessEventArgs>.Instance.Event += TempFileViewModelService.ReportProcess;
            // 语音播报状态发生变化
            EventAggregator<TempFileVoiceStateChangedEventArg>.Instance.Event += TempFileViewModelService.TempFileVoiceStateChanged;

            // This handler is a lambda that captures this, so the aggregator singleton holds a
            // reference to this view model for as long as the handler stays subscribed. The lambda
            // is not stored anywhere, so this class keeps no reference it could later pass to
            // unsubscribe.
            EventAggregator<IsOpenTTSChangedEventArg>.Instance.Event += (s, e) =>
            {
                // Copies e.IsOpen into IsOpenTTS. Because that setter has no equality guard, each
                // event raises IsOpenTTS even when the value is the same, for example true
                // followed by true.
                this.IsOpenTTS = e.IsOpen;
            };

            // The last subscription hands the automatic translation state events to the service.
            EventAggregator<AutoFigTranslatingStateEventArg>.Instance.Event += TempFileViewModelService.AutoFigTranslatingEvent;
        }


        /// <summary>
        /// 国际化设置
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Indexing a Dictionary<string, string> throws KeyNotFoundException when a key is
            // missing, so every key read below must exist in the current package, or this method
            // fails partway and leaves some labels unset.
            Dictionary<string, string> currentPackage = LanguageHelper.CurrentPackage;
            // The front, back and tooltip setters skip notification when the new text equals the
            // old, so reloading the same language changes nothing visible.
            this.FrontText = currentPackage["Key_TempFile_Front"];
            this.BackText = currentPackage["Key_TempFile_Back"];
            this.FrontTextToolTip = currentPackage["Key_TempFile_Front_ToolTip"];
            this.BackTextToolTip = currentPackage["Key_TempFile_Back_ToolTip"];
            // The select-all, unselect-all and delete labels use unguarded setters, so each call
            // to this method raises their notifications again.
            this.SelectAllText = currentPackage["Key_TempFileView_SelectAll"];
            this.UnSelectAllText = currentPackage["Key_TempFileView_UnSelectAll"];
            this.ProcessDeleteText = currentPackage["Key_Remove"];
        }

        #endregion 重写方法
    }
}
