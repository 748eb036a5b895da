using System.Windows;

namespace SoltaRix.ViewModels.Services.Visualizer
{
    /// <summary>
    /// The title bar for the SDL2 renderer. The window is handled as for the image renderer; in
    /// addition the panes' video windows (SDL2Pane) follow the main window: they move, size,
    /// hide when it is minimised and show again when it is restored, and close with it. They are
    /// hidden while the whiteboard or the annotation layer is up.
    /// </summary>
    public class SDLRenderTitleBarSvc : ImageRenderTitleSvc
    {
        /// <summary>
        /// The whiteboard panel's state, as SetWiteBorderState gives it.
        /// </summary>
        private string whiteBorderState;

        /// <summary>
        /// Maximising, restoring and minimising (MaxSize, Normal, MinWin, a double click or the
        /// system) change the window's size and state, and clicking it raises it above the video:
        /// the video follows each. Overlay-form windows load through here too and are left alone.
        /// </summary>
        public override void MainWinLoad(Window win)
        {
            base.MainWinLoad(win);
            if (win == null || win != ViewModelLocator.MainViewInstance)
            {
                return;
            }
            win.SizeChanged += (s, e) => LocationChanged();
            win.StateChanged += (s, e) => LocationChanged();
            win.Activated += (s, e) => LocationChanged();
            LocationChanged();
        }

        /// <summary>
        /// The main window has moved (also while it is dragged) or changed: the video follows it.
        /// </summary>
        public override void LocationChanged()
        {
            Window main = ViewModelLocator.MainViewInstance;
            SDL2Pane.PlaceAll(main, !IsVideoHidden() && main != null && main.IsVisible && main.WindowState != WindowState.Minimized);
        }

        public override void SetWiteBorderState(string state)
        {
            whiteBorderState = state;
            LocationChanged();
        }

        /// <summary>
        /// The whiteboard and the annotation layer hide the video while the whiteboard tab is on;
        /// the panel keeps its state when the tab is left, the video shows again then.
        /// </summary>
        private bool IsVideoHidden()
        {
            return (whiteBorderState == "WhiteBorder" || whiteBorderState == "Annotation")
                && ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.VisualizerViewModel.IsWhiteBorder;
        }
    }
}
