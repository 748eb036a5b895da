using SoltaRix.Enums;
using SoltaRix.Services.Navigation;

namespace SoltaRix.Services.Windows.SubWindows.TakingPictures
{
    public class OptionIsEnabledService : IOptionIsEnabled
    {
        /// <summary>
        /// Edge fixing mends the borders that the automatic edge detection found, so it is offered
        /// only for the detecting modes (automatic, multiple, desktop and the book fittings). With
        /// no cropping or a frame the user drew there is no detected edge to mend.
        /// </summary>
        public bool EdgeFixingIsEnabledByCropping(CroppingEnum cropping)
        {
            switch (cropping)
            {
                case CroppingEnum.Automatic:
                case CroppingEnum.Multi:
                case CroppingEnum.AutomaticDesktop:
                case CroppingEnum.AutomaticMultiDesktop:
                case CroppingEnum.CurveFitting:
                case CroppingEnum.StraightFitting:
                    return true;
                default:
                    return false;
            }
        }
    }
}
