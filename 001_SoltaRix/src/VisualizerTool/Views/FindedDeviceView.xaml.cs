/*
 * Code-behind of a WPF window that only loads its XAML markup; it keeps no state or handlers.
 */
using System.Windows;

namespace SoltaRix.VisualizerTool.Views
{
	/// <summary>
	/// 扫描到的设备显示界面
	/// </summary>
    public partial class FindedDeviceView : Window
    {
        public FindedDeviceView()
        {
            InitializeComponent();
        }
    }
}
