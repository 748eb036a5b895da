/*
 * Connects the visualizer model to an SDL2 renderer: nearly every view command forwards to static
 * SDLRenderSvc calls keyed by a device key, so rotation, flip, zoom, pan and freeze state are held
 * by that service rather than by this model. SoftZoom and GetCurrentAngleByKey read state back
 * from the service after it has changed. CreateByParent builds a new instance from any
 * VisualizerModel by copying matching writable properties through reflection, with a new Guid
 * string given to the constructor.
 */
using System;
using SoltaRix.Enums.VP;
using SoltaRix.Models.Navigation;
using SoltaRix.ViewModels.VideoManager;
using PreViewControl;
using SDL2;
using System.Windows.Media;

namespace SoltaRix.Models.Visualizer
{
    public class SDLRenderVisualModel : VisualizerModel
    {
        #region 属性定义

        private bool isDeviceTransform=false;

        public override bool IsDeviceTransform
        {
            // True unless the base model's IsVideoModel is set, whereas the image model reports
            // true in every case.
            get
            {
                return !IsVideoModel;
            }
        }

        private double maxScale=10;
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
                // Notifies only on an actual change, as in the image model.
                if (minScale != value)
                {
                    minScale = value;
                    RaisePropertyChanged("MinScale");
                }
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
                // Only stores and notifies; unlike the image model, no offsets are cleared here,
                // and repositioning goes through SDL2_ResetLocaltionByKey.
                isResetLocation = value;
                RaisePropertyChanged("IsResetLocation");
            }
        }

        #endregion


        #region 方法

        public SDLRenderVisualModel(string uid)
            : base(uid)
        {

        }

        public static SDLRenderVisualModel CreateByParent(VisualizerModel parent)
        {
            SDLRenderVisualModel model = new SDLRenderVisualModel(Guid.NewGuid().ToString());
            // Matches by public property name and type; a property missing here, not writable
            // here, or null on the parent is skipped, e.g. MOffsetX from an ImageRenderVisualModel
            // has no match, and get-only overrides such as IsDeviceTransform are not copied.
            foreach (var p in parent.GetType().GetProperties())
            {
                var tProperty = model.GetType().GetProperty(p.Name, p.PropertyType);
                // The parent's Uid is never copied, so the new model keeps the Guid string passed
                // to its constructor.
                if (p.Name == "Uid")
                {
                    continue;
                }
                var value = p.GetValue(parent, null);
                if (tProperty != null && value != null && tProperty.CanWrite)
                {
                    tProperty.SetValue(model, value, null);
                }
            }
            return model;
        }



        public override void SetAngle(int devKey, int angle)
        {
            // The angle goes with SDL_FLIP_NONE; Mirror and Flip pass angle 0 with a horizontal or
            // vertical flip instead, which GetCurrentAngleByKey later reads back.
            SDLRenderSvc.SDL2_Rotate(devKey, angle, SDL.SDL_RendererFlip.SDL_FLIP_NONE);
        }

        public override void Mirror(int devKey)
        {
            SDLRenderSvc.SDL2_Rotate(devKey, 0, SDL.SDL_RendererFlip.SDL_FLIP_HORIZONTAL);
        }

        public override void Flip(int devKey)
        {
            SDLRenderSvc.SDL2_Rotate(devKey, 0, SDL.SDL_RendererFlip.SDL_FLIP_VERTICAL);
        }

        public override void RefreshView(ImageSource imageSource)
        {
        }

        public override double SoftZoom(int type, int devKey, ref double currentScale)
        {
            // A negative key returns a factor of 1 without calling the service, leaving
            // currentScale as passed in.
            if (devKey < 0)
            {
                return 1;
            }
            double zoomValue = 1;
            
            // A positive type calls SDL2_ZoomOut, a negative one SDL2_ZoomIn, and zero passes the
            // incoming currentScale to SDL2_Zoom; the return value is whatever the service
            // reports.
            if (type > 0)
            {
                zoomValue = SDLRenderSvc.SDL2_ZoomOut(devKey);
            }
            else if (type < 0)
            {
                zoomValue = SDLRenderSvc.SDL2_ZoomIn(devKey);
            }
            else
            {
                zoomValue = SDLRenderSvc.SDL2_Zoom(devKey, currentScale);
            }
            // currentScale is overwritten with the service's scale for this key, and a scale of
            // exactly 1 also resets the view's location.
            currentScale = SDLRenderSvc.SDL2_GetCurrentScaleByKey(devKey);
            if (currentScale == 1)
            {
                SDLRenderSvc.SDL2_ResetLocaltionByKey(devKey);                
            }
            return zoomValue;
        }

        public override System.Drawing.Rectangle GetVideoRect(int devKey, double orignalWidth, double orignalHeight)
        {
            // Sizes are truncated to int before the call, e.g. 1919.8 becomes 1919.
            return SDLRenderSvc.GetFirstDstRect(devKey, (int)orignalWidth, (int)orignalHeight);
        }

        public override void OffsetView(bool isMain, ref double offsetX, ref double offsetY)
        {
            // Uses this model's Key rather than a device key argument; the offsets go by ref, so
            // values the service writes reach the caller.
            SDLRenderSvc.SDL2_OffsetView(Key, isMain, ref offsetX, ref offsetY);            
        }

        public override void SetFreeZeen(MainDevice dv, int winKey, bool isFreeZeen)
        {
            // Uses the key of dv.CurrentDevice together with the window key.
            SDLRenderSvc.SDL2_FreeZeenView(dv.CurrentDevice.Key, winKey, isFreeZeen);            
        }

        public override void SetViewOrignal(int devKey, bool isOrignal)
        {
            SDLRenderSvc.SDL2_SetViewOrignal(devKey, isOrignal);            
        }

        public override void ResetLocaltionByKey(int devKey)
        {
            SDLRenderSvc.SDL2_ResetLocaltionByKey(devKey);            
        }

        public override void SetViewOpmation(int devKey)
        {
            SDLRenderSvc.SDL2_SetViewOpmation(devKey);            
        }

        public override P4WRateEnum GetCurrentAngleByKey(int devKey)
        {
            double angle = SDLRenderSvc.GetCurrentAngleByKey(devKey);
            SDL.SDL_RendererFlip flip = SDLRenderSvc.GetCurrentFlipByKey(devKey);            

            // The flip is tested first, so a mirrored or flipped view is reported as Mirror or
            // Flip whatever its angle.
            if (flip == SDL.SDL_RendererFlip.SDL_FLIP_HORIZONTAL)
            {                
                return P4WRateEnum.Mirror;
            }
            if (flip == SDL.SDL_RendererFlip.SDL_FLIP_VERTICAL)
            {                
                return P4WRateEnum.Flip;
            }
            // 360 counts as Zero, and any angle outside 0, 90, 180, 270 and 360, e.g. 45, falls
            // through to Zero as well.
            if (angle == 0 || angle == 360)
            {                
                return P4WRateEnum.Zero;                
            }
            if (angle == 90)
            {                
                return P4WRateEnum.Ninety;                
            }
            if (angle == 180)
            {                
                return P4WRateEnum.HundredEighty;                
            }
            if (angle == 270)
            {                
                return P4WRateEnum.TwoHundredSeventy;
            }
            return P4WRateEnum.Zero;
        }

        public override void SetScaleByAnyCenter(int devKey, double centerX, double centerY, double scaleValue)
        {
            // The centre is passed on, unlike the image model, which scales about the picture's
            // centre.
            SDLRenderSvc.SDL2_SetScaleByAnyCenter(devKey, centerX, centerY, scaleValue);            

        }

        #endregion
    }
}
