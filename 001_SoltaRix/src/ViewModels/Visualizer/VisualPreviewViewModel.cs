/*
 * Holds the visualizer model shown in a preview and notifies bindings whenever it is replaced. All
 * three base-class initialisation hooks are empty.
 */
using SoltaRix.Models.Visualizer;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.Visualizer
{
    public class VisualPreviewViewModel:BaseViewModel
    {
        #region properties

        private VisualizerModel curVisualModel;
        public VisualizerModel CurVisualModel
        {
            get { return curVisualModel; }
            set
            {
                // Any assignment raises PropertyChanged, including null or the same instance.
                curVisualModel = value;
                RaisePropertyChanged("CurVisualModel");
            }
        }

        #endregion

        #region 构造器
        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {

        }

        protected override void RegisterLanguageHandle()
        {

        }

        #endregion
    }
}
