using System.Windows.Controls;

namespace VisualizerTool.UserControls
{
    /// <summary>
    /// One image; SignalControl stacks five of them and shows one.
    /// </summary>
    public partial class ImageUC : UserControl
    {
        public ImageUC()
        {
            InitializeComponent();
        }
    }
}
