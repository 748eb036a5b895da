using System;
using System.Windows;

namespace LanleVel.Controls.Transforms.Models.CustomEventArgs
{
    /// <summary>
    /// A zoom step (positive: larger) carried by a routed event.
    /// </summary>
    public class SoftScaleValueEventArgs : RoutedEventArgs
    {
        public double ScaleValue { get; set; }
    }

    /// <summary>
    /// Raised by ContainerCanvas when the wheel zooms the device instead of the picture.
    /// </summary>
    public class DeviceScaleValueEventArgs : SoftScaleValueEventArgs
    {
        public double DeviceScaleValue
        {
            get { return ScaleValue; }
            set { ScaleValue = value; }
        }
    }

    /// <summary>
    /// Published by TransformController when the original size or angle changes.
    /// </summary>
    public class OriginalWidthHeightChangedEventArgs : EventArgs
    {
        public int Angle { get; set; }
    }
}
