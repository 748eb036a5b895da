namespace SoltaRix.Models.CustomCommand
{
    /// <summary>
    /// Raised when the user chooses to cancel; carries no data.
    /// </summary>
    public delegate void CancelHandler();
}
