namespace SoltaRix.Models.CustomCommand
{
    /// <summary>
    /// Raised when the user chooses to save; carries no data.
    /// </summary>
    public delegate void SaveHandler();
}
