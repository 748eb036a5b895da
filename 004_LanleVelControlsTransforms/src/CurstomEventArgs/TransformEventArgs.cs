/*
 * Four event-argument classes, each carrying one value set in its constructor: a scale, an angle,
 * a scale rate or a ViewMode. The setters are private, so handlers can read the value but not
 * replace it for later handlers; the two scale classes have the same shape.
 */
using System;
using LanleVel.Controls.Transforms.Models;

namespace LanleVel.Controls.Transforms.CurstomEventArgs
{
    public class ScaleChangedEventArgs : EventArgs
    {
        public ScaleChangedEventArgs(double scale) { Scale = scale; }
        public double Scale { get; private set; }
    }

    public class AngleChangedEventArgs : EventArgs
    {
        public AngleChangedEventArgs(double angle) { Angle = angle; }
        public double Angle { get; private set; }
    }

    public class ScaleRateChangedEventArgs : EventArgs
    {
        public ScaleRateChangedEventArgs(double scale) { Scale = scale; }
        public double Scale { get; private set; }
    }

    public class ViewModeChangedEventArgs : EventArgs
    {
        public ViewModeChangedEventArgs(ViewMode mode) { Mode = mode; }
        public ViewMode Mode { get; private set; }
    }
}
