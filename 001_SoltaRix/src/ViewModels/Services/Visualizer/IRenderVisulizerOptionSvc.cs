using System.Collections.Generic;
using System.Drawing;
using SoltaRix.Enums.VP;
using SoltaRix.Helpers.CmImage;

namespace SoltaRix.ViewModels.Services.Visualizer
{
    /// <summary>
    /// How the visualizer's panes show the devices: by SDL2 on native surfaces or by WPF images.
    /// A pane index is the flattened position of the pane in the visualizer's layout.
    /// </summary>
    public interface IRenderVisulizerOptionSvc
    {
        /// <summary>
        /// Shows each device of devPanes (device key to pane index) in its pane.
        /// </summary>
        void AddPreview(Dictionary<int, int> devPanes, VisualPreviewEnum previewType);

        /// <summary>
        /// Shows device devKey in pane paneIndex instead of the device it showed.
        /// </summary>
        void UpdateViewToDev(int devKey, int paneIndex);

        /// <summary>
        /// Puts device devKey into the empty pane paneIndex.
        /// </summary>
        void SetEmptyViewToVideo(int devKey, int paneIndex);

        /// <summary>
        /// The pixel size of the first pane that shows device devKey; empty when none does.
        /// </summary>
        Rectangle GetFirstContainerRect(int devKey);

        /// <summary>
        /// Reads the rectangles of the desktop detector's result (frame pixels) into rects and
        /// outlines the first one in the panes of devKey; ratioW and ratioH turn frame pixels into
        /// pane pixels.
        /// </summary>
        void OpenSetDesktopDetect(int devKey, double ratioW, double ratioH, string rectXml, ref List<MRectR> rects);

        void CloseDesktopDetect(int devKey);
    }
}
