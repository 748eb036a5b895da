/*
 * Defines an enum of focus states whose only member is Ready.
 */
namespace SoltaRix.ViewModels.Services
{
    public enum FocusStateEnum
    {
        Ready
    }
}
