/*
 * Holds the view state for a video frame shown through an ImageSource, with rotation, mirror,
 * flip, zoom and pan all kept in bindable properties of this model. Orientation commands write
 * Rotate and the VideoScaleX/VideoScaleY pair, and GetCurrentAngleByKey reads that same pair back
 * as an enum, so the two sides must agree. Zoom steps and scale requests change Scale within
 * MinScale..MaxScale. Pans add up in MOffsetX/MOffsetY, which GetVideoRect adds to
 * PreviewImageRect and which a location reset sets back to zero. No method reads its devKey
 * argument, so one state serves every key.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Linq.Expressions;
using SoltaRix.Enums.VP;
using SoltaRix.ViewModels.VideoManager;
using PreViewControl;
using System.Windows;
using System.Windows.Media;

namespace SoltaRix.Models.Visualizer
{
    public class ImageRenderVisualModel : VisualizerModel
    {
        #region 属性定义

        private bool isDeviceTransform = false;

        /// <summary>
        /// Reports true in every case, while SDLRenderVisualModel makes it depend on IsVideoModel.
        /// </summary>
        public override bool IsDeviceTransform
        {
            get
            {
                return true;
            }
        }

        private double maxScale = 10;
        /// <summary>
        /// Upper bound for Scale in SoftZoom and SetScaleByAnyCenter; setting it does not re-clamp
        /// a Scale that is already above the new value.
        /// </summary>
        public override double MaxScale
        {
            get { return maxScale; }
            set
            {
                maxScale = value;
                RaisePropertyChanged("MaxScale");
            }
        }

        private double minScale = 1;
        public override double MinScale
        {
            get { return minScale; }
            set
            {
                // Notifies only on an actual change, whereas the MaxScale setter raises on every
                // assignment.
                if (minScale != value)
                {
                    minScale = value;
                    RaisePropertyChanged("MinScale");
                }
            }
        }
  
        /// <summary>
        /// Accumulated pan that GetVideoRect adds to PreviewImageRect's position; OffsetView adds
        /// to it and a location reset sets it back to 0.
        /// </summary>
        private double mOffsetX;
        public double MOffsetX
        {
            get { return mOffsetX; }
            set
            {
                mOffsetX = value;
                RaisePropertyChanged("MOffsetX");
            }
        }

        private double mOffsetY;
        public double MOffsetY
        {
            get { return mOffsetY; }
            set
            {
                mOffsetY = value;
                RaisePropertyChanged("MOffsetY");
            }
        }

        private System.Drawing.Rectangle previewImageRect;
        public System.Drawing.Rectangle PreviewImageRect
        {
            get { return previewImageRect; }
            set
            {
                previewImageRect = value;
                RaisePropertyChanged("PreviewImageRect");
            }
        }

        /// <summary>
        /// Last pan step stored by a non-main OffsetView call, which a main-view call reads back.
        /// </summary>
        private double deltaOffsetX;
        public double DeltaOffsetX
        {
            get { return deltaOffsetX; }
            set
            {
                deltaOffsetX = value;
                RaisePropertyChanged("DeltaOffsetX");
            }
        }

        private double deltaOffsetY;
        public double DeltaOffsetY
        {
            get { return deltaOffsetY; }
            set
            {
                deltaOffsetY = value;
                RaisePropertyChanged("DeltaOffsetY");
            }
        }

        /// <summary>
        /// Set to true by each non-main OffsetView call; this class never sets it back to false.
        /// </summary>
        private bool isOffsetChanged;
        public bool IsOffsetChanged
        {
            get { return isOffsetChanged; }
            set
            {
                isOffsetChanged = value;
                RaisePropertyChanged("IsOffsetChanged");
            }
        }

        private bool isResetLocation;
        public override bool IsResetLocation
        {
            get
            {
                return isResetLocation;
            }
            set
            {
                isResetLocation = value;
                // Only a true value resets: it leaves one-to-one mode and zeroes both offsets,
                // each through its setter so bindings see the change; false only stores and
                // notifies.
                if (value)
                {
                    IsOneToOne = false;
                    MOffsetX = 0;
                    MOffsetY = 0;
                }
                RaisePropertyChanged("IsResetLocation");
            }
        }

        private bool isOrignal;
        public override bool IsOrignal
        {
            get { return isOrignal; }
            set
            {
                isOrignal = value;
                RaisePropertyChanged("IsOrignal");
            }
        }
        #endregion


        #region 方法

        public ImageRenderVisualModel(string uid)
            : base(uid)
        {

        }

        public override void SetAngle(int devKey, int angle)
        {
            // Unit scales mark the state as a plain rotation, which GetCurrentAngleByKey needs
            // before it maps Rotate to an angle; this also replaces the scale pair left by an
            // earlier Mirror or Flip.
            VideoScaleX = 1;
            VideoScaleY = 1;
            Rotate = angle;
        }

        /// <summary>
        /// Mirror negates X (ScaleX = -1) with rotation cleared; GetCurrentAngleByKey maps this
        /// pair back to Mirror.
        /// </summary>
        public override void Mirror(int devKey)
        {
            Rotate = 0;
            VideoScaleX = -1;
            VideoScaleY = 1;
        }

        /// <summary>
        /// Flip is a vertical negation (ScaleY = -1); GetCurrentAngleByKey reports this pair as Flip.
        /// </summary>
        public override void Flip(int devKey)
        {
            Rotate = 0;
            VideoScaleX = 1;
            VideoScaleY = -1;
        }

        public override void RefreshView(ImageSource imageSource)
        {
            FrameSource = imageSource;
        }

        public override double SoftZoom(int type, int devKey, ref double currentScale)
        {
            double zoomValue = 1;
            // Type 2 steps up by 0.1 and type -2 steps down by 0.1; any other type leaves Scale
            // alone and returns 1.
            if (type == 2)
            {                
                zoomValue = 0.1;
                // Clamped at MaxScale, returning only the part of the step actually applied: Scale
                // 9.95 plus 0.1 gives 10.05, which is >= 10, so 0.05 is returned and Scale becomes
                // 10.
                if ((Scale + zoomValue) >= MaxScale)
                {
                    zoomValue = MaxScale - Scale;
                    Scale = MaxScale;
                }
                else
                {                    
                    Scale += zoomValue;
                }
            }
            else if (type == -2)
            {                
                zoomValue = -0.1;
                // Floored at MinScale the same way: Scale 1.05 minus 0.1 gives 0.95, which is <=
                // 1, so -0.05 is returned and Scale becomes 1.
                if ((Scale + zoomValue) <= MinScale)
                {
                    zoomValue = MinScale - Scale;
                    Scale = MinScale;
                }
                else
                {                    
                    Scale += zoomValue;
                }
            }

            // currentScale receives Scale in every branch, including the one that leaves it
            // unchanged.
            currentScale = Scale;
            return zoomValue;
        }
        
        public override System.Drawing.Rectangle GetVideoRect(int devKey, double orignalWidth, double orignalHeight)
        {
            // The size comes from PreviewImageRect alone; the position adds the pan offsets and
            // the int cast truncates toward zero, e.g. Left 100 with MOffsetX 12.7 gives 112, and
            // with -12.7 gives 87.
            return new System.Drawing.Rectangle((int)(PreviewImageRect.Left + MOffsetX), (int)(PreviewImageRect.Top + MOffsetY),
                   PreviewImageRect.Width, PreviewImageRect.Height);
        }
		
		/// <summary>
		/// The main view reads the stored delta; any other view writes its delta and flags it, so a
		/// pan in one view can be mirrored into another, and moves its picture by it (MOffsetX/Y).
		/// </summary>
		public override void OffsetView(bool isMain, ref double offsetX, ref double offsetY)
        {
            // The main view hands back the stored delta and does not move its own picture.
            if (isMain)
            {
                offsetX = DeltaOffsetX;
                offsetY = DeltaOffsetY;
            }
            else
            {
                this.DeltaOffsetX = offsetX;
                this.DeltaOffsetY = offsetY;
                // Offsets add up over calls: two calls with offsetX 5 leave MOffsetX at 10 and
                // DeltaOffsetX at 5.
                MOffsetX += offsetX;
                MOffsetY += offsetY;
                IsOffsetChanged = true;
            }
        }

        public override void SetFreeZeen(MainDevice dv, int winKey, bool isFreeZeen)
        {
            if (isFreeZeen)
            {
                // Freezing replaces the source with a copy of the current frame through
                // Freezable.Clone, so FrameSource must not be null here; unfreezing goes back to
                // the device's VideoFrame.
                FrameSource = FrameSource.Clone();
            }
            else
            {
                FrameSource = dv.VideoFrame;
            }
        }

        public override void SetViewOrignal(int devKey, bool isOrignal)
        {
            if (isOrignal)
            {
                IsOrignal = true;
            }
            else
            {
                IsOrignal = false;
                // Leaving the original view also resets location, which clears one-to-one mode and
                // both pan offsets.
                IsResetLocation = true;
            }
        }

        public override void ResetLocaltionByKey(int devKey)
        {
            // The setter acts on every true assignment, so a reset is carried out again even if
            // the flag is already true.
            IsResetLocation = true;
        }

        public override void SetViewOpmation(int devKey)
        {

        }

        public override P4WRateEnum GetCurrentAngleByKey(int devKey)
        {                        
            // Only the three unit-scale combinations are matched; any other pair, such as both -1,
            // leaves CurRotate as it was and returns its previous value.
            if (VideoScaleX == 1 && VideoScaleY == 1)
            {
                if (Rotate == 0)
                {
                    CurRotate = WRateModels.FirstOrDefault(p => p.RateEnum == P4WRateEnum.Zero);
                }
                else if (Rotate == 90)
                {
                    CurRotate = WRateModels.FirstOrDefault(p => p.RateEnum == P4WRateEnum.Ninety);
                }
                else if (Rotate == 180)
                {
                    CurRotate = WRateModels.FirstOrDefault(p => p.RateEnum == P4WRateEnum.HundredEighty);
                }
                else
                {
                    // Any Rotate other than 0, 90 or 180 lands here, e.g. 45 or 360 is reported as
                    // TwoHundredSeventy.
                    CurRotate = WRateModels.FirstOrDefault(p => p.RateEnum == P4WRateEnum.TwoHundredSeventy);
                }
            }
            else if (VideoScaleX == -1 && VideoScaleY == 1)
            {
                CurRotate = WRateModels.FirstOrDefault(p => p.RateEnum == P4WRateEnum.Mirror); 
            }
            else if (VideoScaleX == 1 && VideoScaleY == -1)
            {
                CurRotate = WRateModels.FirstOrDefault(p => p.RateEnum == P4WRateEnum.Flip); 
            }

            // WRateModels needs an entry for the chosen enum, or FirstOrDefault gives null and
            // reading RateEnum throws; the same holds if CurRotate was never set.
            return CurRotate.RateEnum;
        }

        /// <summary>
        /// The view scales about the picture's centre, so the centre given is not used.
        /// </summary>
        public override void SetScaleByAnyCenter(int devKey, double centerX, double centerY, double scaleValue)
        {
            // Multiplies and clamps into MinScale..MaxScale: Scale 4 times 3 gives 12, stored as
            // 10; Scale 1.5 times 0.5 gives 0.75, stored as 1.
            Scale = System.Math.Max(MinScale, System.Math.Min(MaxScale, Scale * scaleValue));
        }
        #endregion
    }
}
