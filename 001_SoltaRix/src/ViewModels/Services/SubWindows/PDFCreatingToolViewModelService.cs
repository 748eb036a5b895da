/*
 * Static command handlers for a dialog that collects image files, orders them, and exports them in
 * a chosen format such as image or text PDF, TIF, Word, Excel or EPUB. Window commands reach the
 * PDFCreatingToolViewModel through the window's DataContext, while a few handlers use the shared
 * instance from ViewModelLocator. Adding and reordering files always ends with Resort, so
 * FileNumber follows list order. The language list must be built by InitailizedLanguageOption
 * before LoadCommand calls SetCurrentLanguage. GenerateCommand fills the view model's
 * ServiceModel, hands the file paths to ExportApplictionHelper, and on success saves the chosen
 * language, which SetCurrentLanguage reads back next time.
 */
using SoltaRix;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Helpers.Export;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.SubWindows;
using Microsoft.Win32;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;

namespace SoltaRix.ViewModels.Services.SubWindows
{
    public static class PDFCreatingToolViewModelService
    {
        /// <summary>
        ///     判断Window当前是否允许执行操作
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public static bool CanExcuteWindowCommand(EventCommandParameter parameter)
        {
            var win = parameter.Parameter;

            // The parameter is read but never checked, so every window command is always allowed.
            return true;
        }

        public static void MinSize(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;

            win.WindowState = WindowState.Minimized;
        }

        public static void MaxSize(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;

            // Toggles between Normal and Maximized and swaps which of the two size buttons is
            // shown; a Minimized window falls to the default branch and is left unchanged.
            switch (win.WindowState)
            {
                case WindowState.Normal:
                    // Caps the maximized size from SystemParameters.WorkArea, the desktop area
                    // outside the taskbar, plus 7 in each dimension, and sets the caps before the
                    // state changes to Maximized.
                    win.MaxHeight = SystemParameters.WorkArea.Height + 7;
                    win.MaxWidth = SystemParameters.WorkArea.Width + 7;
                    win.WindowState = WindowState.Maximized;

                    if (viewModel != null)
                    {
                        viewModel.NormalSizeButtonVisibility = Visibility.Visible;
                        viewModel.MaxSizeButtonVisibility = Visibility.Collapsed;
                    }
                    break;

                case WindowState.Maximized:
                    win.WindowState = WindowState.Normal;

                    if (viewModel != null)
                    {
                        viewModel.NormalSizeButtonVisibility = Visibility.Collapsed;
                        viewModel.MaxSizeButtonVisibility = Visibility.Visible;
                    }

                    break;

                default:
                    break;
            }
        }

        public static void ClosedCommand(EventCommandParameter parameter)
        {
            // Empties the file list on close, so the files do not carry over to the next use of
            // this view model.
            var win = parameter.Parameter as Window;

            if (win != null)
            {
                (win.DataContext as PDFCreatingToolViewModel).FileCollection.Clear();
            }
        }

        public static void LoadCommand(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            if (win != null)
            {
                var viewModel = win.DataContext as PDFCreatingToolViewModel;
                if (viewModel == null)
                {
                    return;
                }

                // 界面语言加载
                SetCurrentLanguage(viewModel);

                // The starting quality comes from the image-PDF compression setting, mapped by
                // CovertSetPDFQuality.
                viewModel.Quality = CovertSetPDFQuality(
                    ViewModelLocator.GetInstance().SettingsViewModel.SelectPDFImageCompression.CompressionType);
            }
        }

        /// <summary>
        /// Maps a compression level to a quality percentage: High gives 50, Standard gives 75, Low
        /// gives 100, and any other value keeps the starting 75. ConvertToCompression reverses
        /// this, so 50 maps back to High.
        /// </summary>
        private static int CovertSetPDFQuality(CompressionEnum compressionType)
        {
            int quality = 75;
            switch (compressionType)
            {
                case CompressionEnum.High:
                    quality = 50;
                    break;
                case CompressionEnum.Standard:
                    quality = 75;
                    break;
                case CompressionEnum.Low:
                    quality = 100;
                    break;
            }

            return quality;
        }

