namespace SoltaRix.ViewModels.Services.Visualizer
{
    /// <summary>
    /// The title bar for the SDL2 renderer. The window is handled as for the image renderer; the
    /// difference is the whiteboard: SDL draws on native surfaces, which WPF cannot draw over, so
    /// they are hidden while the whiteboard or the annotation layer is up.
    /// </summary>
    public class SDLRenderTitleBarSvc : ImageRenderTitleSvc
    {
        public override void SetWiteBorderState(string state)
        {
            SDL2Grid.SetSurfacesVisible(state != "WhiteBorder" && state != "Annotation");
        }
    }
}
