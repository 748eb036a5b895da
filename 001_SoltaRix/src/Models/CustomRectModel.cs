/*
 * Holds the X and Y of the four corners of a freely placed quadrilateral for data binding. Each
 * corner coordinate is stored on its own: no setter moves another corner, so nothing keeps the
 * shape a rectangle or keeps left of right. Every setter follows one pattern: it returns without
 * notifying when the new value equals the stored one, and otherwise stores it and raises a change
 * notification under the property's own name. Only the two left-top setters also write the new
 * value to the console.
 */
using System;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models
{
    public class CustomRectModel : ObservableObject
    {

        /// <summary>
        /// All eight coordinates start at 0, so a new instance has every corner at the origin.
        /// </summary>
        private double manualFreeLeftTopPointX;

        private double manualFreeLeftTopPointY;
        private double manualFreeLeftBottomPointX;

        private double manualFreeLeftBottomPointY;
        private double manualFreeRightBottomPointX;

        private double manualFreeRightBottomPointY;
        private double manualFreeRightTopPointX;

        private double manualFreeRightTopPointY;



        public double ManualFreeLeftTopPointX
        {
            get
            {
                return manualFreeLeftTopPointX;
            }
            set
            {
                // Exact double comparison: setting 10.0 over 10.0 raises nothing, but 10.0000001
                // over 10.0 notifies. NaN never equals itself, so assigning NaN notifies every
                // time.
                if (manualFreeLeftTopPointX == value)
                {
                    return;
                }
                else
                {
                    manualFreeLeftTopPointX = value;
                    // Logs each accepted change as the property name followed by the value;
                    // unchanged values never reach this line.
                    Console.WriteLine("ManualFreeLeftTopPointX:" + manualFreeLeftTopPointX);
                    // The name passed must match the property name exactly, or bindings on this
                    // property will not refresh.
                    RaisePropertyChanged("ManualFreeLeftTopPointX");
                }
            }
        }

        public double ManualFreeLeftTopPointY
        {
            get
            {
                return manualFreeLeftTopPointY;
            }
            set
            {
                if (manualFreeLeftTopPointY == value)
                {
                    return;
                }
                else
                {
                    manualFreeLeftTopPointY = value;
                    // Same logging as the X coordinate; no other corner logs.
                    Console.WriteLine("ManualFreeLeftTopPointY:" + manualFreeLeftTopPointY);
                    RaisePropertyChanged("ManualFreeLeftTopPointY");
                }
            }
        }

        public double ManualFreeLeftBottomPointX
        {
            get
            {
                return manualFreeLeftBottomPointX;
            }
            set
            {
                // Same equality guard as above, without logging.
                if (manualFreeLeftBottomPointX == value)
                {
                    return;
                }
                else
                {
                    manualFreeLeftBottomPointX = value;
                    RaisePropertyChanged("ManualFreeLeftBottomPointX");
                }
            }
        }

        public double ManualFreeLeftBottomPointY
        {
            get
            {
                return manualFreeLeftBottomPointY;
            }
            set
            {
                if (manualFreeLeftBottomPointY == value)
                {
                    return;
                }
                else
                {
                    manualFreeLeftBottomPointY = value;
                    RaisePropertyChanged("ManualFreeLeftBottomPointY");
                }
            }
        }

        public double ManualFreeRightBottomPointX
        {
            get
            {
                return manualFreeRightBottomPointX;
            }
            set
            {
                // The right-bottom corner is not derived from the others; when the shape moves,
                // this corner must be set on its own.
                if (manualFreeRightBottomPointX == value)
                {
                    return;
                }
                else
                {
                    manualFreeRightBottomPointX = value;
                    RaisePropertyChanged("ManualFreeRightBottomPointX");
                }
            }
        }

        public double ManualFreeRightBottomPointY
        {
            get
            {
                return manualFreeRightBottomPointY;
            }
            set
            {
                if (manualFreeRightBottomPointY == value)
                {
                    return;
                }
                else
                {
                    manualFreeRightBottomPointY = value;
                    RaisePropertyChanged("ManualFreeRightBottomPointY");
                }
            }
        }

        public double ManualFreeRightTopPointX
        {
            get
            {
                return manualFreeRightTopPointX;
            }
            set
            {
                // X and Y are separate properties, so moving a corner raises two notifications,
                // one per axis, and a view may see the half-moved corner in between.
                if (manualFreeRightTopPointX == value)
                {
                    return;
                }
                else
                {
                    manualFreeRightTopPointX = value;
                    RaisePropertyChanged("ManualFreeRightTopPointX");
                }
            }
        }

        public double ManualFreeRightTopPointY
        {
            get
            {
                return manualFreeRightTopPointY;
            }
            set
            {
                if (manualFreeRightTopPointY == value)
                {
                    return;
                }
                else
                {
                    manualFreeRightTopPointY = value;
                    RaisePropertyChanged("ManualFreeRightTopPointY");
                }
            }
        }
    }

}