        public static void OutputFormatChanged(EventCommandParameter parameter)
        {
            // Uses the shared view model from ViewModelLocator, not the event parameter, to
            // rebuild the output file name for the new format and then refresh which controls are
            // enabled.
            var pdfCreatingToolViewModel = ViewModelLocator.GetInstance().PDFCreatingToolViewModel;
            pdfCreatingToolViewModel.CreateNewFileName(pdfCreatingToolViewModel.OutputFormat.OutputFormatMode);

            UpdateControlIsEnabled(pdfCreatingToolViewModel);
        }

        public static void Close(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            if (win != null)
            {
                // Runs Close through the application dispatcher, so the window is closed on the UI
                // thread.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => win.Close()));
            }
        }

        public static void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            // A double click toggles maximize through MaxSize; a single press starts a window
            // drag, which WPF allows only while the left button is down.
            if ((parameter.EventArgs as MouseButtonEventArgs).ClickCount == 2)
            {
                MaxSize(parameter);
            }
            else
            {
                var win = parameter.Parameter as Window;
                win.DragMove();
            }
        }

        private static void SelectedText(Window win)
        {
            var textBox = win.FindName("FileNameInput") as System.Windows.Controls.TextBox;
            textBox.Focus();
            // Upper-casing makes the ".pdf" search case-insensitive. For "Scan.pdf" the index is
            // 4, so Select(0, 4) highlights "Scan" and leaves the extension unselected.
            var end = textBox.Text.ToUpper().IndexOf(".PDF");
            if (end != -1)
            {
                textBox.Select(0, end);
            }
            else
            {
                textBox.SelectAll();
            }
        }
        private static void SelectedDefaultItem(PDFCreatingToolViewModel viewModel)
        {
            // After a removal the last file becomes current; an empty list leaves CurrentFile as
            // it was.
            if (viewModel.FileCollection.Count > 0)
            {
                viewModel.CurrentFile = viewModel.FileCollection.LastOrDefault();
            }
        }

        public static void Resort(PDFCreatingToolViewModel viewModel)
        {
            // Renumbers every file from 1 in collection order, so three files get 1, 2 and 3
            // whatever their earlier numbers were.
            int i = 0;
            foreach (var item in viewModel.FileCollection)
            {
                item.FileNumber = ++i;
            }
        }

