/*
 * Holds the display state of one view as notifying properties: visibility, border size, original
 * size, scale, offsets, angle, the current frame, a device key and image scale factors. Original
 * size, scale and offset each have a separate Is...Changed flag; setting a value never sets its
 * flag, so code that wants the change noticed through the flag must set both, and must clear the
 * flag itself.
 */
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Media;

namespace SoltaRix.Models.Visualizer
{
    public class AerialModel:ObservableObject
    {
        /// <summary>
        /// Defaults: the view starts Collapsed at 400 by 300, with Scale and the DeltaOriginalScale
        /// pair at 1, and the original size, offsets, angle, DevKey and ImageScale pair at 0.
        /// </summary>
        private Visibility aerialVisible= Visibility.Collapsed;

        private double deltaOriginalScaleX = 1;
        private double deltaOriginalScaleY = 1;

        private double mainOriginalWidth =0;
        private double mainOriginHeight=0;

        private bool isOriginalSizeChanged = false;
        private double aerialBorderWidth = 400;
        private double aerialBorderHeight = 300;

        private double scale = 1;
        private bool isScaleChanged = false;

        private double deltaOffsetX = 0;
        private double deltaOffsetY = 0;
        private bool isOffsetChanged = false;
        private double angle=0;
        private ImageSource frameSource;

        private int devKey=0;

        private bool isResetLoaltion = false;

        /// <summary>
        /// Static, so every AerialModel instance shares one value; its property raises no
        /// notification, so nothing bound to this class is told when it changes.
        /// </summary>
        private static bool isDisableAerial=false;

        private double imageScaleX=0;
        private double imageScaleY=0;

        public static bool IsDisableAerial
        {
            get { return AerialModel.isDisableAerial; }
            set { AerialModel.isDisableAerial = value; }
        }

        public Visibility AerialVisible
        {
            get
            {
                return aerialVisible;
            }

            set
            {
                aerialVisible = value;
                // The property name is passed as a string literal, as in every setter here, so
                // renaming a property does not change the name it notifies with.
                RaisePropertyChanged("AerialVisible");
            }
        }

        public double DeltaOriginalScaleX
        {
            get
            {
                return deltaOriginalScaleX;
            }

            set
            {
                deltaOriginalScaleX = value;
                RaisePropertyChanged("DeltaOriginalScaleX");
            }
        }

        public double DeltaOriginalScaleY
        {
            get
            {
                return deltaOriginalScaleY;
            }

            set
            {
                deltaOriginalScaleY = value;
                RaisePropertyChanged("DeltaOriginalScaleY");
            }
        }

        public double MainOriginalWidth
        {
            get
            {
                return mainOriginalWidth;
            }

            set
            {
                mainOriginalWidth = value;
                RaisePropertyChanged("MainOriginalWidth");
            }
        }

        public double MainOriginalHeight
        {
            get
            {
                return mainOriginHeight;
            }

            set
            {
                mainOriginHeight = value;
                RaisePropertyChanged("MainOriginalHeight");
            }
        }


        public double AerialBorderWidth
        {
            get
            {
                return aerialBorderWidth;

            }
            set
            {
                aerialBorderWidth = value;
                RaisePropertyChanged("AerialBorderWidth");
            }
        }

        public double AerialBorderHeight
        {
            get
            {
                return aerialBorderHeight;
            }

            set
            {
                aerialBorderHeight = value;
                RaisePropertyChanged("AerialBorderHeight");
            }
        }

        public bool IsOriginalSizeChanged
        {
            get
            {
                return isOriginalSizeChanged;
            }
            set
            {
                isOriginalSizeChanged = value;
                RaisePropertyChanged("IsOriginalSizeChanged");
            }
        }

        /// <summary>
        /// 第一次初始化时时MainShowScale的倒数
        /// </summary>
        public double Scale
        {
            get
            {
                return scale;
            }

            set
            {
                // Only this setter skips equal values: setting Scale to its current 1 raises
                // nothing, whereas assigning Collapsed to AerialVisible again still raises
                // "AerialVisible". The test is exact double equality, so 1.0000001 counts as a
                // change.
                if(value==scale)
                {
                    return;
                }
                scale = value;
                RaisePropertyChanged("Scale");
            }
        }

        public bool IsScaleChanged
        {
            get
            {
                return isScaleChanged;
            }
            set
            {
                isScaleChanged = value;
                RaisePropertyChanged("IsScaleChanged");
            }
        }

        /// <summary>
        /// DeltaOffsetX and DeltaOffsetY are stored as given; nothing here clamps them to the
        /// border size.
        /// </summary>
        public double DeltaOffsetX
        {
            get
            {
                return deltaOffsetX;
            }
            set
            {
                deltaOffsetX = value;
                RaisePropertyChanged("DeltaOffsetX");
            }
        }

        public double DeltaOffsetY
        {
            get
            {
                return deltaOffsetY;
            }
            set
            {
                deltaOffsetY = value;
                RaisePropertyChanged("DeltaOffsetY");
            }
        }

        public bool IsOffsetChanged
        {
            get
            {
                return isOffsetChanged;
            }
            set
            {
                isOffsetChanged = value;
                RaisePropertyChanged("IsOffsetChanged");
            }
        }

        /// <summary>
        /// Angle is stored as given with no normalisation, so 370 stays 370 rather than becoming
        /// 10.
        /// </summary>
        public double Angle
        {
            get
            {
                return angle;
            }
            set
            {
                angle = value;
                RaisePropertyChanged("Angle");
            }
        }

        /// <summary>
        /// Stores the reference it is given; the ImageSource is neither copied nor frozen here.
        /// </summary>
        public ImageSource FrameSource
        {
            get
            {
                return frameSource;
            }
            set
            {
                frameSource = value;
                RaisePropertyChanged("FrameSource");
            }
        }

        public int DevKey
        {
            get
            {
                return devKey;
            }

            set
            {
                devKey = value;
                RaisePropertyChanged("DevKey");
            }
        }

        public bool IsResetLoaltion
        {
            get
            {
                return isResetLoaltion;
            }

            set
            {
                isResetLoaltion = value;
                RaisePropertyChanged("IsResetLoaltion");
            }
        }

        /// <summary>
        /// ImageScaleX and ImageScaleY start at 0, unlike DeltaOriginalScaleX and
        /// DeltaOriginalScaleY, which start at 1, so a reader multiplying by them gets 0 until they
        /// are assigned.
        /// </summary>
        public double ImageScaleX
        {
            get
            {
                return imageScaleX;
            }

            set
            {
                imageScaleX = value;
                RaisePropertyChanged("ImageScaleX");
            }
        }
        public double ImageScaleY
        {
            get
            {
                return imageScaleY;
            }

            set
            {
                imageScaleY = value;
                RaisePropertyChanged("ImageScaleY");
            }
        }
    }
}
