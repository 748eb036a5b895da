using System.Windows;

namespace SoltaRix.ViewModels.Services.Visualizer
{
    /// <summary>
    /// What the visualizer's title bar does to the main window; the SDL and the image renderer
    /// each have one (registered by ViewModelLocator from App.RenderMode).
    /// </summary>
    public interface ITitleBarSvc
    {
        void MainWinLoad(Window win);

        void MaxSize(Window win);

        void Normal(Window win);

        void MinWin(Window win);

        /// <summary>
        /// Starts dragging the window; win may be null, then nothing happens.
        /// </summary>
        void MouseLeftButtonDown(Window win);

        void MouseLeftButtonUp();

        void LocationChanged();

        /// <summary>
        /// The whiteboard panel's state as its raw name: "WhiteBorder", "Annotation" or another
        /// (mouse).
        /// </summary>
        void SetWiteBorderState(string state);
    }
}
