/*
 * Holds the state and commands behind a WPF window that builds one output file from an ordered
 * list of input files. InitializedModel takes the caller's files and numbers them from 1. It also
 * picks the matching output format option and derives a default output file name from the current
 * path and the service model's naming settings. Inserting, removing, reordering, path switching,
 * generation, loading, format changes and window actions are bound commands whose handlers are
 * static methods of PDFCreatingToolViewModelService. RegisterLanguageHandle fills every label and
 * format display name from the active language package and reads the format options that
 * InitializedAttribute sets up, so that setup has to happen first.
 */
using System;
using System.IO;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using System.Linq;
using SoltaRix.Helpers;
using SoltaRix.ViewModels.Services.SubWindows;
using SoltaRix.Models.Services;
using LanleVel.MVVM.Framework;
using SoltaRix.Services.Navigation;
using SoltaRix.Enums;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.HeaderBar;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.Services;
using SoltaRix.Models.FolderView;

namespace SoltaRix.ViewModels.SubWindows
{
    /// <summary>
    /// PDF主题窗体视图模型
    /// </summary>
    public class PDFCreatingToolViewModel : BaseViewModel
    {
        #region  属性

        /// <summary>
        /// 最大化还原按钮是否可见
        /// </summary>
        private Visibility normalSizeButtonVisibility;

        /// <summary>
        /// 最大化按钮是否可见
        /// </summary>
        private Visibility maxSizeButtonVisibility = Visibility.Collapsed;

        /// <summary>
        /// 标头栏视图模型
        /// </summary>
        private HeaderBarViewModel headerViewModel;

        /// <summary>
        /// 组件提示文本
        /// </summary>
        private string fileRepeatText;
        /// <summary>
        /// Like fileRepeatText above, each of these label fields is assigned in
        /// RegisterLanguageHandle from the current language package, so the text follows the active
        /// UI language.
        /// </summary>
        private string filePreviewText;
        private string fileNumberText;
        private string filePathText;
        private string insertText;
        private string removeText;
        private string moveUpText;
        private string moveDownText;
        private string moveTopText;
        private string moveBottomText;
        private string pdfSizeText;
        private string storePathText;
        private string choiceText;
        private string fileNameText;
        private string generatePDFText;
        /// <summary>
        /// These two labels are read from LanguageHelper.CurrentPackage rather than from the
        /// Package dictionary that supplies the labels above.
        /// </summary>
        private string outputFormatName;
        private string languageName;

        /// <summary>
        /// 当前选中的输出格式
        /// </summary>
        private OutputFormatOptionModel outputFormat;
        /// <summary>
        /// 是否启用语言下拉列表
        /// </summary>
        private bool languageCmbEnabled;

        /// <summary>
        /// 批量PDF操作质量等级控件是否可用
        /// </summary>
        private bool qualityEnable;

        /// <summary>
        /// 最大化还原按钮是否可见
        /// </summary>
        public Visibility NormalSizeButtonVisibility
        {
            // The default value of Visibility is Visible, so the restore button starts shown while
            // the maximize button starts collapsed; the two fields are meant to be switched as a
            // pair.
            get { return normalSizeButtonVisibility; }
            set
            {
                normalSizeButtonVisibility = value;
                // The string passed here must equal the property name exactly, or bound controls
                // will not refresh. The same rule holds for every setter in this class that raises
                // PropertyChanged.
                RaisePropertyChanged("NormalSizeButtonVisibility");
            }
        }

        /// <summary>
        /// 最大化按钮是否可见
        /// </summary>
        public Visibility MaxSizeButtonVisibility
        {
            get { return maxSizeButtonVisibility; }
            set
            {
                maxSizeButtonVisibility = value;
                RaisePropertyChanged("MaxSizeButtonVisibility");
            }
        }

        /// <summary>
        /// 标头栏视图模型
        /// </summary>
        public HeaderBarViewModel HeaderViewModel
        {
            // The header bar view model is only stored and announced here; nothing in this class
            // assigns it.
            get { return headerViewModel; }
            set
            {
                headerViewModel = value;
                RaisePropertyChanged("HeaderViewModel");
            }
        }

        /// <summary>
        /// Text for the repeated-insert message, taken from its own language key in
        /// RegisterLanguageHandle.
        /// </summary>
        public string FileRepeatText
        {
            get { return fileRepeatText; }
            set
            {
                fileRepeatText = value;
                RaisePropertyChanged("FileRepeatText");
            }
        }

