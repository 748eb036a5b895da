namespace SoltaRix.Enums
{
    /// <summary>
    /// Stored as an int in FolderAddItemEventArg.ModelType.
    /// </summary>
    public enum ModelTypeEnum
    {
        BarcodeModel
    }
}
