using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SoltaRix.Enums.VP;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Models.Visualizer;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.VideoManager;

namespace SoltaRix.Services.Visualizer
{
    /// <summary>
    /// The WPF image renderer: each pane's ImageRenderVisualModel gets the frames of the device
    /// whose key it holds as an image, so placing a device is a matter of the pane's model.
    /// </summary>
    public class ImageRenderVisualizerSvc : IRenderVisulizerOptionSvc
    {
        /// <summary>
        /// Nothing to attach: a pane shows the device whose key its model holds, which the
        /// visualizer sets before calling.
        /// </summary>
        public void AddPreview(Dictionary<int, int> devPanes, VisualPreviewEnum previewType)
        {
        }

        public void UpdateViewToDev(int devKey, int paneIndex)
        {
        }

        /// <summary>
        /// The empty pane paneIndex now holds device devKey (the visualizer filled its model): the
        /// device draws its frames and the pane shows the current one at once; later ones reach it
        /// as the device's frame changes.
        /// </summary>
        public void SetEmptyViewToVideo(int devKey, int paneIndex)
        {
            var device = DeviceListOps.Instance.DeviceList?.FirstOrDefault(o => o.CurrentDevice != null && o.CurrentDevice.Key == devKey);
            var groups = ViewModelLocator.GetInstance().VisualizerViewModel.VisualizerModels;
            var pane = groups?.Where(g => g.SubItems != null).SelectMany(g => g.SubItems).ElementAtOrDefault(paneIndex);
            if (device == null || pane == null)
            {
                return;
            }
            DeviceListOps.Instance.SetRGBDrawStatus(devKey, true);
            pane.RefreshView(device.VideoFrame);
        }

        /// <summary>
        /// The preview rectangle of the first pane model that shows devKey.
        /// </summary>
        public Rectangle GetFirstContainerRect(int devKey)
        {
            var groups = ViewModelLocator.GetInstance().VisualizerViewModel.VisualizerModels;
            if (groups == null)
            {
                return Rectangle.Empty;
            }
            var pane = groups.Where(g => g.SubItems != null)
                             .SelectMany(g => g.SubItems)
                             .OfType<ImageRenderVisualModel>()
                             .FirstOrDefault(m => m.Key == devKey);
            return pane == null ? Rectangle.Empty : new Rectangle(0, 0, pane.PreviewImageRect.Width, pane.PreviewImageRect.Height);
        }

        /// <summary>
        /// The rectangles are read for cropping; WPF panes have no outline layer, so nothing is
        /// drawn.
        /// </summary>
        public void OpenSetDesktopDetect(int devKey, double ratioW, double ratioH, string rectXml, ref List<MRectR> rects)
        {
            rects = DesktopDetectResult.Parse(rectXml);
        }

        public void CloseDesktopDetect(int devKey)
        {
        }
    }
}
