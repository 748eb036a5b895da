/*
 * Leaves the A4 rotation angle as it is, so the video view is never turned.
 */
using SoltaRix.Enums;
using SoltaRix.Services.VideoView;
using SoltaRix.ViewModels;

namespace SoltaRix.Services.Windows.VideoView
{
    public class NoRotateAngleService : IRotateAngle
    {
        public double GetRotateAngleForA4(double oldAngle)
        {
            return oldAngle;
        }
    }
}
