namespace SoltaRix.Enums.FolderView
{
    public enum OperationType
    {
        Delete,
        DeleteAll
    }
}
