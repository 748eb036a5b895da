/*
 * In is 0 and the default value; Out is 1.
 */
namespace SoltaRix.Enums.FullScreenWindows
{
    public enum ZoomType
    {
        In,
        Out
    }
}
