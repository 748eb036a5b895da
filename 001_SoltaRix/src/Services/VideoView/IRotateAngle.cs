namespace SoltaRix.Services.VideoView
{
    public interface IRotateAngle
    {
        /// <summary>
        /// The preview angle to use for an A4 device, given the current one.
        /// </summary>
        double GetRotateAngleForA4(double oldAngle);
    }
}
