/*
 * Button subclass whose constructor only loads its XAML part; it adds no members of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// DeleteButton.xaml 的交互逻辑
    /// </summary>
    public partial class DeleteButton : Button
    {
        
        public DeleteButton()
        {
            InitializeComponent();
        }

      
    }
}
