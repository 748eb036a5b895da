/*
 * Add is 0 and the default; Delete is 1 and DeleteAll 2.
 */
namespace SoltaRix.Enums.FolderView
{
    public enum OperationType
    {
        Add,
        Delete,
        DeleteAll
    }
}