        public string FilePreviewText
        {
            get { return filePreviewText; }
            set
            {
                filePreviewText = value;
                RaisePropertyChanged("FilePreviewText");
            }
        }

        public string FileNumberText
        {
            get { return fileNumberText; }
            set
            {
                fileNumberText = value;
                RaisePropertyChanged("FileNumberText");
            }
        }

        public string FilePathText
        {
            get { return filePathText; }
            set
            {
                filePathText = value;
                RaisePropertyChanged("FilePathText");
            }
        }

        public string InsertText
        {
            get { return insertText; }
            set
            {
                insertText = value;
                RaisePropertyChanged("InsertText");
            }
        }

        public string RemoveText
        {
            get { return removeText; }
            set
            {
                removeText = value;
                RaisePropertyChanged("RemoveText");
            }
        }

        public string MoveUpText
        {
            get { return moveUpText; }
            set
            {
                moveUpText = value;
                RaisePropertyChanged("MoveUpText");
            }
        }

        public string MoveDownText
        {
            get { return moveDownText; }
            set
            {
                moveDownText = value;
                RaisePropertyChanged("MoveDownText");
            }
        }

        public string MoveTopText
        {
            get { return moveTopText; }
            set
            {
                moveTopText = value;
                RaisePropertyChanged("MoveTopText");
            }
        }

        public string MoveBottomText
        {
            get { return moveBottomText; }
            set
            {
                moveBottomText = value;
                RaisePropertyChanged("MoveBottomText");
            }
        }

        /// <summary>
        /// Label for the output size choice; the three choice captions themselves are in SmallSize,
        /// MiddleSize and LargeSize.
        /// </summary>
        public string PDFSizeText
        {
            get { return pdfSizeText; }
            set
            {
                pdfSizeText = value;
                RaisePropertyChanged("PDFSizeText");
            }
        }

        public string StorePathText
        {
            get { return storePathText; }
            set
            {
                storePathText = value;
                RaisePropertyChanged("StorePathText");
            }
        }

        public string ChoiceText
        {
            get { return choiceText; }
            set
            {
                choiceText = value;
                RaisePropertyChanged("ChoiceText");
            }
        }

        public string FileNameText
        {
            get { return fileNameText; }
            set
            {
                fileNameText = value;
                RaisePropertyChanged("FileNameText");
            }
        }

        public string GeneratePDFText
        {
            get { return generatePDFText; }
            set
            {
                generatePDFText = value;
                RaisePropertyChanged("GeneratePDFText");
            }
        }

        public string OutputFormatName
        {
            get { return outputFormatName; }
            set
            {
                outputFormatName = value;
                RaisePropertyChanged("OutputFormatName");
            }
        }

        public string LanguageName
        {
            get { return languageName; }
            set
            {
                languageName = value;
                RaisePropertyChanged("LanguageName");
            }
        }

        /// <summary>
        /// 当前选中的输出格式
        /// </summary>
        public OutputFormatOptionModel OutputFormat
        {
            get { return outputFormat; }
            set
            {
                // Assigning the option that is already selected returns early, so no
                // PropertyChanged is raised. Bound selectors are then not re-notified when
                // InitializedModel picks the same format again.
                if (outputFormat == value)
                {
                    return;
                }
                outputFormat = value;
                RaisePropertyChanged("OutputFormat");
            }
        }

        /// <summary>
        /// 是否启用语言下拉列表
        /// </summary>
        public bool LanguageCmbEnabled
        {
            // Bound enabled flag for the language drop-down; the value is written from outside,
            // while this class only stores and announces it.
            get { return languageCmbEnabled; }
            set
            {
                languageCmbEnabled = value;
                RaisePropertyChanged("LanguageCmbEnabled");
            }
        }

        /// <summary>
        /// 批量PDF操作质量等级控件是否可用
        /// </summary>
        public bool QualityEnable
        {
            // Bound enabled flag for the quality control; like LanguageCmbEnabled, its value is
            // set from outside this class.
            get { return qualityEnable; }
            set
            {
                qualityEnable = value;
                RaisePropertyChanged("QualityEnable");
            }
        }

        #region 命令绑定
        /// <summary>
        /// 插入文件命令
        /// </summary>
        public ICommand InsertCommand { get; set; }

