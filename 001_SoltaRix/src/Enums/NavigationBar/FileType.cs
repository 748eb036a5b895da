namespace SoltaRix.Enums.NavigationBar
{
    /// <summary>
    /// Stored as an int in FolderAddItemEventArg.ModelType.
    /// </summary>
    public enum FileType
    {
        Common
    }
}
