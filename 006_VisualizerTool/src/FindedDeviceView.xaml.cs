/*
 * Code-behind for a WPF window that does nothing beyond loading its XAML-defined content when
 * constructed.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using System.Windows.Interop;

namespace VisualizerTool
{
	/// <summary>
	/// 扫描到的设备显示界面
	/// </summary>
    public partial class FindedDeviceView : Window
    {
        public FindedDeviceView()
        {
            // Builds the controls declared in the window's XAML, so named elements stay null until
            // this call returns.
            InitializeComponent();
        }
    }
}