        /// <summary>
        /// 删除文件命令
        /// </summary>
        public ICommand RemoveCommand { get; set; }

        /// <summary>
        /// 上移文件命令
        /// </summary>
        public ICommand MoveUpCommand { get; set; }

        /// <summary>
        /// 下移文件命令
        /// </summary>
        public ICommand MoveDownCommand { get; set; }

        /// <summary>
        /// 文件列表头部命令
        /// </summary>
        public ICommand TopCommand { get; set; }

        /// <summary>
        /// 文件列表尾部命令
        /// </summary>
        public ICommand BottomCommand { get; set; }

        /// <summary>
        /// 文件路径切换命令
        /// </summary>
        public ICommand SwitchPathCommand { get; set; }

        /// <summary>
        /// 窗口浏览相关命令
        /// </summary>
        public ICommand MaxSizeCommand { get; set; }
        public ICommand MinSizeCommand { get; set; }

        public ICommand CloseCommand { get; set; }

        public ICommand MouseLeftButtonDownCommand { get; set; }

        /// <summary>
        /// 确定生成文件命令
        /// </summary>
        public ICommand ConfirmCommand { get; set; }

        /// <summary>
        /// 窗口关闭事件命令
        /// </summary>
        public ICommand ClosedCommand { get; set; }
        /// <summary>
        /// 加载事件
        /// </summary>
        public ICommand LoadCommand { get; set; }
        /// <summary>
        /// 输出文件格式改变命令
        /// </summary>
        public ICommand OutputFormatChangedCommand { get; set; }
        /// <summary>
        /// 选中展示文件框命令
        /// </summary>
        public ICommand SelectedFileCommand { get; set; }

        /// <summary>
        /// 取消选中展示文件框命令
        /// </summary>
        public ICommand UnSelectedFileCommand { get; set; }
        #endregion

        /// <summary>
        /// This is a plain auto-property, so replacing the collection raises no PropertyChanged.
        /// Bindings see only changes made inside the existing collection.
        /// </summary>
        public ObservableCollection<LanguageOptionModel> LanguageOptionModels { get; set; }

        /// <summary>
        /// 当前选中的语言
        /// </summary>
        private LanguageOptionModel selectLanguageOption;
        /// <summary>
        /// Holds the entry chosen from LanguageOptionModels; the setter raises PropertyChanged
        /// without checking for an unchanged value.
        /// </summary>
        public LanguageOptionModel SelectLanguageOption
        {
            get { return selectLanguageOption; }
            set
            {
                selectLanguageOption = value;
                RaisePropertyChanged("SelectLanguageOption");
            }
        }
        /// <summary>
        /// 输出格式下拉列表集合
        /// </summary>
        private ObservableCollection<OutputFormatOptionModel> outputFormatOptionModel;
        /// <summary>
        /// Filled by PDFCreatingToolViewModelService.InitailizedOutputFormat during
        /// InitializedAttribute. InitializedModel searches it for the requested format, and
        /// RegisterLanguageHandle rewrites each entry's DisplayName.
        /// </summary>
        public ObservableCollection<OutputFormatOptionModel> OutputFormatOptionModels
        {
            get { return outputFormatOptionModel; }
            set
            {
                outputFormatOptionModel = value;
                RaisePropertyChanged("OutputFormatOptionModels");
            }
        }

        /// <summary>
        /// 文件集合
        /// </summary>
        private ObservableCollection<FileModel> fileCollection;

        /// <summary>
        /// 当前显示出来的文件集合
        /// </summary>
        private ObservableCollection<FileModel> currentFiles = new ObservableCollection<FileModel>();

        /// <summary>
        /// 当前选择的文件
        /// </summary>
        private FileModel currentFile;

        /// <summary>
        /// 当前路径
        /// </summary>
        private string currentPath;

        /// <summary>
        /// 保存的文件名
        /// </summary>
        private string fileName;

        /// <summary>
        /// 服务参数模型
        /// </summary>
        private ServiceModel serviceModel = new ServiceModel();

        /// <summary>
        /// 小尺寸标志
        /// </summary>
        private string smallSize;

        /// <summary>
        /// 中号尺寸标志
        /// </summary>
        private string middleSize;

        /// <summary>
        /// 大尺寸标志
        /// </summary>
        private string largeSize;

