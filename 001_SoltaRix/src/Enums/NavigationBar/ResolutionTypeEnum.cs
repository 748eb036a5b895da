/*
 * None is 0 and the default; Normal, VideoCapture and VisualizerType follow as 1 to 3.
 */
namespace SoltaRix.Enums.NavigationBar
{
    public enum ResolutionTypeEnum
    {
        None,
        Normal,
        VideoCapture,
        VisualizerType
    }
}
