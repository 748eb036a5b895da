/*
 * Plain data holder for one capture result; the constructor sets four properties to their
 * defaults, while IsBoundary and Angle keep false and zero.
 */
namespace SoltaRix.ViewModels.NavigationBar
{
    public class AICaptureResult
    {
        public AICaptureResult()
        {
            IsSame = false;
            ImageType = 0;
            CentLine = 0;
            IsTextEnhancement = false;
        }

        public bool IsBoundary { get; set; }

        public bool IsSame { get; set; }

        public int ImageType { get; set; }

        public int CentLine { get; set; }

        public bool IsTextEnhancement { get; set; }

        public int Angle { get; set; }
    }
}
