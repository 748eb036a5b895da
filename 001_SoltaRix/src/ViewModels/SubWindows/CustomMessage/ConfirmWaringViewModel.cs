namespace SoltaRix.ViewModels.SubWindows.CustomMessage
{
    /// <summary>
    /// A warning that asks for confirmation (IWarningDialogFactory.CreateConfirmWarningDialog);
    /// the answer is BaseWaringViewModel.ConfirmClick.
    /// </summary>
    public class ConfirmWaringViewModel : BaseWaringViewModel
    {
    }
}
