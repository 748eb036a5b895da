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
        /// Each device of devPanes draws its frames into its pane.
        /// </summary>
        public void AddPreview(Dictionary<int, int> devPanes, VisualPreviewEnum previewType)
        {
            if (devPanes == null)
            {
                return;
            }
            foreach (var item in devPanes)
            {
                UpdateViewToDev(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Device devKey draws its frames (in every device state: the WPF pane has no other
        /// source) and pane paneIndex, unless frozen, shows them.
        /// </summary>
        public void UpdateViewToDev(int devKey, int paneIndex)
        {
            var device = DeviceListOps.Instance.DeviceList?.FirstOrDefault(o => o.CurrentDevice != null && o.CurrentDevice.Key == devKey);
            if (device == null)
            {
                return;
            }
            device.IsOpenRGBDraw = true;
            var pane = ViewModelLocator.GetInstance().VisualizerViewModel.GetAllFrames().ElementAtOrDefault(paneIndex);
            if (pane != null && !pane.IsFreenZeenVideo)
            {
                pane.RefreshView(device.VideoFrame);
            }
        }

        /// <summary>
        /// The empty pane paneIndex now holds device devKey (the visualizer filled its model): it
        /// shows the device as any pane does.
        /// </summary>
        public void SetEmptyViewToVideo(int devKey, int paneIndex)
        {
            UpdateViewToDev(devKey, paneIndex);
        }

        /// <summary>
        /// The preview rectangle of the first pane model that shows devKey.
        /// </summary>
        public Rectangle GetFirstContainerRect(int devKey)
        {
            var pane = ViewModelLocator.GetInstance().VisualizerViewModel.GetAllFrames().OfType<ImageRenderVisualModel>()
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

        /// <summary>
        /// OpenSetDesktopDetect drew nothing in the WPF panes, so there is nothing to take away.
        /// </summary>
        public void CloseDesktopDetect(int devKey)
        {
        }
    }
}
