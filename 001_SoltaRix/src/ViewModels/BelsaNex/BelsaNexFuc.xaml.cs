using System.Windows;

namespace SoltaRix.ViewModels.BelsaNex
{
    /// <summary>
    /// BelsaNexFuc.xaml 的交互逻辑: the BelsaNex main window, driven by BelsaNexFucViewModel.
    /// </summary>
    public partial class BelsaNexFuc : Window
    {
        public BelsaNexFuc()
        {
            InitializeComponent();
        }
    }
}
