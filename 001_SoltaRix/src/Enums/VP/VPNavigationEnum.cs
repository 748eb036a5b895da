/*
 * Visualizer is 0 and the default; SplitScreen is 1, Whiteboard 2.
 */
namespace SoltaRix.Enums.VP
{
    public enum VPNavigationEnum
    {
        Visualizer,
        SplitScreen,
        Whiteboard
    }
}
