/*
 * Turns the ordered list of page image paths from a book scan into the list of files to export,
 * according to the chosen ExportType. Entries come in pairs and may be empty strings for blank
 * slots. Most modes only reorder or filter the paths, while Combine merges each pair into one
 * image through CombineExport. CombineExport merges on a worker task behind a modal progress
 * window and returns whether the user cancelled, which BookExport turns into an exception. In
 * Combine mode the caller's exportList may be changed in place.
 */
namespace SoltaRix.Services.Navigation
{
    using SoltaRix.Enums;
    using SoltaRix.Helpers;
    using SoltaRix.Helpers.ImageManager;
    using SoltaRix.Services.SubWindows;
    using SoltaRix.ViewModels.SubWindows;
    using LanleVel.MVVM.Framework;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.ExceptionServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    public class BookExportService : IBookExport
    {
        public List<string> BookExport(ExportType exportType, List<string> exportList, int compressionRate)
        {
            List<string> list = new List<string>();
            switch (exportType)
            {
                case ExportType.Combine:
                {
                    // Combine needs at least two entries. When both the second and the
                    // second-to-last entries are empty, they are dropped and the last entry moves
                    // to index 1. For example, [A, "", B, C, "", D] becomes [A, B, C, D] and then
                    // [A, D, B, C], so A pairs with D and B pairs with C.
                    string secondPage = exportList[1];
                    string secondLastPage = exportList[exportList.Count - 2];
                    if (string.IsNullOrEmpty(secondPage) && string.IsNullOrEmpty(secondLastPage))
                    {
                        exportList.RemoveAt(1);
                        exportList.RemoveAt(exportList.Count - 2);
                        string item = exportList.Last<string>();
                        exportList.Remove(item);
                        exportList.Insert(1, item);
                    }
                    // A cancel from the progress window surfaces as an exception instead of a
                    // partial list.
                    if (CombineExport(exportList, list, compressionRate))
                    {
                        throw new Exception("user cancel");
                    }
                    break;
                }
                case ExportType.NotCombine:
                {
                    // Swaps each pair, keeping empty entries, so [a, b, c, d] gives [b, a, d, c].
                    // The count must be even, or exportList[i + 1] is out of range on the last
                    // pass.
                    for (int i = 0; i < exportList.Count; i += 2)
                    {
                        list.Add(exportList[i + 1]);
                        list.Add(exportList[i]);
                    }
                    break;
                }
                case ExportType.EvenOnly:
                {
                    if ((exportList != null) && (exportList.Count != 0))
                    {
                        // The first entry is kept only when it is non-empty and its path contains
                        // neither "_Left" nor "_Right". After it come the non-empty entries at odd
                        // indexes 1, 3, 5 and so on.
                        if (!string.IsNullOrEmpty(exportList.First<string>()) && (!exportList.First<string>().Contains("_Left") && !exportList.First<string>().Contains("_Right")))
                        {
                            list.Add(exportList.First<string>());
                        }
                        for (int m = 1; m < exportList.Count; m += 2)
                        {
                            if (!string.IsNullOrEmpty(exportList[m]))
                            {
                                list.Add(exportList[m]);
                            }
                        }
                    }
                    break;
                }
                case ExportType.OddOnly:
                {
                    if ((exportList != null) && (exportList.Count != 0))
                    {
                        // Takes the non-empty entries at even indexes 0, 2, 4 and so on, then the
                        // last entry again when it is non-empty and carries neither marker.
                        for (int k = 0; k < exportList.Count; k += 2)
                        {
                            if (!string.IsNullOrEmpty(exportList[k]))
                            {
                                list.Add(exportList[k]);
                            }
                        }
                        if (!string.IsNullOrEmpty(exportList.Last<string>()) && (!exportList.Last<string>().Contains("_Left") && !exportList.Last<string>().Contains("_Right")))
                        {
                            list.Add(exportList.Last<string>());
                        }
                    }
                    break;
                }
                case ExportType.NotCombineFlipRight:
                {
                    foreach (string page in exportList)
                    {
                        if (!string.IsNullOrEmpty(page))
                        {
                            list.Add(page);
                        }
                    }
                    break;
                }
                default:
                {
                    return list;
                }
            }
            return list;
        }

        private static bool CombineExport(List<string> srcPathList, List<string> srcProPathList, int compressionRate)
        {
            bool isCancel = false;
            string item = LanguageHelper.CurrentPackage["BEINGMERGED"];
            int currentPage = 0;
            string exportMark = LanguageHelper.CurrentPackage["EXPORTTIPMIDDLEKEY"];
            // Progress is counted in pairs: six paths give a total of 3, shown as 0, the localized
            // separator and 3 before the first merge.
            string allPage = (srcPathList.Count / 2).ToString();
            string fullText = currentPage + exportMark + allPage;
            IProcessWindowFactory factory = IocContainer.Resolve<IProcessWindowFactory>();
            // The window's cancel callback only sets isCancel. The worker checks it before each
            // pair, so a merge already running finishes before the loop stops.
            Window messageDialog = factory.CreateProcessWindow(item, null, fullText, () => isCancel = true, true);
            Exception error = null;
            Task.Factory.StartNew(delegate {
                try
                {
                for (int i = 0; i < srcPathList.Count; i += 2)
                {
                    if (isCancel)
                    {
                        break;
                    }
                    int previousPage = currentPage;
                    currentPage = previousPage + 1;
                    // The window belongs to the UI thread, so the text is updated through the
                    // dispatcher. Invoke waits for the update, so the text always matches this
                    // pass.
                    Application.Current.Dispatcher.Invoke((Action) (() => factory.UpdatePageText(currentPage + exportMark + allPage)), new object[0]);
                    string folder = PathHelper.CreateDstTempleImageFilePath(NavigationEnum.Book, string.Empty);
                    // Each pass merges entries i and i + 1 into a new temporary file and appends
                    // its path, so the output keeps the pair order.
                    ImageProcessHelper.ToolBar_Merge(srcPathList[i], srcPathList[i + 1], folder, MergeModeEnum.BookAdjust);
                    srcProPathList.Add(folder);
                }
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                // Closing the window ends ShowDialog, so the merged list is complete, or cut short
                // by cancelling or an error, by the time isCancel is returned.
                Application.Current.Dispatcher.BeginInvoke((Action) (() => messageDialog.Close()), new object[0]);
                }
            });
            // ShowDialog blocks this thread while still pumping messages. That lets the worker's
            // Invoke and BeginInvoke calls run, and it returns once the finally block closes the
            // window.
            messageDialog.ShowDialog();
            if (error != null)
            {
                // A worker error is rethrown here on the calling thread with its original stack
                // trace kept.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            return isCancel;
        }
    }
}
