/*
 * Fills the status bar's zoom list, turns a zoom choice into a scale factor that it publishes to
 * other views, and on load shows the description of the newest recognised file in the folder
 * view's current path. The loaded view's DataContext supplies the view model, and the folder path
 * comes from the ViewModelLocator singleton.
 */
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.Enums;
using SoltaRix.OCR.Helpers;
using SoltaRix.OCR.Models.FolderView;
using SoltaRix.OCR.Models.StatusBar;
using SoltaRix.ViewModels;
using LanleVel.MVVM.Framework;
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace SoltaRix.OCR.ViewModels.Services
{
    public class OCRStatusBarViewModelService
    {
        public static void InitializedScale(OCRStatusBarViewModel statusBarViewModel)
        {
            // The list built by CreateCutOptionModels is the only source of zoom entries, and its
            // first entry is the default selection.
            statusBarViewModel.ViewScaleList = OCRScaleOptionModel.CreateCutOptionModels();
            // ScaleViewComboBoxSelected treats this first entry as "no explicit scale", so
            // choosing it publishes nothing.
            statusBarViewModel.CurrentScale = statusBarViewModel.ViewScaleList.FirstOrDefault();
        }

        public static void ScaleViewComboBoxSelected(EventCommandParameter parameter)
        {
            OCRStatusBarViewModel vm = (parameter.Parameter as UserControl).DataContext as OCRStatusBarViewModel;
            // This compares references with the first list entry, so selecting the default entry
            // leaves the current scale untouched.
            if (vm.CurrentScale == vm.ViewScaleList[0])
            {
                return;
            }
            string text = vm.CurrentScale.DisplayName;
            // DisplayName is taken to end in a single unit character, which is cut off before
            // parsing. For example "150%" becomes "150", then 150 / 100 = 1.5.
            text = text.Substring(0, text.Length - 1);
            double result = double.Parse(text);
            result = result / 100;
            EventAggregator<OCRScaleEventArg>.Instance.Publish(null, new OCRScaleEventArg() { Scale = result });
        }

        public static string GetOutPutPath()
        {
            return ViewModelLocator.GetInstance().OCRFolderViewModel.CurrentPath;
        }

        public static void WinLoaded(EventCommandParameter parameter)
        {
            OCRStatusBarViewModel vm = (parameter.Parameter as UserControl).DataContext as OCRStatusBarViewModel;
            string outPutPath = GetOutPutPath();
            vm.OCRServiceOutputImageModel.Path = outPutPath;
            DirectoryInfo info = new DirectoryInfo(outPutPath);
            // Only files whose type OCRFileTypeHelper recognises are kept, so any other files in
            // the folder cannot become the "newest".
            FileInfo[] fileInfos = info.GetFiles().Where(file => OCRFileTypeHelper.CheckFileType(file.FullName) != OCRFileTypeEnum.Unknown).ToArray();
            System.Collections.Generic.IComparer<FileInfo> com = new SoltaRix.ViewModels.FolderViewModelEx.FileLastTimeComparer();
            // After sorting with FileLastTimeComparer, the last element is read as the newest
            // file.
            Array.Sort(fileInfos, com);
            // For an empty or fully filtered folder the existing file description is left as it
            // was.
            if (fileInfos != null && fileInfos.Count() > 0)
            {
                FileInfo newestFileInfo = fileInfos[fileInfos.Count() - 1];
                OCRFolderPreviewModel ocrFolderPreviewModel = new OCRFolderPreviewModel() { Path = newestFileInfo.FullName, Name = newestFileInfo.Name };
                ocrFolderPreviewModel.IsImage = OCRFileHelper.CheckIsImage(ocrFolderPreviewModel.Path);
                OCRFileHelper.LoadAttribute(ocrFolderPreviewModel.Path, ocrFolderPreviewModel, OCRLoadModeEnum.Normal);
                ocrFolderPreviewModel.SetFileDescription();
                vm.File.FileDescription = ocrFolderPreviewModel.FileDescription;
            }
        }
    }
}
