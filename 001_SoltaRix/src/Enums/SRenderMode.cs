namespace SoltaRix.Enums
{
    /// <summary>
    /// App.RenderMode: a RenderModel setting of 0 selects SDL2 and any other number WPFIMAGE
    /// (App.xaml.cs).
    /// </summary>
    public enum SRenderMode
    {
        SDL2 = 0,
        WPFIMAGE = 1,
        Overlay = 2
    }
}
