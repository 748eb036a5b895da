/*
 * Backs an OCR status bar that shows the view zoom, file size labels and a preview of the output
 * file path. Events published through EventAggregator drive most of its state. Name format,
 * prefix, output format and output path events each write one field of the shared
 * OCRServiceOutputImageModel and then call SetPath to rebuild OutputFolder. Scale events clamp the
 * incoming value and relabel the first entry of ViewScaleList. Scale option setup and the two
 * command handlers are delegated to OCRStatusBarViewModelService.
 */
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.Models.StatusBar;
using SoltaRix.Services;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace SoltaRix.OCR.ViewModels
{
   public class OCRStatusBarViewModel : BaseViewModel
    {
        #region 变量
        private int scaleIndex;
        private double scale;
        /// <summary>
        /// Collects the settings sent by the separate change events, so SetPath always builds from
        /// the latest value of each one, not only the field that just changed.
        /// </summary>
        private OCRServiceOutputImageModel oCRServiceOutputImageModel = new OCRServiceOutputImageModel();
        private string outputFolderName;
        private string viewScaleName;
        private string fileSizeName;
        private string fileSize;
        /// <summary>
        /// Starts as an empty string rather than null, so a binding shows nothing until the first
        /// SetPath call.
        /// </summary>
        private string outputFolder = string.Empty;
        private OCRScaleOptionModel currentScale = new OCRScaleOptionModel();
        private ObservableCollection<OCRScaleOptionModel> viewScaleList = new ObservableCollection<OCRScaleOptionModel>();
        private Models.FolderView.OCRFolderPreviewModel file = new Models.FolderView.OCRFolderPreviewModel();
        #endregion

        #region 属性
        public OCRServiceOutputImageModel OCRServiceOutputImageModel
        {
            get { return oCRServiceOutputImageModel; }
            set
            {
                oCRServiceOutputImageModel = value;
                RaisePropertyChanged("OCRServiceOutputImageModel");
            }
        }
        /// <summary>
        /// 下拉菜单索引
        /// </summary>
        public int ScaleIndex
        {
            get { return scaleIndex; }
            set
            {
                scaleIndex = value;
                RaisePropertyChanged("ScaleIndex");
            }
        }
        /// <summary>
        /// 图片比例
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set
            {
                scale = value;
                RaisePropertyChanged("Scale");
            }
        }
        /// <summary>
        /// 输出路径名
        /// </summary>
        public string OutputFolderName
        {
            get { return outputFolderName; }
            set
            {
                outputFolderName = value;
                RaisePropertyChanged("OutputFolderName");
            }
        }
        /// <summary>
        /// 输出路径
        /// </summary>
        public string OutputFolder
        {
            get { return outputFolder; }
            set
            {
                outputFolder = value;
                RaisePropertyChanged("OutputFolder");
            }
        }
        /// <summary>
        /// 当前选中的比例
        /// </summary>
        public OCRScaleOptionModel CurrentScale
        {
            get { return currentScale; }
            set
            {
                currentScale = value;
                RaisePropertyChanged("CurrentScale");
            }
        }
        public string ViewScaleName
        {
            get { return viewScaleName; }
            set
            {
                viewScaleName = value;
                RaisePropertyChanged("ViewScaleName");
            }
        }
        /// <summary>
        /// 比例选择的数据
        /// </summary>
        public ObservableCollection<OCRScaleOptionModel> ViewScaleList
        {
            get { return viewScaleList; }
            set
            {
                viewScaleList = value;
                RaisePropertyChanged("ViewScaleList");
            }
        }
        public string FileSizeName
        {
            get { return fileSizeName; }
            set
            {
                fileSizeName = value;
                RaisePropertyChanged("FileSizeName");
            }
        }
        public string FileSize
        {
            get { return fileSize; }
            set
            {
                fileSize = value;
                RaisePropertyChanged("FileSize");
            }
        }
        public Models.FolderView.OCRFolderPreviewModel File
        {
            get { return file; }
            set
            {
                file = value;
                RaisePropertyChanged("File");
            }
        }
        #endregion

        public OCRStatusBarViewModel()
            : base()
        {
        }
        #region 命令
        /// <summary>
        /// 比例计算
        /// </summary>
        public ICommand ScaleViewComboBoxSelectedCommand
        { get; set; }
        public ICommand WinLoadedCommand
        { get; set; }
        #endregion
        #region 实现类初始化
        /// <summary>
        /// The scale options, and the list that ScaleIndex and the scale event rely on, are filled
        /// by the service rather than here.
        /// </summary>
        protected override void InitializedAttribute()
        {
            Services.OCRStatusBarViewModelService.InitializedScale(this);
        }
        protected override void InitializedCommand()
        {
            ScaleViewComboBoxSelectedCommand = new DelegateCommand<EventCommandParameter>(
                Services.OCRStatusBarViewModelService.ScaleViewComboBoxSelected);

            // Only the description is copied into the existing File object, so File itself raises
            // no PropertyChanged from this handler.
            EventAggregator<OCRFolderSelectedChangedEventArg>.Instance.Event += (s, e) =>
            {
                if (e.CurrentFile != null)
                {
                    File.FileDescription = e.CurrentFile.FileDescription;
                }
            };

            EventAggregator<OCRNameFormatChangedArg>.Instance.Event += (s, e) => { OCRServiceOutputImageModel.NameFormat = e.NameFormat; SetPath(); };
            EventAggregator<OCRPrefixChangedArg>.Instance.Event += (s, e) => { OCRServiceOutputImageModel.Prefix = e.Prefix; SetPath(); };
            EventAggregator<OCROutputFormatChangedEventArg>.Instance.Event += (s, e) => { OCRServiceOutputImageModel.OutputFormat = e.OCROutputFormat; SetPath(); };
            // An empty or null path is ignored, which keeps the previous path instead of clearing
            // it; SetPath would otherwise just refill it with the service default.
            EventAggregator<OCROutputPathChangedEventArg>.Instance.Event += (s, e) => { if (!string.IsNullOrEmpty(e.CurrentPath)) { OCRServiceOutputImageModel.Path = e.CurrentPath; SetPath(); } };
            EventAggregator<OCRScaleChangedEventArg>.Instance.Event += (s, e) =>
            {
                Scale = e.Scale;
                // Values outside 0 to 300, or NaN, fall back to 0; for example 3.5 stays, 450
                // becomes 0 and -0.2 becomes 0.
                if (Scale > 300 || Double.IsNaN(Scale) || Scale < 0)
                {
                    Scale = 0;
                }
                // Without this guard, writing to index 0 of an empty list would throw.
                if (ViewScaleList.Count < 1)
                {
                    return;
                }
                // The stored fraction becomes a whole percent and the cast truncates: 1.25 gives
                // "125%" and 0.333 gives "33%". The field holds the value already clamped through
                // Scale.
                ViewScaleList[0].DisplayName = string.Format("{0}%", (int)(scale * 100));
                // Selects the entry just relabelled; the setter raises PropertyChanged even when
                // the index is already 0.
                ScaleIndex = 0;
            };
            WinLoadedCommand = new DelegateCommand<EventCommandParameter>(
                  Services.OCRStatusBarViewModelService.WinLoaded);

        }



        /// <summary>
        /// Each label is looked up by key in the active language package, so this refills the
        /// captions from whichever package is current.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            FileSizeName = LanguageHelper.CurrentPackage["FILESIZEKEY"];
            ViewScaleName = LanguageHelper.CurrentPackage["VIEWSCALEKEY"];
            OutputFolderName=LanguageHelper.CurrentPackage["Key_StatusBar_OutPutFile"];
        }
        #endregion
        /// <summary>
        /// Fills an empty Path with the service's default output path and maps the OCR output
        /// format to an OutputFormatEnum. It then asks the IFileExtension resolved from
        /// IocContainer for the matching extension and joins path, prefix, converted name format
        /// and extension into OutputFolder.
        /// </summary>
        private void SetPath()
        {
            if (string.IsNullOrEmpty(OCRServiceOutputImageModel.Path))
            {
                OCRServiceOutputImageModel.Path = Services.OCRStatusBarViewModelService.GetOutPutPath();
            }
            // The field and the OCRServiceOutputImageModel property refer to the same object, so
            // this reads the format just written by the event handlers.
            OutputFormatEnum outPutFormat = Enums.OCREnumConvertHelper.ConvertOCROutPut(oCRServiceOutputImageModel.OutputFormat);
            string extension = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(outPutFormat, false);
            OutputFolder = PathHelper.CreateFileFullPath(OCRServiceOutputImageModel.Path, OCRServiceOutputImageModel.Prefix,
                Enums.OCREnumConvertHelper.ConvertOCRNameFormat(OCRServiceOutputImageModel.NameFormat), outPutFormat,extension, false);
        }


    }
}
