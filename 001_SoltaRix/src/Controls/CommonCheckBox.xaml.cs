using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Interaction logic for CommonCheckBox.xaml
    /// </summary>
    public partial class CommonCheckBox : CheckBox
    {
        /// <summary>
        /// A check box whose look comes entirely from its XAML; no behaviour is added here.
        /// </summary>
        public CommonCheckBox()
        {
            InitializeComponent();
        }
    }
}
