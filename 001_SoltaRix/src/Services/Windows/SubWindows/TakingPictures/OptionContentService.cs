using System.Collections.ObjectModel;
using SoltaRix.Enums;
using SoltaRix.Models.Navigation;
using SoltaRix.Services.Navigation;

namespace SoltaRix.Services.Windows.SubWindows.TakingPictures
{
    public class OptionContentService : IOptionContent
    {
        /// <summary>
        /// When the configuration turns desktop detection on (IsVisibleDesktopDetect = 1), the
        /// automatic croppings of the list find the pages by desktop detection: Automatic becomes
        /// AutomaticDesktop and Multi becomes AutomaticMultiDesktop, with their names kept.
        /// Otherwise the list stays as the configuration made it.
        /// </summary>
        public void GetAutomaticDesktopCroppingByConfig(ObservableCollection<CroppingOptionModel> obc)
        {
            if (obc == null || App.SoftwareModel.IsVisibleDesktopDetect != 1)
            {
                return;
            }

            foreach (var option in obc)
            {
                option.CroppingMode = ToDesktopCropping(option.CroppingMode);
            }
        }

        public static CroppingEnum ToDesktopCropping(CroppingEnum cropping)
        {
            switch (cropping)
            {
                case CroppingEnum.Automatic:
                    return CroppingEnum.AutomaticDesktop;
                case CroppingEnum.Multi:
                    return CroppingEnum.AutomaticMultiDesktop;
                default:
                    return cropping;
            }
        }
    }
}
