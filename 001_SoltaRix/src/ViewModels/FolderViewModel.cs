/*
 * Backs the folder panel that lists file items: it holds the item list, the selection, localized
 * captions, visibility flags and item layout sizes that the view binds to. InitializedCommand
 * builds the commands, and most of them forward to static FolderViewModelService methods. It also
 * subscribes handlers to per-type EventAggregator events, so other parts of the program can
 * reload, extend, update or trim the list. Selection lives in two places: CurrentFiles holds the
 * chosen items, and MouseUp copies that set onto the IsSelected flags of FileCollection. Each item
 * then receives the count of selected images. Captions come from RegisterLanguageHandle, and sizes
 * come from InitCtrSize reading CtrSizeSvc.
 */
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.EventHandlers.VideoManager;
using System.Collections.ObjectModel;
using System.Linq;
using LanleVel.MVVM.Framework;
using SoltaRix.ViewModels.Services;
using System.Windows.Input;
using System.Windows;
using SoltaRix.EventHandlers;
using SoltaRix.Models.FolderView;
using SoltaRix.Models.TempFile;
using System.Xml.Serialization;
using SoltaRix.Helpers;
using SoltaRix.Services.VisualizerNavigation;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// Binding target for the folder panel. Command and event work is mostly delegated to
    /// FolderViewModelService, which receives this instance where it needs it, as in
    /// LoadingFolder(this, ...).
    /// </summary>
    public class FolderViewModel : BaseViewModel, ISizeOptionModel
    {

        /// <summary>
        /// The command properties stay null until InitializedCommand assigns them, because
        /// auto-properties start at their default value.
        /// </summary>
        public ICommand CompareCommand { get; set; }
        public ICommand ListSelectedChangedCommand { get; set; }
        public ICommand CopyFileCommand { get; set; }
        public ICommand MouseDoubleCommand { get; set; }
        public ICommand RenameFileCommand { get; set; }
        public ICommand RenameCompletedCommand { get; set; }

        public ICommand EnterKeyCommand { get; set; }
        public ICommand DeleteFileCommand { get; set; }
        public ICommand AttributeCommand { get; set; }
        public ICommand ShareImageCommand { get; set; }
        /// <summary>
        /// This is a plain auto-property with no change notification, so a binding will not see a
        /// new value assigned after it first reads it.
        /// </summary>
        public string VideoRecordPath { get; set; }

        #region 属性

       

        /// <summary>
        /// This caption and the similar ones below are filled from the language package in
        /// RegisterLanguageHandle. Their setters raise PropertyChanged even when the value is
        /// unchanged.
        /// </summary>
        private string fileOpenText;
        public string FileOpenText
        {
            get { return fileOpenText; }
            set
            {
                fileOpenText = value;
                RaisePropertyChanged("FileOpenText");
            }
        }


        private bool shadeLayer;
        public bool ShadeLayer
        {
            get { return shadeLayer; }
            set
            {
                // Returning on an equal value stops a redundant PropertyChanged, so bound views do
                // not refresh for nothing.
                if (shadeLayer == value)
                {
                    return;
                }
                shadeLayer = value;
                RaisePropertyChanged("ShadeLayer");

            }
        }

        private string fileCopyText;
        public string FileCopyText
        {
            get { return fileCopyText; }
            set
            {
                fileCopyText = value;
                RaisePropertyChanged("FileCopyText");
            }
        }

        private string fileRenameText;
        public string FileRenameText
        {
            get { return fileRenameText; }
            set
            {
                fileRenameText = value;
                RaisePropertyChanged("FileRenameText");
            }
        }

        private string fileDeleteText;
        public string FileDeleteText
        {
            get { return fileDeleteText; }
            set
            {
                fileDeleteText = value;
                RaisePropertyChanged("FileDeleteText");
            }
        }


        private string processDeleteText;
        public string ProcessDeleteText
        {
            get { return processDeleteText; }
            set
            {
                processDeleteText = value;
                RaisePropertyChanged("ProcessDeleteText");
            }
        }



        private string fileCompareText;
        public string FileCompareText
        {
            get { return fileCompareText; }
            set
            {
                fileCompareText = value;
                RaisePropertyChanged("FileCompareText");
            }
        }


        private string convertIntoPDF;
        public string ConvertIntoPDF
        {
            get { return convertIntoPDF; }
            set
            {
                convertIntoPDF = value;
                RaisePropertyChanged("ConvertIntoPDF");
            }
        }

        private string convertIntoTIF;
        public string ConvertIntoTIF
        {
            get { return convertIntoTIF; }
            set
            {
                convertIntoTIF = value;
                RaisePropertyChanged("ConvertIntoTIF");
            }
        }

        private string convertIntoText;
        public string ConvertIntoText
        {
            get { return convertIntoText; }
            set
            {
                convertIntoText = value;
                RaisePropertyChanged("ConvertIntoText");
            }
        }


        private string convertIntoWord;
        public string ConvertIntoWord
        {
            get { return convertIntoWord; }
            set
            {
                convertIntoWord = value;
                RaisePropertyChanged("ConvertIntoWord");
            }
        }


        private string convertIntoExcel;
        public string ConvertIntoExcel
        {
            get { return convertIntoExcel; }
            set
            {
                convertIntoExcel = value;
                RaisePropertyChanged("ConvertIntoExcel");
            }
        }

        private string convertIntoEpub;
        public string ConvertIntoEpub
        {
            get { return convertIntoEpub; }
            set
            {
                convertIntoEpub = value;
                RaisePropertyChanged("ConvertIntoEpub");
            }
        }


        private string emailText;
        public string EmailText
        {
            get { return emailText; }
            set
            {
                emailText = value;
                RaisePropertyChanged("EmailText");
            }
        }

        private string printText;
        public string PrintText
        {
            get { return printText; }
            set
            {
                printText = value;
                RaisePropertyChanged("PrintText");
            }
        }



        private string attributeText;
        public string AttributeText
        {
            get { return attributeText; }
            set
            {
                attributeText = value;
                RaisePropertyChanged("AttributeText");
            }
        }

        private string shareImageText;
        public string ShareImageText
        {
            get { return shareImageText; }
            set
            {
                // Like ShadeLayer, this setter only notifies when the caption actually changes.
                if (shareImageText == value) return;
                shareImageText = value;
                RaisePropertyChanged("ShareImageText");
            }
        }

        /// <summary>
        /// Set in InitializedAttribute: Visible when App.SoftwareModel.ShareImageBaseUrl is
        /// non-empty, Collapsed when it is null or empty.
        /// </summary>
        private Visibility shareImageVisibility;
        public Visibility ShareImageVisibility
        {
            get { return shareImageVisibility; }
            set
            {
                if (shareImageVisibility == value) return;
                shareImageVisibility = value;
                RaisePropertyChanged("ShareImageVisibility");
            }
        }

        /// <summary>
        /// Set in InitializedAttribute: Visible only when App.SoftwareModel.FolderViewButtonStyle
        /// is 1. Any other value, such as 0 or 2, gives Collapsed.
        /// </summary>
        private Visibility buttonShowTypeVisibility;
        public Visibility ButtonShowTypeVisibility
        {
            get { return buttonShowTypeVisibility; }
            set
            {
                if (buttonShowTypeVisibility == value) return;
                buttonShowTypeVisibility = value;
                RaisePropertyChanged("ButtonShowTypeVisibility");
            }
        }

        /// <summary>
        /// InitializedAttribute creates this list by assigning the field directly, so that first
        /// assignment raises no PropertyChanged. SetCursor, MouseUp, FolderUpdateImageSrc and the
        /// whiteboard handler all enumerate it without a null check, so it must be assigned before
        /// any of them runs.
        /// </summary>
        private ObservableCollection<FolderPreviewModel> fileCollection;
        public ObservableCollection<FolderPreviewModel> FileCollection
        {
            get { return fileCollection; }
            set
            {
                fileCollection = value;
                RaisePropertyChanged("FileCollection");
            }
        }

        /// <summary>
        /// Single current item. The whiteboard handler sets it to the last item of FileCollection,
        /// or to null when the list is empty.
        /// </summary>
        private FolderPreviewModel currentFile;
        public FolderPreviewModel CurrentFile
        {
            get { return currentFile; }
            set
            {
                currentFile = value;
                RaisePropertyChanged("CurrentFile");
            }
        }

        /// <summary>
        /// Created eagerly so MouseUp can enumerate it at any time. MouseUp treats it as the
        /// selected set: FileCollection flags are cleared first, then every item in here is marked
        /// selected.
        /// </summary>
        private ObservableCollection<FolderPreviewModel> currentFiles=new ObservableCollection<FolderPreviewModel>();
        public ObservableCollection<FolderPreviewModel> CurrentFiles
        {
            get { return currentFiles; }
            set
            {
                currentFiles = value;
                RaisePropertyChanged("CurrentFiles");
            }
        }

        /// <summary>
        /// Default layout sizes. InitCtrSize replaces this one and the sizes below with values from
        /// CtrSizeSvc.
        /// </summary>
        private double listItemWidth=156;
        public double ListItemWidth
        {
            get { return listItemWidth; }
            set
            {
                listItemWidth = value;
                RaisePropertyChanged("ListItemWidth");
            }
        }

        private double listItemHeight=105;
        public double ListItemHeight
        {
            get { return listItemHeight; }
            set
            {
                listItemHeight = value;
                RaisePropertyChanged("ListItemHeight");
            }
        }

        private double contentBtnWidth=80;
        public double ContentBtnWidth
        {
            get { return contentBtnWidth; }
            set
            {
                contentBtnWidth = value;
                RaisePropertyChanged("ContentBtnWidth");
            }
        }

        private double contentBtnHeight=26;
        public double ContentBtnHeight
        {
            get { return contentBtnHeight; }
            set
            {
                contentBtnHeight = value;
                RaisePropertyChanged("ContentBtnHeight");
            }
        }

        /// <summary>
        /// Default left margin 36. InitCtrSize recomputes it as CtrSizeSvc.SHBtnWidth + 6, so a
        /// width of 30 gives 36 again, with 5 on the other three sides.
        /// </summary>
        private Thickness contentBtnMargin=new Thickness(36, 5, 5, 5);
        public Thickness ContentBtnMargin
        {
            get { return contentBtnMargin; }
            set
            {
                contentBtnMargin = value;
                RaisePropertyChanged("ContentBtnMargin");
            }
        }

        /// <summary>
        /// Same left-margin rule as ContentBtnMargin (SHBtnWidth + 6), but with a top of 10 and
        /// zero right and bottom.
        /// </summary>
        private Thickness listItemMargin=new Thickness(36, 10, 0, 0);
        public Thickness ListItemMargin
        {
            get { return listItemMargin; }
            set
            { 
                listItemMargin = value;
                RaisePropertyChanged("ListItemMargin");
            }
        }

        /// <summary>
        /// XmlIgnore makes XmlSerializer skip the marked command properties when this object is
        /// serialized.
        /// </summary>
        [XmlIgnore]
        public ICommand ConvertIntoPDFCommand { get; set; }
        [XmlIgnore]
        public ICommand ConvertIntoTIFCommand { get; set; }
        public ICommand ConvertIntoTextCommand { get; set; }
        public ICommand ConvertIntoWordCommand { get; set; }
        public ICommand ConvertIntoExcelCommand { get; set; }
        public ICommand ConvertIntoEpubCommand { get; set; }
        [XmlIgnore]
        public ICommand EmailCommand { get; set; }
        [XmlIgnore]
        public ICommand PrintCommand { get; set; }
        [XmlIgnore]
        public ICommand SelectAllCommand { get; set; }
        [XmlIgnore]
        public ICommand SwitchPathCommand { get; set; }
        [XmlIgnore]
        public ICommand OpenPathCommand { get; set; }
        [XmlIgnore]
        public ICommand HiddenCommand { get; set; }
        public ICommand OpenFileCommand { get; set; }
        public ICommand SetCursorCommand { get; set; }
        public ICommand ImportCommand { get; set; }

     
        /// <summary>
        /// Panel-level visibility. The setter notifies on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        private Visibility visibility;
        public Visibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;
                RaisePropertyChanged("Visibility");
            }
        }



        /// <summary>
        /// ChoiceText and OpenText are filled from the CHOICEFOLDERKEY and OPENFOLDERKEY entries in
        /// RegisterLanguageHandle.
        /// </summary>
        private string choiceText;
        public string ChoiceText
        {
            get { return choiceText; }
            set
            {
                choiceText = value;
                RaisePropertyChanged("ChoiceText");
            }
        }


        private string openText;
        public string OpenText
        {
            get { return openText; }
            set
            {
                openText = value;
                RaisePropertyChanged("OpenText");
            }
        }

        /// <summary>
        /// Starts as a fresh FolderParameterModel, so readers get a non-null object before anything
        /// replaces it. The setter does nothing when == reports the new value equal to the current
        /// one.
        /// </summary>
        private FolderParameterModel folderParameter = new FolderParameterModel();
        public FolderParameterModel FolderParameter
        {
            get { return folderParameter; }
            set
            {
                if (folderParameter == value) return;
                folderParameter = value;
                RaisePropertyChanged("FolderParameter");
            }
        }


        /// <summary>
        /// This flag raises PropertyChanged on every set, including repeated equal values.
        /// </summary>
        private bool isVideoShow;
        public bool IsVideoShow
        {
            get { return isVideoShow; }
            set
            {
                isVideoShow = value;
                RaisePropertyChanged("IsVideoShow");
            }
        }

        /// <summary>
        /// The EPUB menu starts hidden (Collapsed) until something sets this flag to Visible.
        /// </summary>
        private Visibility isShowEpubMenu = Visibility.Collapsed;
        public Visibility IsShowEpubMenu
        {
            get { return isShowEpubMenu; }
            set
            {
                isShowEpubMenu = value;
                RaisePropertyChanged("IsShowEpubMenu");
            }
        }

        /// <summary>
        /// Drag-related flag, false by default. The setter notifies unconditionally.
        /// </summary>
        private bool isOpenDrag = false;
        public bool IsOpenDrag
        {
            get { return isOpenDrag; }
            set
            {
                isOpenDrag = value;
                RaisePropertyChanged("IsOpenDrag");
            }
        }

        /// <summary>
        /// The import entry starts Collapsed, so it stays hidden until this is set to Visible.
        /// </summary>
        private Visibility importVisible = Visibility.Collapsed;
        public Visibility ImportVisible
        {
            get { return importVisible; }
            set
            {
                importVisible = value;
                RaisePropertyChanged("ImportVisible");
            }
        }
 
        #endregion


        #region 初始化属性

        /// <summary>
        /// Creates the empty item list and derives the two visibility flags from App.SoftwareModel
        /// settings. The list is assigned to the field rather than the property, so bindings are
        /// not notified of this first list.
        /// </summary>
        protected override void InitializedAttribute()
        {
            fileCollection = new ObservableCollection<FolderPreviewModel>();
            if (App.SoftwareModel.FolderViewButtonStyle == 1)
            {
                ButtonShowTypeVisibility = Visibility.Visible;
            }
            else
            {
                ButtonShowTypeVisibility = Visibility.Collapsed;
            }
            if (!string.IsNullOrEmpty(App.SoftwareModel.ShareImageBaseUrl))
            {
                ShareImageVisibility = Visibility.Visible;
            }
            else
            {
                ShareImageVisibility = Visibility.Collapsed;
            }
        }

 
     
        /// <summary>
        /// Builds each command and wires the event subscriptions. When DelegateCommand gets a
        /// second delegate, that delegate is the can-execute check. Delete, Copy and Attribute
        /// share CanOperationFile, and Rename uses CanRenameFile, so those commands can be disabled
        /// while the others always run. SetCursorCommand is the only command here bound to a method
        /// of this class.
        /// </summary>
        protected override void InitializedCommand()
        {
            ImportCommand = new DelegateCommand<object>(FolderViewModelService.ImportFile);
            SetCursorCommand = new DelegateCommand<EventCommandParameter>(SetCursor);
            SwitchPathCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.SwitchPath);
            OpenPathCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.OpenPath);
            HiddenCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.Hidden);
            RenameCompletedCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.RenameCompleted);
            EnterKeyCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.EnterKeyCommand);
            DeleteFileCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.DeleteFile,FolderViewModelService.CanOperationFile);
            CompareCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.Compare);
            ListSelectedChangedCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ListSelectedChanged);
            MouseDoubleCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.MouseDouble);
            OpenFileCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.OpenFile);
            CopyFileCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.CopyFile,FolderViewModelService.CanOperationFile);
            RenameFileCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.RenameFile,FolderViewModelService.CanRenameFile);
            AttributeCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.Attribute,FolderViewModelService.CanOperationFile);
            ShareImageCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ShareImage);
            ConvertIntoPDFCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ConvertIntoPDF);
            ConvertIntoTIFCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ConvertIntoTIF);
            ConvertIntoTextCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ConvertIntoText);
            ConvertIntoWordCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ConvertIntoWord);
            ConvertIntoExcelCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ConvertIntoExcel);
            ConvertIntoEpubCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ConvertIntoEpub);
            EmailCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.Email);
            PrintCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.Print);

            // Each EventAggregator<T>.Instance is a separate event per argument type. A navigation
            // selection change reaches FolderViewModelService.LoadCurrentFolder, and the Folder*
            // events add, update, delete or mark processing on items.
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Event += FolderViewModelService.LoadCurrentFolder;
            EventAggregator<VideoRecordStatusChangedEventArg>.Instance.Event += FolderViewModelService.VideoRecordStatusChanged;
            EventAggregator<FolderAddItemEventArg>.Instance.Event += FolderViewModelService.FolderAddNewItem;
            EventAggregator<FolderBeginItemProcessEventArg>.Instance.Event += FolderViewModelService.FolderBeginItemProcess;
            EventAggregator<FolderEndItemProcessEventArg>.Instance.Event += FolderViewModelService.FolderEndItemProcess;
            EventAggregator<FolderUpdateItemEventArg>.Instance.Event += FolderViewModelService.FolderUpdateItem;
            EventAggregator<FolderLoadFileSizeEventArg>.Instance.Event += FolderViewModelService.FolderLoadFileSize;
            EventAggregator<FolderDeleteItemEventArg>.Instance.Event += FolderViewModelService.FolderDeleteItem;
            // FolderUpdateImageSrc and OCRFolderRefresh are handled by methods of this class
            // rather than the service, because they act on this instance's list.
            EventAggregator<FolderUpdateImageSrcEventArg>.Instance.Event += FolderUpdateImageSrc;
            EventAggregator<OCRFolderRefresh>.Instance.Event += OCRFolderRefresh;

            // Device, capture, folder-setting and whiteboard events. The last two go to local
            // handlers that reload the folder or move the current item.
            EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Event += FolderViewModelService.VideoCuerrentDeviceChanged;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Event += FolderViewModelService.CaptureStatusChanged;
            EventAggregator<VSetFolderChangedEventArg>.Instance.Event += VSetFolderChangedEvent;
            EventAggregator<WBPanelStateChangedEventArg>.Instance.Event += CallBackWhiteBoderEvent;
          
        }
        #endregion

        #region 调整尺寸

        /// <summary>
        /// Copies control sizes from CtrSizeSvc and recomputes both margins from SHBtnWidth.
        /// Because the properties are set through their setters, the bound layout updates at once.
        /// </summary>
        public void InitCtrSize()
        {
            ContentBtnWidth = CtrSizeSvc.ContentBtnWidth;
            ContentBtnHeight = CtrSizeSvc.ContentBtnHeight;
            ContentBtnMargin = new Thickness(CtrSizeSvc.SHBtnWidth + 6, 5, 5, 5);
            ListItemMargin = new Thickness(CtrSizeSvc.SHBtnWidth + 6, 10, 0, 0);
            ListItemWidth = CtrSizeSvc.ListItemWidth;
            ListItemHeight = CtrSizeSvc.ListItemHeight;
        }

        #endregion

        /// <summary>
        /// Handler for SetCursorCommand. It first rebuilds the selection flags from CurrentFiles,
        /// then gives every item the number of selected images.
        /// </summary>
        private void SetCursor(EventCommandParameter param)
        {
            var mainVm = ViewModelLocator.MainViewInstance;

            // MouseUp must run before the count, so that IsSelected reflects CurrentFiles rather
            // than stale flags.
            MouseUp(param);

            // Every item gets the same count, selected or not. For example, with 3 items selected
            // of which 2 are images, each item's SelectCount becomes 2.
            int count = FileCollection.Count(x => x.IsSelected&&x.IsImage==true);
            foreach (var item in FileCollection)
            {
                item.SelectCount = count;
            }
        }

        /// <summary>
        /// Replaces the IsSelected flags in FileCollection with the contents of CurrentFiles. The
        /// parameter is not read.
        /// </summary>
        private void MouseUp(EventCommandParameter obj)
        {
            // Clearing comes before marking. The other order would unmark the items just selected,
            // leaving nothing selected.
            foreach (var item in FileCollection)
            {
                item.IsSelected = false;
            }
            foreach (var item in CurrentFiles)
            {
                item.IsSelected = true;
            }

            // Only items that are both selected and have IsImage equal to true are counted.
            // Selected non-image items add nothing to SelectCount.
            int count = FileCollection.Count(x => x.IsSelected&&x.IsImage==true);
            foreach (var item in FileCollection)
            {
                item.SelectCount = count;
            }
        }

        /// <summary>
        /// Lets a bound image reload by raising PropertyChanged("Path") on matching items, which
        /// makes bindings re-read Path even when the string is unchanged.
        /// </summary>
        private void FolderUpdateImageSrc(object arg1, FolderUpdateImageSrcEventArg arg2)
        {
            // A null or empty key list does nothing.
            if (arg2.ItemKeys != null && arg2.ItemKeys.Count > 0)
            {
                foreach (var itemKey in arg2.ItemKeys)
                {
                    // Only the first item with a given key is refreshed. A key with no match is
                    // skipped silently.
                    var file = FileCollection.FirstOrDefault(x => x.FolderPreviewItemKey == itemKey);
                    if (file != null)
                        file.RaisePropertyChanged("Path");
                }
            }
        }

        #region Language

        /// <summary>
        /// Reads every caption from the current language package through the property setters, so
        /// calling it again after a language change updates all bound captions.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            var dic = LanguageHelper.CurrentModel.Package;

            OpenText = dic["OPENFOLDERKEY"];
            ChoiceText = dic["CHOICEFOLDERKEY"];

            FileOpenText = dic["FILEOPENKEY"]; //"打开";
            FileCopyText = dic["FILECOPYKEY"]; //"复制";
            FileRenameText = dic["FILERENAMEKEY"]; //"重命名";
            FileDeleteText = dic["FILEDELETEKEY"]; //"删除";
            FileCompareText = dic["Key_File_Compare"]; //"比较";
            ConvertIntoPDF = dic["CONVERTINTOPDFKEY"]; //"转为PDF";
            ConvertIntoTIF = dic["Key_ConvertIntoTIF"]; //"转为tif";
            ConvertIntoText = dic["CONVERTINTOTEXTKEY"]; //"转为Txt文件";
            ConvertIntoWord = dic["CONVERTINTOWORDKEY"]; //"转为Word文件";
            ConvertIntoExcel = dic["CONVERTINTOEXCELKEY"]; //"转为Excel文件";
            ConvertIntoEpub =dic["Key_FolderView_ExportEpub"];//"开启EPUB电子书制作模式"
            EmailText = dic["Key_FolderView_Email"]; //"邮箱";
            PrintText = dic["Key_FolderView_Print"]; //"打印";
            AttributeText = dic["FILEATTRIBUTEKEY"]; //"属性";
            ProcessDeleteText = dic["Key_Remove"]; //"Remove"; 
            ShareImageText = dic["Key_ShareImage_Title"];
            
        }

        #endregion

        ///回滚到直播界面 选中最后一个
        private void CallBackWhiteBoderEvent(object sender, WBPanelStateChangedEventArg e)
        {
            // The selection changes only when the whiteboard returns to Mouse; other states
            // leave it as it is. If the list is empty, LastOrDefault returns null, which clears
            // CurrentFile.
            if (e.State ==Enums.VP.WhiteBorderStateEnum.Mouse)
                CurrentFile = FileCollection.LastOrDefault();
        }

        /// <summary>
        /// Reloads this folder through the service, passing true as the second argument, where
        /// VSetFolderChangedEvent passes false.
        /// </summary>
        private void OCRFolderRefresh(object arg1, OCRFolderRefresh arg2)
        {      
             FolderViewModelService.LoadingFolder(this, true);    
        }

        /// <summary>
        /// Reacts to a folder-setting change. A null or empty FolderPath is ignored.
        /// </summary>
        private void VSetFolderChangedEvent(object sender, VSetFolderChangedEventArg e)
        {
            if(!string.IsNullOrEmpty(e.FolderPath))
            {
                // The folder is reloaded before PathHelper.CreateDictByNavigationPath is called
                // with the new path, and this order is kept as written.
                FolderViewModelService.LoadingFolder(this, false);
                PathHelper.CreateDictByNavigationPath(e.FolderPath);
            }
        }
    }
}
