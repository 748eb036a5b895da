using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.OCR.Enums;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.Helpers;
using SoltaRix.OCR.Models.FolderView;
using SoltaRix.OCR.Models.Operation;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace SoltaRix.OCR.ViewModels.Services
{
    /// <summary>
    /// Work of the OCR image preview: the list of images to process (order, selection, adding and
    /// removing), showing one of them, the edits applied to the shown picture (rotation,
    /// cropping, image setting) and the export of the results into the output folder.
    /// Corner points handed to ImageProcessHelper.DocumentPageEditor_Apply are in its order:
    /// right bottom, left bottom, left top, right top, in pixels of the picture.
    /// </summary>
    public class ImagePreviewViewModelService
    {
        #region list

        /// <summary>
        /// Selects the image at index (clamped into the list, so a count selects the last one),
        /// shows it and tells the option panel which picture is now selected.
        /// </summary>
        public static void SetSelect(ImagePreviewViewModel vm, int index)
        {
            if (vm.ImagePaths.Count == 0)
            {
                return;
            }
            index = Math.Max(0, Math.Min(index, vm.ImagePaths.Count - 1));
            OCRFolderPreviewModel model = vm.ImagePaths[index];
            foreach (var item in vm.ImagePaths)
            {
                item.IsSelected = item == model;
            }
            vm.CurrentImagePath = model;
            vm.IsEdit = false;
            LoadingImage(model.Path, vm);
            UpdateVisibility(vm);
            EventAggregator<OCRImagePreviewSelectedChangedEventArg>.Instance.Publish(null, new OCRImagePreviewSelectedChangedEventArg()
            {
                SelectedImagePath = model.Path
            });
        }

        /// <summary>
        /// A click on an item of the list selects it.
        /// </summary>
        public static void MouseLeftButtonDown(ImagePreviewViewModel vm, OCRFolderPreviewModel model)
        {
            SelectItem(vm, model);
        }

        /// <summary>
        /// The item the list's selection moved to becomes the shown image.
        /// </summary>
        public static void ListSelectedChanged(EventCommandParameter parameter)
        {
            if (parameter == null)
            {
                return;
            }
            SelectionChangedEventArgs e = parameter.EventArgs as SelectionChangedEventArgs;
            if (e == null || e.AddedItems == null || e.AddedItems.Count == 0)
            {
                return;
            }
            SelectItem(GetViewModel(parameter.Parameter), e.AddedItems[0] as OCRFolderPreviewModel);
        }

        /// <summary>
        /// Switching away from an edited picture asks whether to save it; the option panel saves
        /// when the answer is yes. The same item again changes nothing.
        /// </summary>
        private static void SelectItem(ImagePreviewViewModel vm, OCRFolderPreviewModel model)
        {
            if (model == null || model == vm.CurrentImagePath)
            {
                return;
            }
            int index = vm.ImagePaths.IndexOf(model);
            if (index < 0)
            {
                return;
            }
            if (vm.IsEdit)
            {
                EventAggregator<OCRSelectedChangedSaveEventArg>.Instance.Publish(null, new OCRSelectedChangedSaveEventArg()
                {
                    IsNeedSave = OCRShowDialogHelper.ShowSaveAlert()
                });
            }
            SetRotateToZero(vm);
            SetSelect(vm, index);
            vm.CroppChanged();
        }

        /// <summary>
        /// Picture files chosen by the user join the list, through the same import the folder
        /// view uses.
        /// </summary>
        public static void AddImage(EventCommandParameter parameter)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Multiselect = true,
                Filter = "*Picture(*.jpg, *.jpeg, *.png, *.bmp, *.tif, *.tiff)|*.jpg;*.jpeg;*.png;*.bmp;*.tif;*.tiff"
            };
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            List<OCRFolderPreviewModel> models = new List<OCRFolderPreviewModel>();
            foreach (string path in dialog.FileNames)
            {
                if (!OCRFileHelper.CheckIsImage(path))
                {
                    continue;
                }
                var model = new OCRFolderPreviewModel()
                {
                    Path = path,
                    Name = Path.GetFileName(path),
                    IsImage = true
                };
                OCRFileHelper.LoadAttribute(path, model, OCRLoadModeEnum.Normal);
                models.Add(model);
            }
            if (models.Count == 0)
            {
                return;
            }
            EventAggregator<OCRImportEventArg>.Instance.Publish(null, new OCRImportEventArg()
            {
                FolderPrviewModels = models
            });
            UpdateVisibility(ViewModelLocator.GetInstance().ImagePreviewViewModel);
            EventAggregator<OCRIsHaveImageEventArg>.Instance.Publish(null, new OCRIsHaveImageEventArg() { IsHaveImage = true });
        }

        public static void MoveUp(object obj)
        {
            Move(obj, OCRMoveDirectionEnum.UP);
        }

        public static void MoveDown(object obj)
        {
            Move(obj, OCRMoveDirectionEnum.DOWN);
        }

        public static void MoveToTop(object obj)
        {
            Move(obj, OCRMoveDirectionEnum.TOP);
        }

        public static void MoveToBottom(object obj)
        {
            Move(obj, OCRMoveDirectionEnum.BOTTOM);
        }

        public static bool CanMoveUp(object obj)
        {
            return GetTargetIndex(obj) > 0;
        }

        public static bool CanMoveToTop(object obj)
        {
            return CanMoveUp(obj);
        }

        public static bool CanMoveDown(object obj)
        {
            int index = GetTargetIndex(obj);
            return index >= 0 && index < GetViewModel(obj).ImagePaths.Count - 1;
        }

        public static bool CanMoveToBottom(object obj)
        {
            return CanMoveDown(obj);
        }

        public static bool CanDeleteImage(object obj)
        {
            return GetTargetIndex(obj) >= 0;
        }

        /// <summary>
        /// Takes the image off the list (the file stays). When it was the shown one, its
        /// neighbour is shown; an emptied list clears the preview.
        /// </summary>
        public static void DeleteImage(object obj)
        {
            ImagePreviewViewModel vm = GetViewModel(obj);
            int index = GetTargetIndex(obj);
            if (index < 0)
            {
                return;
            }
            OCRFolderPreviewModel model = vm.ImagePaths[index];
            vm.ImagePaths.RemoveAt(index);
            Renumber(vm);
            if (vm.ImagePaths.Count == 0)
            {
                ClearPreivewData(vm);
                return;
            }
            if (model == vm.CurrentImagePath)
            {
                SetRotateToZero(vm);
                SetSelect(vm, index);
                vm.CroppChanged();
            }
        }

        private static void Move(object obj, OCRMoveDirectionEnum direction)
        {
            ImagePreviewViewModel vm = GetViewModel(obj);
            int index = GetTargetIndex(obj);
            if (index < 0)
            {
                return;
            }
            int last = vm.ImagePaths.Count - 1;
            int target = index;
            switch (direction)
            {
                case OCRMoveDirectionEnum.UP:
                    target = index - 1;
                    break;
                case OCRMoveDirectionEnum.DOWN:
                    target = index + 1;
                    break;
                case OCRMoveDirectionEnum.TOP:
                    target = 0;
                    break;
                case OCRMoveDirectionEnum.BOTTOM:
                    target = last;
                    break;
            }
            target = Math.Max(0, Math.Min(target, last));
            if (target == index)
            {
                return;
            }
            vm.ImagePaths.Move(index, target);
            Renumber(vm);
        }

        /// <summary>
        /// Numbers follow the list order, from 1.
        /// </summary>
        private static void Renumber(ImagePreviewViewModel vm)
        {
            for (int i = 0; i < vm.ImagePaths.Count; i++)
            {
                vm.ImagePaths[i].FileNumber = i + 1;
            }
        }

        /// <summary>
        /// A command parameter is the preview's view model, an item of the list, or neither; the
        /// preview's view model is then the locator's.
        /// </summary>
        private static ImagePreviewViewModel GetViewModel(object obj)
        {
            return obj as ImagePreviewViewModel ?? ViewModelLocator.GetInstance().ImagePreviewViewModel;
        }

        /// <summary>
        /// Index of the item a list command acts on: the item given, or else the selected one; -1
        /// when there is none.
        /// </summary>
        private static int GetTargetIndex(object obj)
        {
            ImagePreviewViewModel vm = GetViewModel(obj);
            OCRFolderPreviewModel model = obj as OCRFolderPreviewModel ?? vm.CurrentImagePath;
            return model == null ? -1 : vm.ImagePaths.IndexOf(model);
        }

        #endregion

        #region preview

        /// <summary>
        /// Shows the picture at path: its pixels are read at once, so the file may be replaced
        /// afterwards, and the frozen picture may be handed over from a worker thread.
        /// </summary>
        public static void LoadingImage(string path, ImagePreviewViewModel vm)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }
            vm.IsLoading = true;
            try
            {
                BitmapImage image = SoltaRix.ViewModels.Services.SubWindows.CheckToolsViewModelServices.PathToIcon(path);
                image.Freeze();
                vm.ShowImagePath = path;
                vm.CurrentImageSource = image;
                vm.OriginalWidth = image.PixelWidth;
                vm.OriginalHeight = image.PixelHeight;
                if (vm.CurrentImagePath != null && vm.CurrentImagePath.Path == path)
                {
                    vm.CurrentImagePath.Width = image.PixelWidth;
                    vm.CurrentImagePath.Height = image.PixelHeight;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                vm.IsLoading = false;
            }
        }

        /// <summary>
        /// Empties the preview: no list, no picture, no edit; listeners learn there is no image.
        /// </summary>
        public static void ClearPreivewData(ImagePreviewViewModel vm)
        {
            vm.ImagePaths.Clear();
            vm.CurrentImagePath = null;
            vm.ShowImagePath = string.Empty;
            vm.CurrentImageSource = null;
            vm.IsEdit = false;
            vm.ManualCropingVisibility = Visibility.Collapsed;
            vm.SelfDefineVisible = Visibility.Collapsed;
            vm.RectRecogVisible = Visibility.Collapsed;
            SetRotateToZero(vm);
            UpdateVisibility(vm);
            EventAggregator<OCRIsHaveImageEventArg>.Instance.Publish(null, new OCRIsHaveImageEventArg() { IsHaveImage = false });
        }

        /// <summary>
        /// When the preview appears, the placeholder or the picture area shows by whether there
        /// are images, and the tools learn it.
        /// </summary>
        public static void Loaded(EventCommandParameter parameter)
        {
            ImagePreviewViewModel vm = GetViewModel(parameter == null ? null : parameter.Parameter);
            UpdateVisibility(vm);
            EventAggregator<OCRIsHaveImageEventArg>.Instance.Publish(null, new OCRIsHaveImageEventArg() { IsHaveImage = vm.ImagePaths.Count > 0 });
        }

        /// <summary>
        /// The placeholder with its hint shows while the list is empty, the picture area otherwise.
        /// </summary>
        private static void UpdateVisibility(ImagePreviewViewModel vm)
        {
            bool hasImage = vm.ImagePaths.Count > 0;
            vm.DefaultImageVisibility = hasImage ? Visibility.Collapsed : Visibility.Visible;
            vm.ImageGridVisibility = hasImage ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The rotation shown and the toolbar's angle start again from 0.
        /// </summary>
        public static void SetRotateToZero(ImagePreviewViewModel vm)
        {
            vm.Rotate = 0;
            vm.CroppRotate = 0;
            EventAggregator<OCRRotateSetZeroEventArg>.Instance.Publish(null, new OCRRotateSetZeroEventArg());
        }

        #endregion

        #region edits

        /// <summary>
        /// Writes the shown picture turned by rotate degrees (a multiple of 90, negative to the
        /// left) to destPath and shows that.
        /// </summary>
        public static void Rotate(ImagePreviewViewModel vm, double rotate, string destPath)
        {
            string src = vm.ShowImagePath;
            if (string.IsNullOrEmpty(src) || !File.Exists(src) || string.IsNullOrEmpty(destPath))
            {
                return;
            }
            if (ImageProcessHelper.ToolBar_Rotate(src, destPath, (float)rotate))
            {
                LoadingImage(destPath, vm);
                vm.CroppChanged();
            }
            else
            {
                LogHelper.LogInfo("OCR rotate failed: " + src);
            }
        }

        /// <summary>
        /// Fills the manual cropping frame with the document corners found on the shown picture
        /// (the whole picture when none are found) and shows the frame when isShow is set.
        /// </summary>
        public static void CalculateCroppRect(ImagePreviewViewModel vm, bool isShow)
        {
            if (string.IsNullOrEmpty(vm.ShowImagePath) || !File.Exists(vm.ShowImagePath))
            {
                return;
            }
            List<Point> points = ImageProcessHelper.DocumentPageEditor_Automatic(vm.ShowImagePath);
            if (points.Count != 4)
            {
                points = GetWholeImagePoints(vm.ShowImagePath);
            }
            var parameter = vm.ImageParameterModel;
            parameter.ManualFreeRightBottomPointX = points[0].X;
            parameter.ManualFreeRightBottomPointY = points[0].Y;
            parameter.ManualFreeLeftBottomPointX = points[1].X;
            parameter.ManualFreeLeftBottomPointY = points[1].Y;
            parameter.ManualFreeLeftTopPointX = points[2].X;
            parameter.ManualFreeLeftTopPointY = points[2].Y;
            parameter.ManualFreeRightTopPointX = points[3].X;
            parameter.ManualFreeRightTopPointY = points[3].Y;
            vm.SelfDefineVisible = Visibility.Collapsed;
            vm.ManualCropingVisibility = isShow ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Cuts the shown picture to the frame in use (self-defined, manual, or the corners found
        /// automatically) into the history entry's ImagePath and shows the result. The manual
        /// frame closes, and the toolbar's manual cropping with it.
        /// </summary>
        public static void OnApplyCropp(ImagePreviewViewModel vm, OperationHistory operationHistory)
        {
            if (operationHistory == null)
            {
                return;
            }
            List<Point> points = vm.GetCroppPoints();
            if (points.Count == 4 && (vm.SelfDefineVisible == Visibility.Visible || vm.ManualCropingVisibility == Visibility.Visible))
            {
                // Left top, right top, right bottom, left bottom into the editor's order.
                points = new List<Point> { points[2], points[3], points[0], points[1] };
            }
            if (vm.ManualCropingVisibility == Visibility.Visible)
            {
                vm.ManualCropingVisibility = Visibility.Collapsed;
                EventAggregator<OCRCloseManualCropingEventArg>.Instance.Publish(null, new OCRCloseManualCropingEventArg());
            }
            ApplyEdit(vm, operationHistory.ImagePath, ImageSettingEnum.FullColor, points);
        }

        /// <summary>
        /// Writes the shown picture with the history entry's image setting into its ImagePath and
        /// shows the result.
        /// </summary>
        public static void OnApplyImageSetting(ImagePreviewViewModel vm, OperationHistory operationHistory)
        {
            if (operationHistory == null || string.IsNullOrEmpty(vm.ShowImagePath) || !File.Exists(vm.ShowImagePath))
            {
                return;
            }
            OCRImageSettingEnum setting = operationHistory.ImageSetting == null ? OCRImageSettingEnum.FullColor : operationHistory.ImageSetting.ImageSettingMode;
            ApplyEdit(vm, operationHistory.ImagePath, OCREnumConvertHelper.ConvertOCRImageSetting(setting), GetWholeImagePoints(vm.ShowImagePath));
        }

        /// <summary>
        /// Runs the page editor on a worker with the progress window up, then shows dst.
        /// </summary>
        private static void ApplyEdit(ImagePreviewViewModel vm, string dst, ImageSettingEnum imageSetting, List<Point> points)
        {
            string src = vm.ShowImagePath;
            if (string.IsNullOrEmpty(src) || !File.Exists(src) || string.IsNullOrEmpty(dst))
            {
                return;
            }
            Window processWin = OCRShowDialogHelper.ShowProcessWarn();
            processWin.Show();
            Task.Factory.StartNew(() =>
            {
                bool result = false;
                try
                {
                    result = ImageProcessHelper.DocumentPageEditor_Apply(src, dst, 0, false, false, imageSetting, points);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                ApplicationHelper.Invoke(() =>
                {
                    processWin.Close();
                    if (result && File.Exists(dst))
                    {
                        LoadingImage(dst, vm);
                        if (vm.SelfDefineVisible == Visibility.Visible)
                        {
                            vm.ImageParameterModel.CalculateSelfDfineCroppRect(vm.OriginalWidth, vm.OriginalHeight);
                        }
                    }
                    else
                    {
                        LogHelper.LogInfo("OCR apply failed: " + src);
                    }
                });
            });
        }

        /// <summary>
        /// The corners of the whole picture at path, in the editor's order.
        /// </summary>
        private static List<Point> GetWholeImagePoints(string path)
        {
            System.Drawing.Size size = FileHelper.GetImageSize(path);
            double right = Math.Max(0, size.Width - 1);
            double bottom = Math.Max(0, size.Height - 1);
            return new List<Point>
            {
                new Point(right, bottom),
                new Point(0, bottom),
                new Point(0, 0),
                new Point(right, 0)
            };
        }

        /// <summary>
        /// Recognises the text inside the rectangle last dragged on the shown picture, in the
        /// recognition language chosen in the option panel, and opens it in Notepad.
        /// </summary>
        public static void ExcuteRecogByRect(ImagePreviewViewModel vm)
        {
            string imgPath = vm.ShowImagePath;
            Point start = vm.RectRecogStartPoint;
            Point end = vm.RectRecogCurPoint;
            if (string.IsNullOrEmpty(imgPath) || !File.Exists(imgPath) || Math.Abs(end.X - start.X) < 1 || Math.Abs(end.Y - start.Y) < 1)
            {
                return;
            }
            string language = GetLanguage(ViewModelLocator.GetInstance().OptionControlViewModel.OptionParameter);
            Window processWin = OCRShowDialogHelper.ShowProcessWarn();
            processWin.Show();
            Task.Factory.StartNew(() =>
            {
                string cropPath = OCRPathHelper.GetTempPath();
                try
                {
                    IntPtr src = ImageProcessHelper.LoadImage(imgPath);
                    if (src == IntPtr.Zero)
                    {
                        return;
                    }
                    IntPtr crop = ImageProcessHelper.GetImageByCropPoint(src, start, end);
                    ImageProcessHelper.ReleaseImage(src);
                    if (crop == IntPtr.Zero)
                    {
                        return;
                    }
                    ImageProcessHelper.SaveImage(cropPath, crop, -1, -1, 100);
                    ImageProcessHelper.ReleaseImage(crop);
                    string txtPath = Path.Combine(Path.GetDirectoryName(cropPath), Guid.NewGuid() + ".txt");
                    CmOCRProcessHelper.OpenOrientationInExport(false);
                    if (File.Exists(cropPath) && CmOCRProcessHelper.ProcessOCR(new List<string> { cropPath }, txtPath, language) && File.Exists(txtPath))
                    {
                        Process.Start("notepad.exe", txtPath);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                finally
                {
                    if (File.Exists(cropPath))
                    {
                        File.Delete(cropPath);
                    }
                }
            }).ContinueWith(o =>
            {
                Application.Current.Dispatcher.Invoke(new Action(() => processWin.Close()));
            });
        }

        #endregion

        #region export

        /// <summary>
        /// Exports one picture into the output folder in the chosen format.
        /// </summary>
        public static void ExportImage(string srcPath, OptionParameterModel optionParameter)
        {
            if (string.IsNullOrEmpty(srcPath) || !File.Exists(srcPath))
            {
                return;
            }
            Export(new List<string> { srcPath }, optionParameter);
        }

        /// <summary>
        /// Exports the pictures, in list order, into the output folder in the chosen format.
        /// </summary>
        public static void ExportAllImages(List<string> imageLists, OptionParameterModel optionParameter)
        {
            if (imageLists == null)
            {
                return;
            }
            Export(imageLists.Where(File.Exists).ToList(), optionParameter);
        }

        /// <summary>
        /// Picture formats (JPG, BMP, PNG) give one file per picture, JPG at the program's JPG
        /// quality; any other format gives one document of all pictures (TIF and image PDF made
        /// directly, the others by recognition in the chosen language). Names come from the
        /// prefix and name format; the folder is the OCR output folder. Runs on a worker with the
        /// progress window up.
        /// </summary>
        private static void Export(List<string> images, OptionParameterModel optionParameter)
        {
            if (images.Count == 0 || optionParameter == null)
            {
                return;
            }
            string folder = GetOutputFolder();
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            Directory.CreateDirectory(folder);
            OCRPathHelper.CreateDictByNavigationPath(folder);
            OCROutputFormatEnum format = optionParameter.OutputFormatOption.OutputFormatMode;
            OCRNameFormatEnum nameFormat = optionParameter.NameFormat.NameFormatMode;
            string prefix = optionParameter.Prefix;
            string language = GetLanguage(optionParameter);
            var compression = OCREnumConvertHelper.ConvertOCRCompressionEnum(optionParameter.CompressionScaleOption.CompressionType);
            int jpgQuality = IocContainer.Resolve<IJPGCompression>().GetJPGCompressionValue();

            Window processWin = OCRShowDialogHelper.ShowProcessWarn();
            processWin.Show();
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (format == OCROutputFormatEnum.JPG || format == OCROutputFormatEnum.BMP || format == OCROutputFormatEnum.PNG)
                    {
                        int quality = format == OCROutputFormatEnum.JPG ? jpgQuality : 100;
                        foreach (string image in images)
                        {
                            ImageProcessHelper.ConvertImage(image, OCRPathHelper.CreateFileFullPath(folder, prefix, nameFormat, format), quality);
                        }
                    }
                    else
                    {
                        OutputFormatEnum outputFormat = OCREnumConvertHelper.ConvertOCROutPut(format);
                        ExportApplictionHelper.Instance.SetPDFCompression(outputFormat, false, compression);
                        ExportApplictionHelper.Instance.ExcuteExport(outputFormat, images, OCRPathHelper.CreateFileFullPath(folder, prefix, nameFormat, format), compression, language);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            }).ContinueWith(o =>
            {
                Application.Current.Dispatcher.Invoke(new Action(() => processWin.Close()));
            });
        }

        /// <summary>
        /// The folder shown in the OCR status bar, or else the OCR folder view's.
        /// </summary>
        private static string GetOutputFolder()
        {
            string folder = ViewModelLocator.GetInstance().OCRStatusBarViewModel.OCRServiceOutputImageModel.Path;
            return string.IsNullOrEmpty(folder) ? OCRStatusBarViewModelService.GetOutPutPath() : folder;
        }

        /// <summary>
        /// The recognition engine takes a language by the name it listed it under.
        /// </summary>
        private static string GetLanguage(OptionParameterModel optionParameter)
        {
            return optionParameter == null || optionParameter.LanguageOption == null ? string.Empty : optionParameter.LanguageOption.DisplayName;
        }

        #endregion
    }
}
