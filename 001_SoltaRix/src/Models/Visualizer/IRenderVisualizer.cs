namespace SoltaRix.Models.Visualizer
{
    public interface IRenderVisualizer
    {
        void SetAngle(int devKey, int angle);
        void Mirror(int devKey);
        void Flip(int devKey);
        void RefreshView(System.Windows.Media.ImageSource imageSource);
        /// <summary>
        /// currentScale is read and written back through ref, and holds the resulting scale. The
        /// return value is the change the zoom applied: a factor for the SDL renderer, an added
        /// amount for the WPF one.
        /// </summary>
        double SoftZoom(int type, int devKey,ref double currentScale);
        System.Drawing.Rectangle GetVideoRect(int devKey, double orignalWidth, double orignalHeight);
        /// <summary>
        /// Offsets are adjusted in place through ref. isMain picks the main or the secondary view.
        /// </summary>
        void OffsetView(bool isMain, ref double offsetX, ref double offsetY);
        void SetFreeZeen(ViewModels.VideoManager.MainDevice dv, int winKey, bool isFreeZeen);
        void SetViewOrignal(int devKey,bool isOrignal);
        void ResetLocaltionByKey(int devKey);
        void SetViewOpmation(int devKey);
        SoltaRix.Enums.VP.P4WRateEnum GetCurrentAngleByKey(int devKey);
        /// <summary>
        /// Scales around the given centre point instead of the view's own centre.
        /// </summary>
        void SetScaleByAnyCenter(int devKey, double centerX, double centerY, double scaleValue);
    }
}
