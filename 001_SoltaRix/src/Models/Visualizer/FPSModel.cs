/*
 * Option item holding a frame rate; setting FPS raises an "FPS" notification.
 */
namespace SoltaRix.Models.Visualizer
{
    public class FPSModel : BaseOptionModel
    {
        // fps
        private int fps;
        public int FPS
        {
            get { return fps; }
            set { fps = value; RaisePropertyChanged("FPS"); }
        }
    }
}
