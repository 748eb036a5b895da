/*
 * Holds a movable mosaic region as four bindable corner points, plus its visibility and a GUID.
 * The constructor places a default rectangle of MinWidth by MinHeight at offset 30; after that
 * each corner coordinate is set independently, and every setter stores the value and notifies even
 * when it is unchanged. Nothing here keeps the corners rectangular or enforces the minimum size
 * after construction.
 */
using System.Windows;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models
{
    public class MosaicModel : ObservableObject
    {
        /// <summary>
        /// Static and writable: a change affects only instances built afterwards, because the sizes
        /// are read just once, in the constructor.
        /// </summary>
        public static double MinWidth = 200;
        public static double MinHeight = 100;
        /// <summary>
        /// Starts collapsed, so a new region stays hidden until MosaicVisibility is set.
        /// </summary>
        private Visibility mosaicVisibility = Visibility.Collapsed;
        private double mosaioLeftTopPointX;
        private double mosaioLeftTopPointY;
        private double mosaioLeftBottomPointX;

        private double mosaioLeftBottomPointY;
        private double mosaioRightBottomPointX;

        private double mosaioRightBottomPointY;
        private double mosaioRightTopPointX;

        private double mosaioRightTopPointY;


        /// <summary>
        /// Writes the fields directly, so building an instance raises no notifications.
        /// </summary>
        public MosaicModel()
        {
            mosaioLeftTopPointX = 30;
            mosaioLeftTopPointY = 30;
            // With the defaults the corners come out as left-top (30,30), right-top (230,30),
            // right-bottom (230,130) and left-bottom (30,130).
            mosaioRightTopPointX = mosaioLeftTopPointX + MinWidth;
            mosaioRightTopPointY = 30;
            mosaioRightBottomPointX = mosaioRightTopPointX;
            // Right-bottom copies right-top's X and adds MinHeight to its Y, and left-bottom then
            // reuses that Y, so the order of these assignments matters.
            mosaioRightBottomPointY = mosaioRightTopPointY + MinHeight;
            mosaioLeftBottomPointX = 30;
            mosaioLeftBottomPointY = mosaioRightBottomPointY;
        }

        /// <summary>
        /// Plain auto-property: changing it raises no notification.
        /// </summary>
        public string GUID { get; set; }

        public Visibility MosaicVisibility
        {
            get
            {
                return mosaicVisibility;
            }
            set
            {
                mosaicVisibility = value;
                RaisePropertyChanged("MosaicVisibility");
            }
        }

        public double MosaioLeftTopPointX
        {
            get
            {
                return mosaioLeftTopPointX;
            }
            set
            {
                // No equality check: assigning the same value still raises a notification.
                mosaioLeftTopPointX = value;
                RaisePropertyChanged("MosaioLeftTopPointX");
            }
        }

        public double MosaioLeftTopPointY
        {
            get
            {
                return mosaioLeftTopPointY;
            }
            set
            {
                mosaioLeftTopPointY = value;
                RaisePropertyChanged("MosaioLeftTopPointY");
            }
        }

        public double MosaioLeftBottomPointX
        {
            get
            {
                return mosaioLeftBottomPointX;
            }
            set
            {
                mosaioLeftBottomPointX = value;
                RaisePropertyChanged("MosaioLeftBottomPointX");
            }
        }

        public double MosaioLeftBottomPointY
        {
            get
            {
                return mosaioLeftBottomPointY;
            }
            set
            {
                mosaioLeftBottomPointY = value;
                RaisePropertyChanged("MosaioLeftBottomPointY");
            }
        }

        public double MosaioRightBottomPointX
        {
            get
            {
                return mosaioRightBottomPointX;
            }
            set
            {
                mosaioRightBottomPointX = value;
                RaisePropertyChanged("MosaioRightBottomPointX");
            }
        }

        public double MosaioRightBottomPointY
        {
            get
            {
                return mosaioRightBottomPointY;
            }
            set
            {
                mosaioRightBottomPointY = value;
                RaisePropertyChanged("MosaioRightBottomPointY");
            }
        }

        public double MosaioRightTopPointX
        {
            get
            {
                return mosaioRightTopPointX;
            }
            set
            {
                mosaioRightTopPointX = value;
                RaisePropertyChanged("MosaioRightTopPointX");
            }
        }

        public double MosaioRightTopPointY
        {
            get
            {
                return mosaioRightTopPointY;
            }
            set
            {
                mosaioRightTopPointY = value;
                RaisePropertyChanged("MosaioRightTopPointY");
            }
        }
    }
}
