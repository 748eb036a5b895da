namespace SoltaRix.Models.ExecuteModel
{
    /// <summary>
    /// Marks a navigation whose work can be started and stopped (every BaseNavigationViewModel);
    /// no caller reaches a member through it.
    /// </summary>
    public interface IStartAndStop
    {
    }
}
