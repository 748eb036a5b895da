/*
 * Display modes; Original and Optimal resize the element, Free changes nothing.
 */
namespace LanleVel.Controls.Transforms.Models
{
    public enum ViewMode
    {
        Original,
        Optimal,
        Free
    }
}
