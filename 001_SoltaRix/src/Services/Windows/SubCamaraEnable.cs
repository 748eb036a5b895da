/*
 * Decides whether the sub-camera control is shown for a navigation page, using the per-page
 * integer flags in App.SoftwareModel. A page shows the control only when its flag equals exactly
 * 1; 0, 2 or any other value collapses it.
 */
using SoltaRix.Enums;
using SoltaRix.Services.SubCamera;
using System.Windows;

namespace SoltaRix.Services.Windows
{
    public class SubCamaraEnable : ISubCamaraEnable
    {
        /// <summary>
        /// Collapsed removes the control from layout rather than leaving a blank gap, which is what
        /// Hidden would do.
        /// </summary>
        public Visibility GetSubCamaraVisibility(NavigationEnum navigationEnum)
        {
            switch (navigationEnum)
            {
                case NavigationEnum.Photo:
                    if (App.SoftwareModel.IsSubCamaraEnabledForPhoto == 1)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                case NavigationEnum.Document:
                    if (App.SoftwareModel.IsSubCamaraEnabledForDocument == 1)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                case NavigationEnum.Video:
                    if (App.SoftwareModel.IsSubCamaraEnabledForVideo == 1)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                case NavigationEnum.Photocopy:
                    if (App.SoftwareModel.IsSubCamaraEnabledForPhotocopy == 1)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                case NavigationEnum.Email:
                    if (App.SoftwareModel.IsSubCamaraEnabledForEmail == 1)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                case NavigationEnum.Barcode:
                    if (App.SoftwareModel.IsSubCamaraEnabledForBarcode == 1)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                case NavigationEnum.IDCard:
                    if (App.SoftwareModel.IsSubCamaraEnabledForIDCard == 1)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                case NavigationEnum.Book:
                    if (App.SoftwareModel.IsSubCamaraEnabledForBook == 1)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                case NavigationEnum.IDDocument:
                    if (App.SoftwareModel.IsSubCamaraEnabledForIDDocument == 1)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                case NavigationEnum.HotKey:
                    if (App.SoftwareModel.IsSubCamaraEnabledForHotKey == 1)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                case NavigationEnum.Visualizer:
                    if (App.SoftwareModel.IsSubCamaraEnabledForVisualizer == 1)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;           

                // These three pages never show the sub-camera, whatever the settings say.
                case NavigationEnum.STR:
                case NavigationEnum.ADVERT:
                case NavigationEnum.Translator:
                    return Visibility.Collapsed;
                // Any page not listed above falls back to the Document flag; for example, an
                // unlisted page is Visible whenever IsSubCamaraEnabledForDocument is 1.
                default:
                    if (App.SoftwareModel.IsSubCamaraEnabledForDocument == 1)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
            }
        }
    }
}
