/*
 * Base cropping model holding only the Cropping mode that the normal and book models inherit.
 */
#region using

using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;

using System.Windows;
#endregion using

namespace SoltaRix.Models.Services
{
    public class ServiceCroppingBaseModel
    {
        public CroppingEnum Cropping { get; set; }

    }
}
