/*
 * BeginProcess is 0, the default value, and EndProcess is 1.
 */
namespace SoltaRix.Enums.FolderView
{
    public enum FolderProcessType
    {
        BeginProcess,
        EndProcess
    }
}
