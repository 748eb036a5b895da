/*
 * Forces an A4 rotation of 90 degrees when the video manager reports a dimension of 1. Otherwise
 * the passed angle is kept.
 */
using SoltaRix.Enums;
using SoltaRix.Services.VideoView;
using SoltaRix.ViewModels;

namespace SoltaRix.Services.Windows.VideoView
{
    public class RotateAngleService : IRotateAngle
    {
        public double GetRotateAngleForA4(double oldAngle)
        {
            // Only the exact value 1 triggers the override; any other dimension returns oldAngle.
            if (ViewModelLocator.GetInstance().VideoManagerViewModel.GetDimension() == 1)
            {
                return 90;
            }

            return oldAngle;
        }
    }
}
