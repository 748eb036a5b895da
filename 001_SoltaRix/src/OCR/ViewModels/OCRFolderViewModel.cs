/*
 * Keeps a WPF folder list of files in step with the selection, the language strings and the
 * app-wide folder events, and hands file operations to OCRFolderViewModelService. The start folder
 * comes from the first non-empty start parameter, or else from the saved "OCR_Path" setting, or
 * else a folder under My Documents. FileCollection holds every row and CurrentFiles holds the rows
 * picked in the ListView. Each row's IsSelected flag is synced from CurrentFiles by MouseUp,
 * SetCursor and SelectAll, and the select-all and import buttons are derived from both lists.
 * Events from other views add or refresh rows only while Load has set isOpen and UnLoad has not
 * yet cleared it.
 */
using SoltaRix.Enums;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Helpers;
using SoltaRix.OCR.Enums;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.Helpers;
using SoltaRix.OCR.Models.FolderView;
using SoltaRix.OCR.ViewModels.Services;
using LanleVel.MVVM.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRix.OCR.ViewModels
{
    /// <summary>
    /// View model behind the OCR folder pane. Its bindable properties raise change notifications
    /// through BaseViewModel, and its commands are created in InitializedCommand.
    /// </summary>
    public class OCRFolderViewModel : BaseViewModel
    {
        #region 绑定属性

        /// <summary>
        /// 界面可见属性
        /// </summary>
        private Visibility visibility;
        /// <summary>
        /// 界面可见属性
        /// </summary>
        public Visibility Visibility
        {
            get { return visibility; }
            // The setter raises PropertyChanged on every assignment, even when the new value
            // equals the old one.
            set { visibility = value; base.RaisePropertyChanged("Visibility"); }
        }

        /// <summary>
        /// 属性文本
        /// </summary>
        private string attributeText;
        /// <summary>
        /// 属性文本
        /// </summary>
        public string AttributeText
        {
            get { return attributeText; }
            set { attributeText = value; base.RaisePropertyChanged("AttributeText"); }
        }

        /// <summary>
        /// 删除文本
        /// </summary>
        private string fileDeleteText;
        /// <summary>
        /// 删除文本
        /// </summary>
        public string FileDeleteText
        {
            get { return fileDeleteText; }
            set { fileDeleteText = value; base.RaisePropertyChanged("FileDeleteText"); }
        }

        /// <summary>
        /// 重命名文本
        /// </summary>
        private string fileRenameText;
        /// <summary>
        /// 重命名文本
        /// </summary>
        public string FileRenameText
        {
            get { return fileRenameText; }
            set { fileRenameText = value; base.RaisePropertyChanged("FileRenameText"); }
        }

        /// <summary>
        /// 拷贝文本
        /// </summary>
        private string fileCopyText;

        /// <summary>
        /// 拷贝文本
        /// </summary>
        public string FileCopyText
        {
            get { return fileCopyText; }
            set { fileCopyText = value; base.RaisePropertyChanged("FileCopyText"); }
        }

        /// <summary>
        /// 打开文本
        /// </summary>
        private string fileOpenText;

        /// <summary>
        /// 打开文本
        /// </summary>
        public string FileOpenText
        {
            get { return fileOpenText; }
            set { fileOpenText = value; base.RaisePropertyChanged("FileOpenText"); }
        }

        /// <summary>
        /// 文件集合
        /// </summary>
        private ObservableCollection<OCRFolderPreviewModel> fileCollection = new ObservableCollection<OCRFolderPreviewModel>();
        /// <summary>
        /// 文件集合
        /// </summary>
        public ObservableCollection<OCRFolderPreviewModel> FileCollection
        {
            // Holds all rows shown for CurrentPath. Load fills it through the service,
            // FolderAddNewItem appends to it, and UnLoad empties it. Replacing the whole
            // collection raises a change, but CurrentFiles is not rebuilt with it.
            get { return fileCollection; }
            set { fileCollection = value; base.RaisePropertyChanged("FileCollection"); }
        }

        /// <summary>
        /// 当前文件
        /// </summary>
        private OCRFolderPreviewModel currentFile = new OCRFolderPreviewModel();
        /// <summary>
        /// 当前文件
        /// </summary>
        public OCRFolderPreviewModel CurrentFile
        {
            get { return currentFile; }
            set
            {
                // The file refresh and the selection event run only when a different reference is
                // assigned. The property change notification below is raised in every case.
                if (currentFile != value)
                {
                    currentFile = value;
                    if (currentFile != null)
                    {
                        // IsImage is worked out from the path before the attributes are loaded.
                        // SetFileDescription then runs on the row as it stands after both calls.
                        currentFile.IsImage = OCRFileHelper.CheckIsImage(currentFile.Path);
                        OCRFileHelper.LoadAttribute(currentFile.Path, currentFile, OCRLoadModeEnum.Normal);
                        currentFile.SetFileDescription();
                    }
                    // This is also published when the value is null, for example from UnSelectAll.
                    // Subscribers must therefore accept a null CurrentFile.
                    EventAggregator<OCRFolderSelectedChangedEventArg>.Instance.Publish(null, new OCRFolderSelectedChangedEventArg() { CurrentFile = currentFile });
                }
                base.RaisePropertyChanged("CurrentFile");
            }
        }

        /// <summary>
        /// 导入按钮是否可见
        /// </summary>
        private bool improtIsEnable = true;
        /// <summary>
        /// 导入按钮是否可见
        /// </summary>
        public bool ImprotIsEnable
        {
            // Starts true. UpdateImportButton turns it off when any selected row is not an image,
            // SelectAll turns it on, and UnSelectAll turns it off.
            get { return improtIsEnable; }
            set { improtIsEnable = value; base.RaisePropertyChanged("ImprotIsEnable"); }
        }

        /// <summary>
        /// 导入按钮文本
        /// </summary>
        private string importName;
        /// <summary>
        /// 导入按钮文本
        /// </summary>
        public string ImportName
        {
            get { return importName; }
            set { importName = value; base.RaisePropertyChanged("ImportName"); }
        }

        /// <summary>
        /// 导入按钮是否可见
        /// </summary>
        private bool improtVisibility;
        /// <summary>
        /// 导入按钮是否可见
        /// </summary>
        public bool ImprotVisibility
        {
            get { return improtVisibility; }
            set { improtVisibility = value; base.RaisePropertyChanged("ImprotVisibility"); }
        }

        /// <summary>
        /// 选择文件夹按钮文本
        /// </summary>
        private string chooseName;
        /// <summary>
        /// 选择文件夹按钮文本
        /// </summary>
        public string ChooseName
        {
            get { return chooseName; }
            set { chooseName = value; base.RaisePropertyChanged("ChooseName"); }
        }

        /// <summary>
        ///  选择文件夹按钮提示信息
        /// </summary>
        private string chooseTips;
        /// <summary>
        /// 选择文件夹按钮提示信息
        /// </summary>
        public string ChooseTips
        {
            get { return chooseTips; }
            set { chooseTips = value; base.RaisePropertyChanged("ChooseTips"); }
        }

        /// <summary>
        /// 打开文件夹按钮文本
        /// </summary>
        private string openName;
        /// <summary>
        /// 打开文件夹按钮文本
        /// </summary>
        public string OpenName
        {
            get { return openName; }
            set { openName = value; base.RaisePropertyChanged("OpenName"); }
        }

        /// <summary>
        /// 打开文件夹按钮提示信息
        /// </summary>
        private string openTips;
        /// <summary>
        /// 打开文件夹按钮提示信息
        /// </summary>
        public string OpenTips
        {
            get { return openTips; }
            set { openTips = value; base.RaisePropertyChanged("OpenTips"); }
        }

        /// <summary>
        /// 当前路径
        /// </summary>
        private string currentPath;
        /// <summary>
        /// 当前路径
        /// </summary>
        public string CurrentPath
        {
            get { return currentPath; }
            set
            {
                // Set by SetCurrentPath or SetDefaultCurrentPath. FolderAddNewItem compares
                // incoming item folders against this string exactly, so a different letter case or
                // a trailing separator counts as a different folder.
                currentPath = value;
                base.RaisePropertyChanged("CurrentPath");
            }
        }

        /// <summary>
        /// 全选文本
        /// </summary>
        private string selectAllTips;
        /// <summary>
        /// 全选文本
        /// </summary>
        public string SelectAllText
        {
            get { return selectAllTips; }
            set
            {
                selectAllTips = value;
                base.RaisePropertyChanged("SelectAllText");
            }
        }

        /// <summary>
        /// 全不选文本
        /// </summary>
        private string unSelectAllText;

        /// <summary>
        /// 全不选文本
        /// </summary>
        public string UnSelectAllText
        {
            get { return unSelectAllText; }
            set
            {
                unSelectAllText = value;
                base.RaisePropertyChanged("UnSelectAllText");
            }
        }

        private bool selectAllCheck;

        public bool SelectAllCheck
        {
            get { return selectAllCheck; }
            set { selectAllCheck = value; }
        }

        private bool unSelectAllCheck;

        public bool UnSelectAllCheck
        {
            get { return unSelectAllCheck; }
            set { unSelectAllCheck = value; }
        }

        /// <summary>
        /// 是否显示全部选中按钮
        /// </summary>
        private Visibility selectAllCheckVisible;
        /// <summary>
        /// 是否显示全部选中按钮
        /// </summary>
        public Visibility SelectAllCheckVisible
        {
            get { return selectAllCheckVisible; }
            // The field has no initializer, so it starts at Visibility.Visible, the enum's zero
            // value. Together with UnSelectAllCheckVisible starting Collapsed, the pane first
            // shows the select-all button.
            set { selectAllCheckVisible = value; base.RaisePropertyChanged("SelectAllCheckVisible"); }
        }

        /// <summary>
        /// 是否显示全部不选中按钮
        /// </summary>
        private Visibility unSelectAllCheckVisible = Visibility.Collapsed;

        /// <summary>
        /// 是否显示全部不选中按钮
        /// </summary>
        public Visibility UnSelectAllCheckVisible
        {
            get { return unSelectAllCheckVisible; }
            set { unSelectAllCheckVisible = value; base.RaisePropertyChanged("UnSelectAllCheckVisible"); }
        }

        /// <summary>
        /// Delete文本
        /// </summary>
        private string processDeleteText;
        /// <summary>
        /// Delete文本
        /// </summary>
        public string ProcessDeleteText
        {
            get { return processDeleteText; }
            set { processDeleteText = value; base.RaisePropertyChanged("ProcessDeleteText"); }
        }

        /// <summary>
        /// 当前文件
        /// </summary>
        private ObservableCollection<OCRFolderPreviewModel> currentFiles = new ObservableCollection<OCRFolderPreviewModel>();

        /// <summary>
        /// 当前文件
        /// </summary>
        public ObservableCollection<OCRFolderPreviewModel> CurrentFiles
        {
            // Mirrors the ListView's SelectedItems after each selection change, and is rebuilt
            // with only picture files by SelectAll. Copy, delete, attribute and open all act on
            // this list, not on CurrentFile.
            get { return currentFiles; }
            set { currentFiles = value; base.RaisePropertyChanged("CurrentFiles"); }
        }

        /// <summary>
        /// 列表是否可用
        /// </summary>
        private bool listViewIsEnable = true;
        /// <summary>
        /// 列表是否可用
        /// </summary>
        public bool ListViewIsEnable
        {
            get { return listViewIsEnable; }
            set { listViewIsEnable = value; base.RaisePropertyChanged("ListViewIsEnable"); }
        }

        /// <summary>
        /// 页面是否打开
        /// </summary>
        private bool isOpen;

        /// <summary>
        /// 当前选中数量
        /// </summary>
        private int curSelectCount = 0;
        /// <summary>
        /// 当前选中数量
        /// </summary>
        public int CurSelectCount
        {
            // Number of entries in CurrentFiles whose IsSelected and IsImage flags are both set.
            // It is written only by UpdateSelectButton and SelectAll.
            get { return curSelectCount; }
            set { curSelectCount = value; base.RaisePropertyChanged("CurSelectCount"); }
        }
        #endregion

        #region 绑定命令

        /// <summary>
        /// 文件切换
        /// </summary>
        public ICommand SwitchPathCommand
        {
            get; set;
        }

        /// <summary>
        /// 文件打开
        /// </summary>
        public ICommand OpenPathCommand
        {
            get; set;
        }

        /// <summary>
        /// 导入图片命令
        /// </summary>
        public ICommand ImportImageCommand
        {
            get; set;
        }

        /// <summary>
        /// 全选命令
        /// </summary>
        public ICommand SelectAllClickCommand
        {
            get; set;
        }

        /// <summary>
        /// 全不选命令
        /// </summary>
        public ICommand UnSelectAllClickCommand
        {
            get; set;
        }

        /// <summary>
        /// 多项选择改变
        /// </summary>
        public ICommand ListSelectedChangedCommand
        {
            get; set;
        }

        /// <summary>
        /// 拷贝文件
        /// </summary>
        public ICommand CopyFileCommand
        {
            get; set;
        }

        /// <summary>
        /// 重命名文件
        /// </summary>
        public ICommand RenameFileCommand
        {
            get; set;
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        public ICommand DeleteFileCommand
        {
            get; set;
        }

        /// <summary>
        /// 文件属性
        /// </summary>
        public ICommand AttributeCommand
        {
            get; set;
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        public ICommand OpenFileCommand
        {
            get; set;
        }

        /// <summary>
        /// 重命名编辑完成命名
        /// </summary>
        public ICommand RenameCompletedCommand
        {
            get; set;
        }

        /// <summary>
        /// 编辑键
        /// </summary>
        public ICommand EnterKeyCommand
        {
            get; set;
        }

        /// <summary>
        /// 加载命令
        /// </summary>
        public ICommand WinLoadedCommand
        {
            get; set;
        }

        /// <summary>
        /// 卸载命令
        /// </summary>
        public ICommand WinUnLoadedCommand
        {
            get; set;
        }

        /// <summary>
        /// 隐藏命令
        /// </summary>
        public ICommand HiddenCommand
        {
            get; set;
        }

        /// <summary>
        /// 光标按键命令
        /// </summary>
        public ICommand MouseUpCommand
        {
            get; set;
        }

        /// <summary>
        /// 鼠标命令
        /// </summary>
        public ICommand SetCursorCommand
        {
            get; set;
        }

        /// <summary>
        /// 鼠标双击命令
        /// </summary>
        public ICommand MouseDoubleCommand
        {
            get; set;
        }
        #endregion

        #region 属性初始化

        /// <summary>
        /// 属性初始化
        /// </summary>
        protected override void InitializedAttribute()
        {
            // Works out the start folder, so CurrentPath is set before Load asks the service to
            // list images.
            SetCurrentPath();
        }
        #endregion

        #region 命令绑定初始化

        /// <summary>
        /// 绑定初始化
        /// </summary>
        protected override void InitializedCommand()
        {
            // The Load and UnLoad handlers toggle isOpen, which gates the folder-add event handler
            // subscribed at the end of this method.
            WinLoadedCommand = new DelegateCommand<EventCommandParameter>(Load);
            WinUnLoadedCommand = new DelegateCommand<EventCommandParameter>(UnLoad);
            SwitchPathCommand = new DelegateCommand<EventCommandParameter>(OCRFolderViewModelService.SwitchPath);
            OpenPathCommand = new DelegateCommand<EventCommandParameter>(OCRFolderViewModelService.OpenPath);
            ImportImageCommand = new DelegateCommand<EventCommandParameter>(Import);
            SelectAllClickCommand = new DelegateCommand<EventCommandParameter>(SelectAll);
            UnSelectAllClickCommand = new DelegateCommand<EventCommandParameter>(UnSelectAll);
            ListSelectedChangedCommand = new DelegateCommand<EventCommandParameter>(ListSelectedChanged);
            MouseDoubleCommand = new DelegateCommand<EventCommandParameter>(MouseDoubleClick);
            // Copy, rename, delete, attribute and open-file each use
            // OCRFolderViewModelService.CanOperationFile as their can-execute check. The other
            // commands have no such check.
            CopyFileCommand = new DelegateCommand<EventCommandParameter>(CopyFile, OCRFolderViewModelService.CanOperationFile);
            RenameFileCommand = new DelegateCommand<EventCommandParameter>(RenameFile, OCRFolderViewModelService.CanOperationFile);
            DeleteFileCommand = new DelegateCommand<EventCommandParameter>(DeleteFile, OCRFolderViewModelService.CanOperationFile);
            AttributeCommand = new DelegateCommand<EventCommandParameter>(Attribute, OCRFolderViewModelService.CanOperationFile);
            OpenFileCommand = new DelegateCommand<EventCommandParameter>(OpenFileForMenu, OCRFolderViewModelService.CanOperationFile);
            EnterKeyCommand = new DelegateCommand<EventCommandParameter>(EnterKey);
            RenameCompletedCommand = new DelegateCommand<EventCommandParameter>(RenameCompleted);
            HiddenCommand = new DelegateCommand<EventCommandParameter>(Hidden);
            MouseUpCommand = new DelegateCommand<EventCommandParameter>(MouseUp);
            SetCursorCommand = new DelegateCommand<EventCommandParameter>(SetCursor);
            // Both handlers are subscribed through the static EventAggregator instances and stay
            // subscribed after UnLoad. FolderAddNewItem returns early while isOpen is false, but
            // FolderUpdate has no such check.
            EventAggregator<FolderAddItemEventArg>.Instance.Event += FolderAddNewItem;
            EventAggregator<OCRFolderUpdateEventArg>.Instance.Event += FolderUpdate;
        }
        /// <summary>
        /// First syncs every row's IsSelected flag from CurrentFiles through MouseUp. It then
        /// writes the number of selected image rows to each row's SelectCount.
        /// </summary>
        void SetCursor(EventCommandParameter param)
        {
            MouseUp(param);
            var selectCount = FileCollection.Count(x => x.IsSelected && x.IsImage);
            foreach (var item in this.FileCollection)
            {
                item.SelectCount = selectCount;
            }
        }

        /// <summary>
        /// Makes the IsSelected flags match CurrentFiles exactly. Every row is cleared first, and
        /// then only the picked rows are set again.
        /// </summary>
        void MouseUp(EventCommandParameter obj)
        {
            foreach (var item in this.FileCollection)
            {
                item.IsSelected = false;
            }
            //多项选中
            foreach (var item in this.CurrentFiles)
            {
                item.IsSelected = true;
            }
            //文件选中数量
            int selectCount = FileCollection.Count(x => x.IsSelected && x.IsImage);
            foreach (var item in this.FileCollection)
            {
                item.SelectCount = selectCount;
            }
        }
        /// <summary>
        /// 隐藏
        /// </summary>
        /// <param name="obj"></param>
        private void Hidden(EventCommandParameter obj)
        {
            // The service receives the whole view model and decides what hiding changes.
            OCRFolderViewModelService.Hidden(this);
        }

        /// <summary>
        /// 卸载时
        /// </summary>
        /// <param name="obj"></param>
        private void UnLoad(EventCommandParameter obj)
        {
            // Clearing isOpen makes FolderAddNewItem ignore later events. The emptied collection
            // is filled again by the next Load.
            isOpen = false;
            FileCollection.Clear();
        }
        #endregion

        #region 语言改变处理

        protected override void RegisterLanguageHandle()
        {
            // Each string is read with the Dictionary indexer, so a key missing from the current
            // package throws KeyNotFoundException. "FILEOPENKEY" feeds both OpenTips and
            // FileOpenText.
            Dictionary<string, string> package = LanguageHelper.CurrentPackage;
            OpenName = package["OPENFOLDERKEY"];
            OpenTips = package["FILEOPENKEY"];
            ChooseName = package["CHOICEFOLDERKEY"];
            ChooseTips = package["CHOICEKEY"];
            ImportName = LanguageHelper.CurrentPackage["IMPORTKEY"];
            SelectAllText = package["Key_TempFileView_SelectAll"];
            UnSelectAllText = package["Key_TempFileView_UnSelectAll"];
            ProcessDeleteText = package["Key_Remove"];
            FileOpenText = package["FILEOPENKEY"];
            FileCopyText = package["FILECOPYKEY"];
            FileRenameText = package["FILERENAMEKEY"];
            FileDeleteText = package["FILEDELETEKEY"];
            AttributeText = package["FILEATTRIBUTEKEY"];
        }

        #endregion

        /// <summary>
        /// 设置当前地址
        /// </summary>
        private void SetCurrentPath()
        {
            // Uses the first non-empty start parameter. For example, parameters {"", "<folder>"}
            // give "<folder>". With no parameters, or only empty ones, the saved default path is
            // used instead.
            if (App.StartParamters != null)
            {
                string result = null;
                foreach (string str in App.StartParamters)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        result = str;
                        break;
                    }
                }
                if (!string.IsNullOrEmpty(result))
                {
                    try
                    {
                        //判断文件夹是否存在，不存在就创建
                        if (!System.IO.Directory.Exists(result))
                        {
                            // CreateDirectory also creates any missing parent folders. Any
                            // exception from the check or the creation, such as a malformed path
                            // or denied access, falls back to the default path.
                            System.IO.Directory.CreateDirectory(result);
                        }
                        CurrentPath = result;
                    }
                    catch (Exception)
                    {
                        //创建文件夹失败，就选择默认的路径
                        SetDefaultCurrentPath();
                    }
                }
                else
                    SetDefaultCurrentPath();
            }
            else
            {
                // Covers the case where App.StartParamters is null, which GetOutPathIsNull also
                // treats as "no output path given".
                SetDefaultCurrentPath();
            }
        }

        /// <summary>
        /// 设置默认路径
        /// </summary>
        private void SetDefaultCurrentPath()
        {
            // The saved "OCR_Path" value is kept only if that folder still exists.
            // Directory.Exists returns false for a null or empty value, so a missing setting also
            // falls through to the fallback.
            CurrentPath = LastSettingHelper.ReadValue<string>("OCR_Path");
            if (!System.IO.Directory.Exists(CurrentPath)) //路径不存在
            {
                // SpecialFolder.Personal resolves to the user's Documents folder. The subfolder is
                // named after App.SoftwareModel.Soft_Name and is created when it is absent.
                if (!System.IO.Directory.Exists(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), App.SoftwareModel.Soft_Name)))
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), App.SoftwareModel.Soft_Name)); //文档/相机小店
                }
                CurrentPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), App.SoftwareModel.Soft_Name); //文档/相机小店
            }
        }

        /// <summary>
        /// 文件夹加载新的图片后，将改图片展示出来
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FolderAddNewItem(object sender, FolderAddItemEventArg e)
        {
            // Reports of new or changed files from other views arrive here. They are dropped while
            // this pane is unloaded.
            if (!isOpen)
                return; // 如果 OCR 页面 没有打开 则不处理
            if (!string.IsNullOrEmpty(e.ItemPath))
            {
                // Only files that sit directly in CurrentPath are accepted. Any other folder, as
                // returned by PathHelper.GetDirByFullPath, ends the handler.
                string dir = PathHelper.GetDirByFullPath(e.ItemPath);
                if (dir != CurrentPath)
                {
                    return;
                }
                // A path already listed is replaced rather than duplicated. The old row is
                // removed, and a new row with the new ItemKey is appended at the end of the list.
                // IsImage is carried over but IsProcessing is not, CurrentFile is left unchanged,
                // and no output path event is raised.
                var preview = FileCollection.FirstOrDefault(x => x.Path == e.ItemPath) as OCRFolderPreviewModel;
                if (preview != null)
                {
                    FileCollection.Remove(preview);
                    // Clears the icon converter's entry for this path before the replacement row
                    // is added, so the row is not paired with the value stored for the old one.
                    Converters.FileToIconConverter.GetInstance().DeleteValue(preview.Path);
                    FileCollection.Add(new OCRFolderPreviewModel()
                    {
                        FolderPreviewItemKey = e.ItemKey,
                        Path = preview.Path,
                        IsImage = preview.IsImage,
                        Name = PathHelper.GetFileNameByFullPath(preview.Path)
                    });
                    return;
                }
            }

            // Reached for a path not yet listed, and also when ItemPath is null or empty. In that
            // case a row with no path and no name is added.
            OCRFolderPreviewModel model = new OCRFolderPreviewModel();
            model.FolderPreviewItemKey = e.ItemKey;
            model.IsImage = e.IsImage;
            model.IsProcessing = e.IsProcess;
            model.Path = e.ItemPath;
            if (!string.IsNullOrEmpty(e.ItemPath))
            {
                model.Name = PathHelper.GetFileNameByFullPath(e.ItemPath);
            }
            FileCollection.Add(model);
            // Assigning CurrentFile runs its setter. That setter recomputes IsImage, loads the
            // file attributes and publishes the selection change for the new row.
            CurrentFile = model;

            // Subscribers are told the current output folder only when the sender asked for it
            // with IsAddAndUpdateNumber.
            if (e.IsAddAndUpdateNumber)
            {
                EventAggregator<OCROutputPathChangedEventArg>.Instance.Publish(null, new OCROutputPathChangedEventArg() { CurrentPath = CurrentPath });
            }
        }

        /// <summary>
        /// 文件夹更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArg"></param>
        public void FolderUpdate(object sender, OCRFolderUpdateEventArg eventArg)
        {
            // Looks up the row by exact path. An update for a path that is not listed is ignored.
            OCRFolderPreviewModel model = FileCollection.FirstOrDefault(x => x.Path == eventArg.ImagePath) as OCRFolderPreviewModel;
            if (model == null)
            {
                return;
            }
            // Removing the row and inserting it back at the same index makes the
            // ObservableCollection raise Remove and Add notifications, so bound views redraw that
            // row. For example, a row at index 3 goes back to index 3.
            var currentIndex = FileCollection.IndexOf(model);
            FileCollection.Remove(model);
            FileCollection.Insert(currentIndex, model);
        }

        /// <summary>
        /// 控件加载完成后处理
        /// </summary>
        /// <param name="param"></param>
        private void Load(EventCommandParameter param)
        {
            // isOpen is set before the images are loaded, so folder-add events that arrive during
            // loading are already accepted. UpdateSelectButton then runs against the freshly
            // loaded rows.
            isOpen = true;
            OCRFolderViewModelService.LoadImages(this);
            this.UpdateSelectButton();
        }

        /// <summary>
        /// 全不选
        /// </summary>
        /// <param name="param"></param>
        private void UnSelectAll(EventCommandParameter param)
        {
            // Clears every row's flag, drops CurrentFile to null, which publishes a null
            // selection, and empties CurrentFiles. It then shows the select-all button, disables
            // import and resets every row's SelectCount to 0.
            foreach (var item in this.FileCollection)
            {
                item.IsSelected = false;
            }
            this.CurrentFile = null;
            this.CurrentFiles.Clear();
            this.UnSelectAllCheckVisible = Visibility.Collapsed;
            this.SelectAllCheckVisible = Visibility.Visible;
            this.ImprotIsEnable = false;
            foreach (var item in this.FileCollection)
            {
                item.SelectCount = 0;
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="param"></param>
        private void SelectAll(EventCommandParameter param)
        {
            // Each row's type is checked again with FileTypeHelper. Only rows of type Picture are
            // flagged and added to CurrentFiles, and every other row ends up unselected.
            this.CurrentFiles.Clear();
            foreach (var item in this.FileCollection)
            {
                if (item.IsSelected)
                {
                    item.IsSelected = false;
                }

                // This check overwrites IsImage, which elsewhere comes from
                // OCRFileHelper.CheckIsImage, so the two helpers decide which rows count as images
                // at different times.
                FileTypeEnum fileType = FileTypeHelper.CheckFileType(item.Path);
                item.IsImage = fileType == FileTypeEnum.Picture;
                if (item.IsImage)
                {
                    item.IsSelected = true;
                    // Items are appended to CurrentFiles, which is cleared before the loop. CurSelectCount
                    // counts entries in CurrentFiles, while the per-row SelectCount below counts
                    // rows in FileCollection.
                    this.CurrentFiles.Add(item);
                }
            }
            // These buttons and ImprotIsEnable are set even when no row was a picture. In that
            // case the unselect-all button shows with CurSelectCount 0.
            this.UnSelectAllCheckVisible = Visibility.Visible;
            this.SelectAllCheckVisible = Visibility.Collapsed;
            this.ImprotIsEnable = true;
            CurSelectCount = CurrentFiles.Count(x => x.IsSelected && x.IsImage);
            //文件选中数量
            int selectCount = FileCollection.Count(x => x.IsSelected && x.IsImage);
            foreach (var item in this.FileCollection)
            {
                item.SelectCount = selectCount;
            }
        }

        /// <summary>
        /// 重命名完成
        /// </summary>
        /// <param name="obj"></param>
        private void RenameCompleted(EventCommandParameter obj)
        {
            // The service receives only CurrentFile, which is the row that RenameFile made
            // editable.
            OCRFolderViewModelService.RenameCompleted(this.CurrentFile);
        }

        /// <summary>
        /// 编辑键按下
        /// </summary>
        /// <param name="obj"></param>
        private void EnterKey(EventCommandParameter obj)
        {
            // Moves keyboard focus to the next focusable element. Nothing happens when the focused
            // element is not a UIElement.
            TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
            UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
            if (keyboardFocus != null)
            {
                keyboardFocus.MoveFocus(request);
            }
        }

        /// <summary>
        /// 文件选择变化时触发
        /// </summary>
        /// <param name="param"></param>
        private void ListSelectedChanged(EventCommandParameter param)
        {
            // Runs only when the event arguments are SelectionChangedEventArgs and the sender is a
            // ListView. Anything else returns without touching the selection state.
            SelectionChangedEventArgs ex = param.EventArgs as SelectionChangedEventArgs;
            if (ex == null)
            {
                return;
            }
            IList items = ex.AddedItems;
            ListView view = param.Sender as ListView;
            if (view == null)
            {
                return;
            }
            if (view.Items.Count > 0 && items.Count > 0)
            {
                // Scrolls to the last of the newly added items. For example, a shift-click that
                // adds three rows brings the third one into view. A pure deselection adds nothing
                // and does not scroll.
                object lastElem = items[items.Count - 1];

                int pos = view.Items.IndexOf(lastElem);
                if (pos >= 0)
                {
                    view.ScrollIntoView(view.Items[pos]);
                }
            }

            // CurrentFiles is rebuilt from scratch in SelectedItems order, so rows that were
            // deselected drop out.
            this.CurrentFiles.Clear();
            foreach (var item in view.SelectedItems)
            {
                this.CurrentFiles.Add(item as OCRFolderPreviewModel);
            }
            foreach (var item in CurrentFiles)
            {
                // IsImage is refreshed only for the picked rows, and this must happen before the
                // two update calls below, which read it.
                item.IsImage = OCRFileHelper.CheckIsImage(item.Path);
            }
            // Unlike SelectAll, this does not set the rows' IsSelected flags. The count in
            // UpdateSelectButton therefore sees only flags already synced by MouseUp or SetCursor.
            this.UpdateSelectButton();
            this.UpdateImportButton();
        }

        /// <summary>
        /// 更新选择按钮
        /// </summary>
        private void UpdateSelectButton()
        {
            // Compares the number of image files in the folder with the number of selected image
            // rows. For example, 5 against 5 shows the unselect-all button and 5 against 4 shows
            // select-all. With no images and nothing selected, 0 equals 0 and unselect-all is
            // shown.
            int fileCount = FileCollection.Count(x => OCRFileHelper.CheckIsImage(x.Path));
            int curCount = CurrentFiles.Count(x => x.IsSelected && x.IsImage);
            CurSelectCount = curCount;
            if (fileCount == curCount)
            {
                SelectAllCheckVisible = Visibility.Collapsed;
                UnSelectAllCheckVisible = Visibility.Visible;
            }
            else
            {
                SelectAllCheckVisible = Visibility.Visible;
                UnSelectAllCheckVisible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 更新导入按钮
        /// </summary>
        private void UpdateImportButton()
        {
            // Import is turned off as soon as any picked row is not an image. With an empty
            // CurrentFiles, Any returns false and import is turned on.
            if (CurrentFiles.Any(o => o.IsImage == false))
            {
                this.ImprotIsEnable = false;
            }
            else
            {
                this.ImprotIsEnable = true;
            }
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="param"></param>
        private void OpenFileForMenu(EventCommandParameter param)
        {
            // Opens only the first picked row, even when several are selected.
            if (this.CurrentFiles != null && this.CurrentFiles.Count() > 0)
            {
                OCRFolderViewModelService.OpenFile(this.CurrentFiles[0].Path);
            }
        }

        /// <summary>
        /// 文件属性
        /// </summary>
        /// <param name="param"></param>
        private void Attribute(EventCommandParameter param)
        {
            if (this.CurrentFiles != null && this.CurrentFiles.Count() > 0)
            {
                // The whole selection is passed, so the service can show attributes for more than
                // one file.
                OCRFolderViewModelService.Attribute(this.CurrentFiles);
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="param"></param>
        private void DeleteFile(EventCommandParameter param)
        {
            if (this.CurrentFiles != null && this.CurrentFiles.Count() > 0)
            {
                // The service receives the view model itself, which gives it access to both
                // FileCollection and CurrentFiles.
                OCRFolderViewModelService.DeleteFile(this);
            }
        }

        /// <summary>
        /// 重命名文件
        /// </summary>
        /// <param name="param"></param>
        private void RenameFile(EventCommandParameter param)
        {
            // Rename works on the single CurrentFile, not on CurrentFiles. The edit is committed
            // later through RenameCompletedCommand.
            this.CurrentFile.IsEditable = true;
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="param"></param>
        private void CopyFile(EventCommandParameter param)
        {
            if (this.CurrentFiles != null && this.CurrentFiles.Count() > 0)
            {
                // The service receives the live CurrentFiles collection, not a copy.
                OCRFolderViewModelService.CopyFile(this.CurrentFiles);
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="param"></param>
        private void Import(EventCommandParameter param)
        {
            // The import list is built from the rows' IsSelected flags in FileCollection, not from
            // CurrentFiles. ToList takes a snapshot at publish time.
            EventAggregator<OCRImportEventArg>.Instance.Publish(null, new OCRImportEventArg()
            {
                FolderPrviewModels = this.FileCollection.Where(o => o.IsSelected).ToList()
            });
        }
        /// <summary>
        /// 双击 打开
        /// </summary>
        /// <param name="param"></param>
        private void MouseDoubleClick(EventCommandParameter param)
        {
            // Opens the file only on a click whose ClickCount is exactly 2. It opens CurrentFile,
            // which is the row the first click selected.
            if ((param.EventArgs as MouseButtonEventArgs).ClickCount == 2)
            {
                OCRFolderViewModelService.OpenFile(CurrentFile.Path);
            }
        }
        /// <summary>
        /// 获取输出路径是否为空
        /// </summary>
        /// <returns></returns>
        private bool GetOutPathIsNull()
        {
            // Scans the start parameters the same way SetCurrentPath does. It returns true when
            // there is no non-empty parameter, meaning the folder did not come from the command
            // line.
            string result = null;
            if (App.StartParamters == null)
            {
                return true;
            }
            foreach (string str in App.StartParamters)
            {
                if (!string.IsNullOrEmpty(str))
                {
                    result = str;
                    break;
                }
            }
            if (string.IsNullOrEmpty(result))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 写入最后设置
        /// </summary>
        public void WriteLastSetting()
        {
            // The folder is saved as the next default only when it was not given as a start
            // parameter, so a folder passed on one launch does not replace the stored "OCR_Path".
            if (!GetOutPathIsNull())
                return;
            LastSettingHelper.WriteValue("OCR_Path", CurrentPath);
        }
    }
}
