namespace SoltaRix.Services.SubWindows
{
    /// <summary>
    /// Shows a modal warning; null or empty content keeps the view model's own text.
    /// </summary>
    public interface IWarningDialogFactory
    {
        void CreateConfirmWarningDialog(string warningContent);

        void CreateDiskWarningDialog(string warningContent);
    }
}
