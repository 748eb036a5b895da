/*
 * Hosts the preview window in one of two forms, chosen by the render mode passed at construction.
 * In Overlay mode it is a passive, non-activating frame whose only content is an SDL2 grid kept at
 * the window's size. Otherwise it becomes the main view: it is maximized and transparent, shows
 * FucView with the shared main view model as data context, and passes close, drop and mouse-up
 * events to the view-model service. Both forms hand the window to the title-bar service once it
 * has loaded.
 */
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.Services.Visualizer;
using LanleVel.MVVM.Framework;
using PreViewControl;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace SoltaRix.Views.Visualizer
{
    /// <summary>
    /// VisualPreviewWin.xaml 的交互逻辑
    /// </summary>
    public partial class VisualPreviewWin : Window
    {
        /// <summary>
        /// Without an argument, the form follows the application-wide App.RenderMode.
        /// </summary>
        public VisualPreviewWin() : this(App.RenderMode)
        {
        }

        /// <summary>
        /// mode Overlay gives the form the SDL2 panes show their video in (SDL2Pane).
        /// </summary>
        public VisualPreviewWin(Enums.SRenderMode mode)
        {
            InitializeComponent();
            this.Title = App.SoftwareModel.Soft_Name;
            this.Loaded += Window_Loaded;
            if (mode == Enums.SRenderMode.Overlay)
            {
                // It lies behind the main window and never takes the focus, the taskbar or a
                // frame of its own.
                ShowInTaskbar = false;
                ShowActivated = false;
                ResizeMode = ResizeMode.NoResize;
                SDL2Grid grid = new SDL2Grid();
                // The bindings point at the element named Win, so the grid follows the window's
                // actual size as it changes instead of holding a fixed size.
                grid.SetBinding(SDL2Grid.WidthProperty, new Binding("ActualWidth") { ElementName = "Win" });
                grid.SetBinding(SDL2Grid.HeightProperty, new Binding("ActualHeight") { ElementName = "Win" });
                AddChild(grid);
            }
            else
            {
                AllowDrop = true;
                // Registering the window here lets other code reached through the locator find it
                // as the main view.
                ViewModelLocator.MainViewInstance = this;
                WindowState = WindowState.Maximized;
                // The last settings are written while the window closes, before it is gone.
                Closing += (s, e) => ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.WriteLastsetting();
                Closed += VisualPreviewWin_Closed;
                Drop += VisualPreviewWin_Drop;
                MouseLeftButtonUp += VisualPreviewWin_MouseLeftButtonUp;
                DataContext = ViewModelLocator.GetInstance().CommonMainViewModel;
                FucView grid = new FucView();

                AddChild(grid);
                // This is set in the constructor because WPF accepts AllowsTransparency only
                // before the window is shown.
                AllowsTransparency = true;
            }
        }

        private void VisualPreviewWin_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Each forwarded event packs the window and the original event args into one
            // parameter, so the service can act on both.
            CommoMainViewModelService.MouseLeftButtonUp(new EventCommandParameter() { Parameter = this, EventArgs = e });
        }

        private void VisualPreviewWin_Drop(object sender, DragEventArgs e)
        {
            // A drop on the window goes to the service's DragEnter entry point.
            CommoMainViewModelService.DragEnter(new EventCommandParameter() { Parameter = this, EventArgs = e });
        }

        private void VisualPreviewWin_Closed(object sender, EventArgs e)
        {
            CommoMainViewModelService.Close(new EventCommandParameter() { Parameter = this, EventArgs = e });
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs in both modes, because the Loaded handler is attached before the mode is
            // checked.
            IocContainer.Resolve<ITitleBarSvc>().MainWinLoad(this);
        }
    }
}
