using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Text box that takes digits only.
    /// </summary>
    public class AiNumericBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !e.Text.All(char.IsDigit);
            base.OnPreviewTextInput(e);
        }
    }
}
