using System.Windows;
using SoltaRix.Enums;

namespace SoltaRix.Services.SubCamera
{
    public interface ISubCamaraEnable
    {
        /// <summary>
        /// Whether the sub camera shows in the given navigation.
        /// </summary>
        Visibility GetSubCamaraVisibility(NavigationEnum navigationEnum);
    }
}
