/*
 * Drives stop-motion capture: it counts shots reported through aggregator events, keeps the
 * captured image files in a horizontal file list, and turns them into a video. A new shot (event
 * Type 0) adds its image to the list, enables export and locks device and resolution changes. A
 * count update (Type 1) with zero frames undoes those changes. Export runs ExportConfirm's modal
 * dialog, then Export, which builds the output path, publishes a placeholder folder item and calls
 * StopMotionExport. StopMotionExport shows a progress window, hands the file list to VRecordHelper
 * and, on completion, deletes the source images, resets the counters and runs the caller's
 * callback. The isStopMotionExporting flag keeps exports from overlapping.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Enums.SubWindows;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Record;
using SoltaRix.Models.FolderView;
using SoltaRix.Models.Services;
using SoltaRix.Models.Visualizer;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.Views.SubWindows.CustomMessage;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using SoltaRix.Services.Navigation;
using System.IO;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels.NavigationBar;
using System.Collections.Generic;
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using System.Threading.Tasks;

namespace SoltaRix.ViewModels.Visualizer
{
    public class StopMotionViewModel : BaseViewModel
    {
        #region Members

        /// <summary>
        /// Filled by CreateFPSModels with the frame-rate choices offered for export.
        /// </summary>
        private ObservableCollection<FPSModel> fPSModels = new ObservableCollection<FPSModel>();

        #region Additional
        private FPSModel currentFPS;

        private string imagePath;

        private string shotCountText;

        private Visibility countVisible = Visibility.Collapsed;

        private Visibility imageVisible = Visibility.Collapsed;

        private int shotCount;

        private string currentIndexText;

        private int currentIndex;

        private HorFileListViewModel fileListViewModel;

        private Visibility visible = Visibility.Collapsed;

        private string exportTitle;

        private string exportTip;

        private string fpsText;

        private string exportText;

        private string cancelText;

        private double imageWidth;

        private double imageHeight;

        private double imageXLocaltion;

        private double imageYLocaltion;

        private Stretch backImageStretch = Stretch.UniformToFill;

        #endregion

        #endregion

        #region Attribute
        #region Common
        

        public FPSModel CurrentFPS
        {
            get { return currentFPS; }
            set
            {
                currentFPS = value;
                RaisePropertyChanged("CurrentFPS");
            }
        }

        public ObservableCollection<FPSModel> FPSModels
        {
            get { return fPSModels; }
            set
            {
                fPSModels = value;
                RaisePropertyChanged("FPSModels");
            }
        }

        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                RaisePropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// 对拍－第<paramref name="ShotCount"/>张
        /// </summary>
        public string ShotCountText
        {
            get { return shotCountText; }
            set
            {
                shotCountText = value;

                RaisePropertyChanged("ShotCountText");
            }
        }

        public Visibility CountVisible
        {
            get { return countVisible; }
            set { countVisible = value; RaisePropertyChanged("CountVisible"); }
        }

        public Visibility ImageVisible
        {
            get { return imageVisible; }
            set { imageVisible = value; RaisePropertyChanged("ImageVisible"); }
        }

        public int ShotCount
        {
            get { return shotCount; }
            set
            {
                shotCount = value;
                RaisePropertyChanged("ShotCount");
            }
        }

        public string CurrentIndexText
        {
            get { return currentIndexText; }
            set
            {
                currentIndexText = value;

                RaisePropertyChanged("CurrentIndexText");
            }
        }

        public int CurrrentIndex
        {
            get { return currentIndex; }
            set
            {
                currentIndex = value;
                RaisePropertyChanged("CurrrentIndex");
            }
        }

        public HorFileListViewModel FileListViewModel
        {
            get { return fileListViewModel; }
            set
            {
                fileListViewModel = value;
                RaisePropertyChanged("FileListViewModel");
            }
        }

        /// <summary>
        /// Recomputed on every read from the temp folder path; shots are kept here until exported
        /// or removed.
        /// </summary>
        public static string FileDirectory
        {
            get
            {
                return PathHelper.GetTempFolderPath() + "\\StopMotion";
            }
        }

        public Visibility Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                RaisePropertyChanged("Visible");
            }
        }

        public string ExportTitle
        {
            get { return exportTitle; }
            set
            {
                exportTitle = value;
                RaisePropertyChanged("ExportTitle");
            }
        }

        public string ExportTip
        {
            get { return exportTip; }
            set
            {
                exportTip = value;
                RaisePropertyChanged("ExportTip");
            }
        }

        public string FPSText
        {
            get { return fpsText; }
            set
            {
                fpsText = value;
                RaisePropertyChanged("FPSText");
            }
        }

        public string ExportText
        {
            get { return exportText; }
            set
            {
                exportText = value;
                RaisePropertyChanged("ExportText");
            }
        }

        public string CancelText
        {
            get { return cancelText; }
            set
            {
                cancelText = value;
                RaisePropertyChanged("CancelText");
            }
        }

        public double ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; RaisePropertyChanged("ImageWidth"); }
        }

        public double ImageHeight
        {
            get { return imageHeight; }
            set { imageHeight = value; RaisePropertyChanged("ImageHeight"); }
        }

        public double ImageXLocaltion
        {
            get { return imageXLocaltion; }
            set { imageXLocaltion = value; RaisePropertyChanged("ImageXLocaltion"); }

        }

        public double ImageYLocaltion
        {
            get { return imageYLocaltion; }
            set { imageYLocaltion = value; RaisePropertyChanged("ImageYLocaltion"); }

        }

        public Stretch BackImageStretch
        {
            get { return backImageStretch; }
            set { backImageStretch = value; RaisePropertyChanged("BackImageStretch"); }

        }

        #endregion

        /// <summary>
        /// True from the start of StopMotionExport until its completion callback runs; while it is
        /// set, further export calls return at once.
        /// </summary>
        private bool isStopMotionExporting { get; set; }

        /// <summary>
        /// Makes ClearStopMotionTempFiles do its work only on the first call for this instance.
        /// </summary>
        private bool isloadedFile { get; set; }

        #endregion

        #region Command

        public ICommand CaptureCommand { get; set; }
        public ICommand ExportCommand { get; set; }
        public ICommand CancelExportCommand { get; set; }
        public ICommand ExportBoxClickCommand { get; set; }
        public ICommand QuitCommand { get; set; }
        #endregion

        #region InitMethods

        protected override void InitializedAttribute()
        {
            CreateFPSModels();
            FileListViewModel = new HorFileListViewModel();
        }

        protected override void InitializedCommand()
        {
            // Shot and index updates arrive through these process-wide aggregator events, not
            // through commands.
            EventAggregator<SMShotCountChangedEventArg>.Instance.Event += SMShotCountChangedEvent;
            EventAggregator<SMIndexChangedEventArg>.Instance.Event += SMIndexChangedEvent;
            // CanExport keeps the export command disabled while the file list is missing or empty.
            ExportCommand = new DelegateCommand<object>(ExportClick, CanExport);
            CancelExportCommand = new DelegateCommand<object>(CancelExport);
            QuitCommand = new DelegateCommand<object>(Quit);
        }

        protected override void RegisterLanguageHandle()
        {
            ExportTitle = LanguageHelper.CurrentPackage["Key_StopMotionExportTitle"];
            ExportTip = LanguageHelper.CurrentPackage["Key_StopMotionExportTip"];
            FPSText = LanguageHelper.CurrentPackage["Key_FPS"];
            ExportText = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];
            CancelText = LanguageHelper.CurrentPackage["Key_Common_Cancel"];
        }
        #endregion

        #region CommandMethods

        /// <summary>
        /// Leaves stop-motion mode: it switches the navigation toggles back to snapshot and
        /// publishes a Normal capture type.
        /// </summary>
        private void Quit(object e)
        {
            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.NavigationViewModel.IsCheckStopMotion = false;
            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.NavigationViewModel.IsCheckSnapshot = true;
            EventAggregator<CaptureTypeChangedEventArg>.Instance.Publish(this, new CaptureTypeChangedEventArg()
            {
                CaptureType = Enums.VP.CaptureType.Normal
            });
        }

        /// <summary>
        /// On the first call only, checks the temp folder for shots left from earlier. If files are
        /// found, it shows the temp-file warning and then reads the static
        /// BaseWaringViewModel.ConfirmClick. When that is false, the folder is removed on a
        /// background task; when it is true, the files are loaded into the list so they can be
        /// exported.
        /// </summary>
        public void ClearStopMotionTempFiles()
        {
            if (!isloadedFile)
            {
                isloadedFile = true;
            }
            else
            {
                return;
            }

            if (Directory.Exists(FileDirectory))
            {
                if (Directory.GetFiles(FileDirectory).Length != 0) 
                {
                    ShowDialogHelper.ShowRecTempWarn();
                    if (!BaseWaringViewModel.ConfirmClick)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            PathHelper.RemoveSpeicalDirectory(FileDirectory);
                        });
                    }
                    else
                    {
                        FileListViewModel.LoadingFolder(FileDirectory);
                    }
                }
            }
        }

        /// <summary>
        /// Empties the file list, if it has items, and closes the export pop-up.
        /// </summary>
        private void CancelExport(object e)
        {
            if (FileListViewModel.FileCollection.Count > 0)
            {
                FileListViewModel.ClearAll(true);
            }
            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.NavigationViewModel.IsPopExport = false;
        }

        /// <summary>
        /// Copies the index, total count and current image path from the event into the bound
        /// properties.
        /// </summary>
        private void SMIndexChangedEvent(object sender, SMIndexChangedEventArg e)
        {
            CurrrentIndex = e.Index;
            CurrentIndexText = e.Index.ToString();
            ShotCount = e.AllCount;
            ShotCountText = e.AllCount.ToString();
            ImagePath = e.CurrentImagePath;
        }

        /// <summary>
        /// Export is allowed only when the file list exists and holds at least one item.
        /// </summary>
        private bool CanExport(object e)
        {
            if (FileListViewModel == null)
            {
                return false;
            }

            if (FileListViewModel.FileCollection == null || FileListViewModel.FileCollection.Count <= 0)
            {
                return false;
            }

            return true;
        }

        private void ExportClick(object e)
        {
            ExportConfirm();
        }

        /// <summary>
        /// 导出视频的处理
        /// </summary>
        private void Export()
        {
            // Builds the export job from the visualizer settings, publishes a placeholder folder
            // item, maps the compression setting to a quality number and starts StopMotionExport.
            // The callback updates the placeholder and unlocks device and resolution changes.
            var visualizerVM = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.NavigationViewModel;

            IServiceModelFactory factory = IocContainer.Resolve<IServiceModelFactory>();
            //保存信息
            var serviceModel = factory.CreateServiceModel(NavigationEnum.Visualizer,
                                                  visualizerVM.VisualizerParameter,
                                                  visualizerVM.ToolBarParameter);
            //获取保存的信息
            if (!visualizerVM.UpdateServiceModel(ref serviceModel))
                return;

            // Export is disabled and the pop-up is closed before the job starts, so it can't be
            // triggered twice from the UI.
            visualizerVM.EnableSMExport = false;
            visualizerVM.IsPopExport = false;

            //导出命名格式
            serviceModel.OutputInfo.NameFormat = visualizerVM.VisualizerParameter.NameFormatForSM.NameFormatMode;
            //输出格式
            serviceModel.OutputInfo.OutputFormat = visualizerVM.VisualizerParameter.StopMotionOutputFormat.OutputFormatMode;
            //设置用户输入的前缀
            serviceModel.OutputInfo.Prefix = visualizerVM.VisualizerParameter.PrefixForSM;

            //根据视频命名格式、输出类型获取相应的文件全路径字符串
            var exportPath = PathHelper.GetFinalFilePath(serviceModel);

            serviceModel.DstPath = exportPath;

            // This key ties the placeholder item published now to the update published when the
            // export finishes.
            string key = Guid.NewGuid().ToString();
            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(key)
            {
                IsImage = false,
                ModelType = 1,
                ItemPath = exportPath
            });

            // Standard maps to 23, High to 38 and Low to 5, and these numbers go unchanged to
            // StopMotionExport. Any other compression type keeps the default of 23.
            int quality = 23;
            switch (visualizerVM.VisualizerParameter.CurSMCompression.CompressionType)
            {
                case CompressionEnum.Standard:
                    quality = 23;
                    break;
                case CompressionEnum.High:
                    quality = 38;
                    break;
                case CompressionEnum.Low:
                    quality = 5;
                    break;
            }
            //开始导出
            StopMotionExport(exportPath, CurrentFPS.FPS, quality, () =>
            {
                EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(this, new FolderUpdateItemEventArg(key)
                {
                    ItemPath = exportPath
                });
                EventAggregator<DevsAndResolutionsEnableEventArg>.Instance.Publish(this, new DevsAndResolutionsEnableEventArg()
                {
                    IsDisableDevChange = false,
                    IsDisableResolutionChange = false
                });
            });
        }

        /// <summary>
        /// 将定格动画图片导出为视频文件
        /// </summary>
        /// <param name="exportPath">文件路径</param>
        /// <param name="action">回调函数</param>
        public void StopMotionExport(string exportPath, int fps, int quality, Action action)
        {
            // When it returns early here, the callback is not invoked.
            if (isStopMotionExporting)
                return;

            if (FileListViewModel.FileCollection == null || FileListViewModel.FileCollection.Count <= 0)
                return;

            isStopMotionExporting = true;
            IProcessWindowFactory processFactory = null;
            Window processWindow = null;
            Dictionary<string, string> exportLanguage = null;
            exportLanguage = LanguageHelper.CurrentPackage;
            processFactory = IocContainer.Resolve<IProcessWindowFactory>();

            processWindow = processFactory.CreateOnlyProcessWindow(exportLanguage["EXPORTTIPTITLEKEY"] + "...", ViewModelLocator.MainViewInstance, true);
            // Takes a snapshot of the paths of items not marked IsProcessing. Only these are
            // exported and deleted afterwards; items added later or still processing stay in
            // place.
            var files = FileListViewModel.FileCollection.Where(s => !s.IsProcessing).Select(s => s.Path).ToList();
            VRecordHelper.Instance.StartStopMotionExport(files, fps, quality, exportPath, () =>
            {
                if (files.Count > 0)
                {
                    foreach (var path in files)
                    {
                        // An image is deleted only if it still exists and is not in use, so locked
                        // files remain in the temp folder.
                        if (File.Exists(path) && !FileIsLockedHelper.IsFileOccupied(path))
                        {
                            File.Delete(path);
                        }
                    }
                }

                // Resets the preview, list and counters so the next capture starts again from shot
                // 1.
                ImageVisible = Visibility.Collapsed;
                FileListViewModel.FileCollection.Clear();
                FileListViewModel.ListViewWidth = 0;
                ShotCount = 0;
                ShotCountText = "";
                ImagePath = "";
                CountVisible = Visibility.Collapsed;

                // The progress window closes first and the caller's callback runs next. The flag
                // is cleared only after that, so a new export can't start before the callback has
                // run.
                processWindow.Close();
                if (action != null)
                    action();
                isStopMotionExporting = false;
                FileListViewModel.Visible = Visibility.Collapsed;
            });

            // Window.Show is non-modal, so this method returns while the export is still running;
            // the completion callback closes the window.
            processWindow.Show();
        }

        /// <summary>
        /// Shows the confirmation dialog modally and starts Export only if the static ConfirmClick
        /// is true afterwards. Exceptions from the dialog or from Export are logged and not
        /// rethrown.
        /// </summary>
        public void ExportConfirm()
        {
            try
            {
                WarningDialog window = new WarningDialog();
                ClearWaringViewModel viewModel = new ClearWaringViewModel();
                viewModel.WaringText = LanguageHelper.CurrentPackage["Key_Reminding"];
                viewModel.ConfirmClear = LanguageHelper.CurrentPackage["Key_Common_Confirm"];
                viewModel.WaringContent = LanguageHelper.CurrentPackage["Key_StopMotionExportConfirmTip"];
                window.DataContext = viewModel;
                window.ShowDialog();

                if (BaseWaringViewModel.ConfirmClick)
                {
                    Export();
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Type 0 means a new shot: the count goes up by one and the index follows it, so a count
        /// of 3 becomes 4 with index 4. The image is added to the list, export is enabled and
        /// device and resolution changes are locked. Type 1 copies the total and index from the
        /// event; when the total is 0, it hides the preview and list, disables export and unlocks
        /// those changes. Other types are ignored.
        /// </summary>
        private void SMShotCountChangedEvent(object sender, SMShotCountChangedEventArg e)
        {
            var visualizerVM = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.NavigationViewModel;
            if (e.Type == 0)
            {
                ShotCount += 1;
                ShotCountText = ShotCount.ToString();
                CurrrentIndex = ShotCount;
                CurrentIndexText = ShotCount.ToString();
                CountVisible = Visibility.Visible;
                ImagePath = e.ImgPath;
                ImageVisible = Visibility.Visible;
                // The shot's file joins the list that StopMotionExport later exports and deletes.
                FileListViewModel.AddItem(e.ImgPath, true);
                visualizerVM.EnableSMExport = true;
                // Device and resolution stay locked while shots exist; they are unlocked when the
                // count drops to zero or an export completes.
                EventAggregator<DevsAndResolutionsEnableEventArg>.Instance.Publish(this, new DevsAndResolutionsEnableEventArg()
                {
                    IsDisableDevChange = true,
                    IsDisableResolutionChange = true
                });
            }
            else if (e.Type == 1)
            {
                ShotCount = e.AllCount;
                ShotCountText = ShotCount.ToString();
                CurrrentIndex = e.CurrentIndex;
                CurrentIndexText = CurrrentIndex.ToString();

                if (e.AllCount == 0)
                {
                    CountVisible = Visibility.Collapsed;
                    ImageVisible = Visibility.Collapsed;
                    FileListViewModel.Visible = Visibility.Collapsed;
                    visualizerVM.EnableSMExport = false;
                    EventAggregator<DevsAndResolutionsEnableEventArg>.Instance.Publish(this, new DevsAndResolutionsEnableEventArg()
                    {
                        IsDisableDevChange = false,
                        IsDisableResolutionChange = false
                    });
                }
            }
        }
        #endregion

        #region PrivateMethod
        /// <summary>
        /// Adds 1 to 9, then only the multiples of ten up to 30 (10, 20, 30), giving 12 entries;
        /// for example, 15 fails both tests and is skipped. It appends to the existing collection,
        /// and 5 fps is then selected as the default.
        /// </summary>
        private void CreateFPSModels()
        {
            for (int i = 1; i <= 30; i++)
            {
                if (i < 10)
                {
                    FPSModel fPSModel = new FPSModel()
                    { FPS = i, DisplayName = i.ToString(), DisplayKey = i.ToString() };
                    FPSModels.Add(fPSModel);
                }
                else if (i % 10 == 0)
                {
                    FPSModel fPSModel = new FPSModel()
                    { FPS = i, DisplayName = i.ToString(), DisplayKey = i.ToString() };
                    FPSModels.Add(fPSModel);
                }
            }
            CurrentFPS = FPSModels.FirstOrDefault(o => o.FPS == 5);
        }
        #endregion
    }
}
