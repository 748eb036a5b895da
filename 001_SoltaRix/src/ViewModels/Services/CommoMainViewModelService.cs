/*
 * Handles main-window events that arrive as EventCommandParameter. On load it maximizes the
 * window, sets the title and publishes the window as ViewModelLocator.MainViewInstance for other
 * services. Mouse-up restores the cursor. Close defers to HeaderViewModelService unless
 * SoftClosing is set. A file dragged onto the window sends a single .jpg or .png into the
 * visualizer.
 */
using SoltaRix.Helpers;
using SoltaRix.ViewModels.Visualizer;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.Services
{
    public class CommoMainViewModelService
    {
        /// <summary>
        /// Shared flag: while it is true, Close does nothing and CustomHotKeyViewModelService
        /// ignores global key presses.
        /// </summary>
        public static bool SoftClosing = false;

        internal static void Loaded(EventCommandParameter obj)
        {
            var win = obj.Parameter as Window;
            if (win == null) return;
            win.WindowState = WindowState.Maximized;
            var vm = win.DataContext as CommonMainViewModel;
            vm.Title = App.SoftwareModel.Soft_Name;

            // Stored so the hotkey service can read the main window's IsActive, WindowState and
            // Title.
            ViewModelLocator.MainViewInstance = win;
        }
        public static void MouseLeftButtonUp(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;

            win.Cursor = Cursors.Arrow;
            var vm = win.DataContext as CommonMainViewModel;
            // Ends the mouse-down state on the view model when the left button is released.
            if (vm != null) vm.IsMouseDown = false;
        }

        internal static void Close(EventCommandParameter obj)
        {
            if (SoftClosing)
            {
                return;
            }

            var win = obj.Parameter as Window;
            HeaderViewModelService.CloseWindow(win, true);
        }

        internal static void DragEnter(EventCommandParameter parameter)
        {
            // The window's DataContext is the CommonMainViewModel, as in Loaded; the drop goes to
            // the VisualMainViewModel it holds.
            VisualMainViewModel vm = ((parameter.Parameter as Window).DataContext as CommonMainViewModel).VisualMainViewModel;

            DragEventArgs e = parameter.EventArgs as DragEventArgs;
            string[] paths = null;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                paths = e.Data.GetData(DataFormats.FileDrop) as string[];
            // Drag data without a file drop, such as dragged text, leaves Effects untouched and
            // ignores the event.
            if (paths == null)
            {
                return;
            }
            if (paths.Count() == 0)
            {
                e.Effects = DragDropEffects.None;
                return;
            }
            //只取第一个
            string path = paths.FirstOrDefault();
            // Only the first path is examined; a directory or a missing file falls through to
            // Effects None.
            if (File.Exists(path))
            {
                // The extension test is case-insensitive through ToLower, so photo.PNG passes
                // while .jpeg or .bmp do not.
                if (Path.GetExtension(path).ToLower() == ".jpg" || Path.GetExtension(path).ToLower() == ".png")
                {
                    // An image that is already in the visualizer raises an auto-closing warning
                    // and returns without setting Effects.
                    if (vm.VisualizerViewModel.IsHasImagePath(path))
                    {
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_RepeatInsert"]);
                        return;
                    }

                    e.Effects = DragDropEffects.Copy;
                    // Dragging over the window only shows the copy cursor; the image is taken
                    // when it is dropped.
                    if (e.RoutedEvent != DragDrop.DropEvent)
                    {
                        return;
                    }
                    // DropImage takes a queue, so the single path is wrapped in a one-item queue.
                    Queue<string> q = new Queue<string>();
                    q.Enqueue(path);
                    vm.VisualizerViewModel.DropImage(q);

                    return;
                }
            }

            e.Effects = DragDropEffects.None;
        }
    }
}