        /// <summary>
        /// Returns true when no listed file has the same path. String.CompareTo is
        /// culture-sensitive and case-sensitive, so "a.png" and "A.PNG" count as different files.
        /// </summary>
        public static bool CompareFile(PDFCreatingToolViewModel viewModel, FileModel model)
        {
            var result = true;

            foreach (var item in viewModel.FileCollection)
            {
                if (item.Path.CompareTo(model.Path) == 0)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        public static void InsertCommand(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as PDFCreatingToolDialog;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;

            Microsoft.Win32.OpenFileDialog opd = new Microsoft.Win32.OpenFileDialog();
            // The filter admits only .bmp, .jpg and .png images, and Multiselect lets several be
            // added at once.
            opd.Filter = "*Picture(*.bmp, *.png,*.jpg)|*.bmp;*.jpg;*.png";
            opd.Multiselect = true;
            if (opd.ShowDialog() == true)
            {
                foreach (string file in opd.FileNames)
                {
                    var model = new FileModel
                    {
                        Path = file
                    };

                    // A path already in the list shows FileRepeatText and stops the whole loop;
                    // files added earlier in this pass stay in the list.
                    if (!CompareFile(viewModel, model))
                    {
                        System.Windows.MessageBox.Show(viewModel.FileRepeatText);
                        return;
                    }
                    viewModel.FileCollection.Add(model);
                    // Each added file becomes current in turn, so the last file picked ends up
                    // selected.
                    viewModel.CurrentFile = model;
                }
            }

            Resort(viewModel);
        }

        public static void RemoveCommand(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as PDFCreatingToolDialog;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;
            // Removes only the single CurrentFile, renumbers the rest, then makes the last file
            // current.
            viewModel.FileCollection.Remove(viewModel.CurrentFile);
            Resort(viewModel);
            SelectedDefaultItem(viewModel);
        }

        public static void MoveUpCommand(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as PDFCreatingToolDialog;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;
            // Each move command finds CurrentFile by IndexOf and shifts it within the
            // ObservableCollection, then Resort renumbers the list to match the new order.
            int index = viewModel.FileCollection.IndexOf(viewModel.CurrentFile);
            viewModel.FileCollection.Move(index, index - 1);
            Resort(viewModel);
        }
        public static void MoveDownCommand(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as PDFCreatingToolDialog;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;
            int index = viewModel.FileCollection.IndexOf(viewModel.CurrentFile);
            viewModel.FileCollection.Move(index, index + 1);
            Resort(viewModel);
        }
        public static void TopCommand(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as PDFCreatingToolDialog;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;
            int index = viewModel.FileCollection.IndexOf(viewModel.CurrentFile);
            viewModel.FileCollection.Move(index, 0);
            Resort(viewModel);
        }
        public static void BottomCommand(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as PDFCreatingToolDialog;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;
            int index = viewModel.FileCollection.IndexOf(viewModel.CurrentFile);
            // Count - 1 is the last index, so the file goes to the bottom; a file already there
            // stays put.
            viewModel.FileCollection.Move(index, viewModel.FileCollection.Count - 1);
            Resort(viewModel);
        }

        public static void SwitchPathCommand(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as PDFCreatingToolDialog;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;

            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.ShowNewFolderButton = true;
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Only confirming with OK changes the folder, and the file name is then rebuilt
                // for the current format so it points into the new folder.
                viewModel.CurrentPath = folderBrowserDialog.SelectedPath;
                viewModel.CreateNewFileName(viewModel.OutputFormat.OutputFormatMode);
            }
        }

        /// <summary>
        /// Builds the list of paths to export. With no files selected in the list view, only the
        /// first file of FileCollection is taken, so three unselected files give one path.
        /// Otherwise the selected files are taken in selection order.
        /// </summary>
        public static List<string> GetExportList(PDFCreatingToolViewModel pDFCreatingToolViewModel)
        {
            var result = new List<string>();

            if (pDFCreatingToolViewModel.CurrentFiles.Count == 0 || pDFCreatingToolViewModel.CurrentFiles == null)
            {
                // 获取文件列表
                if (pDFCreatingToolViewModel.FileCollection.Count > 0)
                {
                    result.Add(pDFCreatingToolViewModel.FileCollection[0].Path);
                }
            }

            foreach (var item in pDFCreatingToolViewModel.CurrentFiles)
            {
                result.Add(item.Path);
            }


            return result;
        }

        /// <summary>
        /// Reverses CovertSetPDFQuality: 50, 75 and 100 map to High, Standard and Low, and any
        /// other number falls back to Standard.
        /// </summary>
        private static CompressionEnum ConvertToCompression(int Quality)
        {
            switch (Quality)
            {
                case 50:
                    return CompressionEnum.High;

                case 75:
                    return CompressionEnum.Standard;

                case 100:
                    return CompressionEnum.Low;

                default:
                    return CompressionEnum.Standard;
            }
        }

        public static void GenerateCommand(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as PDFCreatingToolDialog;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;
            // Generation stops silently when no language is chosen or there is nothing to export.
            if (viewModel.SelectLanguageOption is null)
            {
                return;
            }

            List<string> exportList = GetExportList(viewModel);
            if (exportList.Count == 0)
            {
                return;
            }
            viewModel.ServiceModel.Language = viewModel.SelectLanguageOption.DisplayName;
            viewModel.ServiceModel.OutputInfo.OutputFormat = viewModel.OutputFormat.OutputFormatMode;

            // The destination is FileName passed through
            // PathHelper.CreateNewNameIsExistSameFileName, not FileName itself.
            viewModel.ServiceModel.DstPath = PathHelper.CreateNewNameIsExistSameFileName(viewModel.FileName);
            viewModel.ServiceModel.CompressionType = ConvertToCompression(viewModel.Quality);

            VideoManagerViewModel vm = ViewModelLocator.GetInstance().VideoManagerViewModel;

            try
            {
                // The selected language is saved and the dialog closed only when Export returns
                // true; on false the window stays open for another try.
                if (ExportApplictionHelper.Instance.Export(exportList, viewModel.ServiceModel, true, vm, ViewModelLocator.MainViewInstance, App.SoftwareModel.IsUseSingleOCR, true, false))
                {
                    // 将选择的语言记录下来
                    LastSettingHelper.WriteValue("Key_PDFCreate_Language", viewModel.SelectLanguageOption.DisplayName);
                    win.Close();
                }
            }
            catch (Exception ex)
            {
                // An exception thrown by the export is logged and not rethrown, so the dialog
                // stays open and the language is not saved.
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Replaces the option collection with eight output formats on each call. Text, Word and
        /// Excel get no DisplayKey, unlike the other five.
        /// </summary>
        public static void InitailizedOutputFormat(PDFCreatingToolViewModel viewModel)
        {
            viewModel.OutputFormatOptionModels = new ObservableCollection<OutputFormatOptionModel>();
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.PDF, DisplayKey = "Key_OutputFormat_PDFImage" });
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.PDF_Text, DisplayKey = "Key_OutputFormat_PDFText" });
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.PDF_Searchable, DisplayKey = "Key_OutputFormat_PDFSearchable" });
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.TIF, DisplayKey = "Key_OutputFormat_TIF" });
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.Text });
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.Word });
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.Excel });
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.Epub_Text, DisplayKey = "Key_OutputFormat_EpubText" });
        }

        public static void InitailizedLanguageOption(PDFCreatingToolViewModel pDFCreatingToolViewModel)
        {
            // Runs only while LanguageOptionModels is null, so the OCR language query and the
            // default selection happen once per view model.
            if (pDFCreatingToolViewModel.LanguageOptionModels == null)
            {
                List<IRISRecoginizeLanguageModel> iRISRecoginizeLanguages = new List<IRISRecoginizeLanguageModel>();

                CmOCRProcessHelper.GetLanguage(out iRISRecoginizeLanguages); ;

                pDFCreatingToolViewModel.LanguageOptionModels = new ObservableCollection<LanguageOptionModel>();

                // If converting a language entry throws, the error is logged and any options added
                // before it remain.
                try
                {
                    foreach (IRISRecoginizeLanguageModel model in iRISRecoginizeLanguages)
                    {
                        pDFCreatingToolViewModel.LanguageOptionModels.Add(new LanguageOptionModel { LanguageKey = model.Key, DisplayName = model.Name });
                    }
                }
                catch (Exception e)
                {
                    LogHelper.LogError(e);
                }

                SetCurrentLanguage(pDFCreatingToolViewModel);
            }
        }

        /// <summary>
        /// Picks the language by display name in this order: the language in the navigation
        /// parameter, then the one saved under "Key_PDFCreate_Language" by GenerateCommand, then
        /// "Simplified chinese+English", then the first option. If the list is empty, the selection
        /// ends up null, and GenerateCommand then does nothing.
        /// </summary>
        private static void SetCurrentLanguage(PDFCreatingToolViewModel pDFCreatingToolViewModel)
        {
            string lastLanguage;
            if (ViewModelLocator.GetInstance().VisualizerNavigationViewModel.NavigationParameter.SelectLanguageOption is null)
            {
                lastLanguage = LastSettingHelper.ReadValue<string>("Key_PDFCreate_Language");
            }
            else
            {
                lastLanguage = ViewModelLocator.GetInstance().VisualizerNavigationViewModel.NavigationParameter.SelectLanguageOption.DisplayName;
            }

            var optionModel = pDFCreatingToolViewModel.LanguageOptionModels.FirstOrDefault(x => x.DisplayName == lastLanguage);

            if (optionModel != null)
            {
                pDFCreatingToolViewModel.SelectLanguageOption = optionModel;
            }
            else
            {
                var defaultNavigationItemOption = pDFCreatingToolViewModel.LanguageOptionModels.FirstOrDefault(x => x.DisplayName == "Simplified chinese+English");

                if (defaultNavigationItemOption != null)
                {
                    pDFCreatingToolViewModel.SelectLanguageOption = defaultNavigationItemOption;
                }
                else
                {
                    pDFCreatingToolViewModel.SelectLanguageOption = pDFCreatingToolViewModel.LanguageOptionModels.FirstOrDefault();
                }
            }
        }

        internal static void UnSelectedFile(EventCommandParameter obj)
        {
            // This handler expects the event parameter to be the view model itself and shows the
            // current file's number in a message box.
            PDFCreatingToolViewModel viewModel = obj.Parameter as PDFCreatingToolViewModel;
            System.Windows.MessageBox.Show("UnSelected:" + viewModel.CurrentFile.FileNumber);
        }

        internal static void SelectedFile(EventCommandParameter obj)
        {
            System.Windows.Controls.ListView listView = obj.Parameter as System.Windows.Controls.ListView;
            PDFCreatingToolViewModel viewModel = listView.DataContext as PDFCreatingToolViewModel;
            if (viewModel != null)
            {
                // CurrentFiles is rebuilt from the ListView's selection on every change, so it
                // always mirrors the on-screen selection that GetExportList reads.
                viewModel.CurrentFiles.Clear();

                foreach (var item in listView.SelectedItems)
                {
                    viewModel.CurrentFiles.Add(item as FileModel);
                }
            }
        }

        /// <summary>
        /// 更新控件是否可用
        /// </summary>
        /// <param name="pdfCreatingToolViewModel"></param>
        public static void UpdateControlIsEnabled(PDFCreatingToolViewModel pdfCreatingToolViewModel)
        {
            // ocr
            if (pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF_Searchable
                      || pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF_Text
                      || pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.Excel
                      || pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.Text
                      || pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.Word
                      || pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.Excel
                      || pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.Epub
                      || pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.Epub_Text)
            {
                // The language combo box is enabled only for formats that run text recognition:
                // text or searchable PDF, Text, Word, Excel, EPUB and EPUB text. Image PDF and TIF
                // leave it disabled.
                pdfCreatingToolViewModel.LanguageCmbEnabled = true;
            }
            else
            {
                pdfCreatingToolViewModel.LanguageCmbEnabled = false;
            }

            if (pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF)
            {
                // Image PDF takes its quality from the image-PDF compression setting and
                // searchable PDF from the searchable-PDF setting. Every other format gets a fixed
                // 75 with the quality control disabled, so PDF_Text resolves to Quality 75 and
                // QualityEnable false.
                pdfCreatingToolViewModel.Quality = CovertSetPDFQuality(
                  ViewModelLocator.GetInstance().SettingsViewModel.SelectPDFImageCompression.CompressionType);
                pdfCreatingToolViewModel.QualityEnable = true;
            }
            else if (pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF_Searchable)
            {
                pdfCreatingToolViewModel.Quality = CovertSetPDFQuality(
                  ViewModelLocator.GetInstance().SettingsViewModel.SelectPDFSearchCompression.CompressionType);
                pdfCreatingToolViewModel.QualityEnable = true;
            }
            else
            {
                pdfCreatingToolViewModel.Quality = 75;
                pdfCreatingToolViewModel.QualityEnable = false;
            }
        }
    }
}