        /// <summary>
        /// 文件集合
        /// </summary>
        public ObservableCollection<FileModel> FileCollection
        {
            // This stays null until InitializedAttribute assigns a new collection.
            // InitializedModel, CreateNewFileName and the command can-execute checks all read it,
            // so it must exist before any of them run.
            get { return fileCollection; }

            set
            {
                fileCollection = value;
                RaisePropertyChanged("FileCollection");
            }
        }

        /// <summary>
        /// Starts as an empty collection from its field initializer and is separate from
        /// FileCollection.
        /// </summary>
        public ObservableCollection<FileModel> CurrentFiles
        {
            get { return currentFiles; }
            set
            {
                currentFiles = value;
                RaisePropertyChanged("CurrentFiles");
            }
        }

        /// <summary>
        /// 当前选中的文件
        /// </summary>
        public FileModel CurrentFile
        {
            // The can-execute checks locate this file in FileCollection with IndexOf. A file that
            // is not in the list, or a null value, yields -1.
            get { return currentFile; }

            set
            {
                currentFile = value;
                RaisePropertyChanged("CurrentFile");
            }
        }

        /// <summary>
        /// 文件存储路径
        /// </summary>
        public string CurrentPath
        {
            // This is the temp folder until InitializedModel passes a path. CreateNewFileName
            // combines it into FileName, except under ORIGINAL_NAME with a non-empty list.
            get { return currentPath; }

            set
            {
                currentPath = value;
                RaisePropertyChanged("CurrentPath");
            }
        }

        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName
        {
            // Full path of the output file, rebuilt each time CreateNewFileName runs.
            get { return fileName; }

            set
            {
                fileName = value;
                RaisePropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Exposes the service parameters built in InitializedModel. CreateNewFileName reads the
        /// name prefix and name format from its OutputInfo, and this setter raises no change
        /// notification.
        /// </summary>
        public ServiceModel ServiceModel
        {
            get
            {
                return serviceModel;
            }

            set
            {
                serviceModel = value;
            }
        }

        /// <summary>
        /// SmallSize, MiddleSize and LargeSize are caption texts loaded from the language package,
        /// not numeric sizes.
        /// </summary>
        public string SmallSize
        {
            get { return smallSize; }

            set
            {
                smallSize = value;
                RaisePropertyChanged("SmallSize");
            }
        }

        public string MiddleSize
        {
            get { return middleSize; }

            set
            {
                middleSize = value;
                RaisePropertyChanged("MiddleSize");
            }
        }

        public string LargeSize
        {
            get { return largeSize; }

            set
            {
                largeSize = value;
                RaisePropertyChanged("LargeSize");
            }
        }

        /// <summary>
        /// 生成图片的质量等级
        /// </summary>
        private int quality = 100;

        /// <summary>
        /// 生成图片的质量等级
        /// </summary>
        public int Quality
        {
            // Starts at 100 from the field initializer; the setter stores any value without range
            // checking.
            get { return quality; }

            set
            {
                quality = value;
                RaisePropertyChanged("Quality");
            }
        }

        private bool canIndex;

        public bool CanIndex
        {
            get { return canIndex; }

            set
            {
                canIndex = value;
                RaisePropertyChanged("CanIndex");
            }

        }
        #endregion  属性

        #region 方法

        /// <summary>
        /// 实例化模型
        /// </summary>
        /// <param name="localnavigation">导航视图模型</param>
        /// <param name="observableCollection">文件集合</param>
        public void InitializedModel(BaseNavigationViewModel localnavigation,
            ObservableCollection<FolderPreviewModel> observableCollection, string currentPath, OutputFormatEnum outputFormat)
        {
            // Builds a fresh service model from the navigation, its parameter and its toolbar
            // parameter. The last argument is an empty string.
            this.serviceModel = IocContainer.Resolve<IServiceModelFactory>()
                .CreateServiceModel(localnavigation.Navigation, localnavigation.NavigationParameter,
                localnavigation.ToolBarParameter, "");

            //转换回备份的参数
            if (!localnavigation.UpdateServiceModel(ref serviceModel))
            {
                // If restoring the backed-up parameters fails, the method stops here. The service
                // model built above stays assigned, but the file list, path, selection, format and
                // file name keep their previous state.
                return;
            }

            // Numbering restarts at 1 on every call. Three incoming files get FileNumber 1, 2 and
            // 3, overwriting whatever numbers they carried.
            int newFileNumber = 1;
            // Clearing first means repeated calls replace the list rather than append to it.
            FileCollection.Clear();
            //更新文件序号
            foreach (FolderPreviewModel file in observableCollection)
            { 
                file.FileNumber = newFileNumber;
                // FileNumber is assigned on the foreach variable, which only compiles for a
                // reference type. So the same objects are added, and the caller's collection sees
                // the new numbers too.
                FileCollection.Add(file);
                newFileNumber++;
            }

            // The path is set before CreateNewFileName runs because that method combines
            // CurrentPath into the default name.
            this.CurrentPath = currentPath;         
            // Selects the first file, or null when the incoming collection is empty. In the empty
            // case the remove and move commands stay disabled.
            this.CurrentFile = this.FileCollection.FirstOrDefault();
            // This is null when no option has a matching OutputFormatMode. The format passed on to
            // CreateNewFileName is still the enum argument, not this option.
            this.OutputFormat = OutputFormatOptionModels.FirstOrDefault(x => x.OutputFormatMode == outputFormat);
            //根据选择的格式来决定新建文件的扩展名
            CreateNewFileName(outputFormat);
            //① 根据文件类型状态来决定控件是否可用
            PDFCreatingToolViewModelService.UpdateControlIsEnabled(this);
        }

        /// <summary>
        /// 根据输出文件的格式来创建一个新的文件名称
        /// </summary>
        /// <param name="outputFormat">输出格式</param>
        public void CreateNewFileName(OutputFormatEnum outputFormat)
        {
            // The extension is looked up through the container by output format, with false as the
            // second argument.
            string extensionName = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(outputFormat,false);
            // Prefix and name format come from the service model, so InitializedModel must assign
            // serviceModel before calling this method.
            string prefix = this.ServiceModel.OutputInfo.Prefix;
            NameFormatEnum nameFormat = this.ServiceModel.OutputInfo.NameFormat;
            // Default name built from CurrentPath, prefix, name format, output format and
            // extension. The ORIGINAL_NAME branch below can replace it.
            FileName = PathHelper.CreateFileFullPath(CurrentPath, prefix, nameFormat, outputFormat, extensionName,false);
            //如果是原文件名,则需要从第一个文件中获取原文件名
            if (nameFormat == NameFormatEnum.ORIGINAL_NAME && FileCollection.Count > 0)
            {
                //获取第一个文件的文件夹
                string oldDirPath = Path.GetDirectoryName(FileCollection[0].Path);
                // Under ORIGINAL_NAME the name built above is replaced by the first file's own
                // name with the new extension, in that file's folder rather than CurrentPath. For
                // example, a first file at "D:\scans\page.jpg" with extension "pdf" gives
                // "D:\scans\page.pdf". With an empty list the name built above is kept.
                FileName = Path.Combine(oldDirPath, Path.GetFileNameWithoutExtension(FileCollection[0].Name) + "." + extensionName);
            }
        }

        /// <summary>
        /// 初始化模型中的字段
        /// </summary>
        protected override void InitializedAttribute()
        {
            //初始化文件集合
            this.FileCollection = new ObservableCollection<FileModel>();
            //设置文件存储路径为临时目录
            this.CurrentPath = Path.GetTempPath();
            //初始化输出格式下拉列表
            PDFCreatingToolViewModelService.InitailizedOutputFormat(this);
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // The four window commands share CanExcuteWindowCommand as their can-execute check,
            // while the remaining commands supply their own checks or none.
            MinSizeCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.MinSize, PDFCreatingToolViewModelService.CanExcuteWindowCommand);
            MaxSizeCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.MaxSize, PDFCreatingToolViewModelService.CanExcuteWindowCommand);
            CloseCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.Close, PDFCreatingToolViewModelService.CanExcuteWindowCommand);
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.MouseLeftButtonDown, PDFCreatingToolViewModelService.CanExcuteWindowCommand);
            //① 插入命令
            InsertCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.InsertCommand);
            //② 删除命令
            RemoveCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.RemoveCommand, args =>
            {
                // Removing needs a selection and a non-empty list. Insert, path switching,
                // generation, closing, loading, format change and file selection have no
                // can-execute check and are always enabled.
                return CurrentFile != null && FileCollection.Count > 0;
            });
            //③ 上移命令
            MoveUpCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.MoveUpCommand, args =>
            {
                // Moving up needs the selection to be below the top. With three files and index 0,
                // 0 > 0 is false, so the command is disabled; at index 1 it is enabled.
                return CurrentFile != null && FileCollection.IndexOf(CurrentFile) > 0;
            });
            //④ 下移命令
            MoveDownCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.MoveDownCommand, args =>
            {
                // Moving down needs the selection to be above the last slot. With three files,
                // index 2 gives 2 < 2, which is false and disables the command; index 1 gives 1 <
                // 2 and enables it.
                return CurrentFile != null && FileCollection.IndexOf(CurrentFile) < FileCollection.Count - 1;
            });
            //⑤ 置顶命令
            TopCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.TopCommand, args =>
            {
                // There is no explicit null test here. When CurrentFile is null, IndexOf returns
                // -1, so -1 > 0 keeps the command disabled.
                return FileCollection.IndexOf(CurrentFile) > 0;
            });
            //⑥ 置底命令
            BottomCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.BottomCommand, args =>
            {
                // Same condition as MoveDownCommand: moving to the bottom is offered only when the
                // selection is not already last.
                return CurrentFile != null && FileCollection.IndexOf(CurrentFile) < FileCollection.Count - 1;
            });
            //⑦ 切换路径命令
            SwitchPathCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.SwitchPathCommand);

            //⑧ 生成文件命令
            ConfirmCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.GenerateCommand);

            //⑨ 窗口关闭事件命令
            ClosedCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.ClosedCommand);

            //⑩ 加载窗体
            LoadCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.LoadCommand);

            //(11)输出格式改变命令
            OutputFormatChangedCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.OutputFormatChanged);
            //(12)文件点击命令
            SelectedFileCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.SelectedFile);
        }


        /// <summary>
        /// 注册语言处理
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            //更改成当前语言
            Dictionary<string, string> package = LanguageHelper.CurrentModel.Package;
            // Title is inherited from BaseViewModel. Package is a Dictionary, so its indexer
            // throws KeyNotFoundException if the active package lacks any of these keys.
            this.Title = package["FILECONVERSIONTOOL"];
            this.FilePreviewText = package["PICTUREPREVIEWKEY"];
            this.FileNumberText = package["PICTURENUMBERKEY"];
            this.FilePathText = package["PICTUREPATHKEY"];
            this.InsertText = package["INSERTKEY"];
            this.RemoveText = package["Key_Remove"];
            this.MoveUpText = package["MOVEUPKEY"];
            this.MoveDownText = package["MOVEDOWNKEY"];
            this.MoveTopText = package["MOVETOPKEY"];
            this.MoveBottomText = package["MOVEBOTTOMKEY"];
            this.PDFSizeText = package["Key_PDFCreatingToolDialog_PDFSize"];
            // Caption for the storage path row shown next to CurrentPath.
            this.StorePathText = package["SOTREPATHKEY"];

            // Caption for the button that picks a different storage path.
            this.ChoiceText = package["CHOICEKEY"];
            this.FileNameText = package["Key_PDFCreatingToolDialog_FileName"];
            // The generate button reuses the export setting's text key instead of a key of its
            // own.
            this.GeneratePDFText = package["Key_ExportSetting_Export"];
            this.FileRepeatText = package["FILEREPEATINSERTERRORKEY"];

            // Captions for the three size choices, refreshed with the other labels whenever the
            // language handler runs.
            this.SmallSize = package["SMALLSIZEKEY"];
            this.MiddleSize = package["MIDDLESIZEKEY"];
            this.LargeSize = package["LARGESIZEKEY"];
            //语言文字
            this.LanguageName = LanguageHelper.CurrentPackage["Key_Language"];
            //输出格式文字
            this.OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            //处理输出格式文字的语言
            foreach (OutputFormatOptionModel item in OutputFormatOptionModels)
            {
                // Format options with a language key are translated, while those without one fall
                // back to the enum name.
                if (!string.IsNullOrEmpty(item.DisplayKey))
                {
                    // CurrentPackage is indexed directly, so each DisplayKey must exist in the
                    // active package.
                    item.DisplayName = LanguageHelper.CurrentPackage[item.DisplayKey];
                }
                else 
                {
                    //没有语言键时，显示格式的原始名称
                    item.DisplayName = item.OutputFormatMode.ToString();
                }
            }
            //根据程序语言更改生成的工具的语言种类
            PDFCreatingToolViewModelService.InitailizedLanguageOption(this);
        }

        #endregion 方法
    }
}
