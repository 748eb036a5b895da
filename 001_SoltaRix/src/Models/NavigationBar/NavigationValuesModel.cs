/*
 * Holds toolbar settings as flat values with auto-properties and no change notification. It
 * carries names matching many NavigationParameterModel properties plus BarcodeFormat, Region,
 * IdentityFormat and Email, but enums and option objects appear here only as strings; this class
 * does no conversion between them.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Models.Navigation;
using LanleVel.MVVM.Framework;


namespace SoltaRix.Models.NavigationBar
{
    /// <summary>  
    /// 文字工具栏记录Model  
    /// </summary>  
    public class NavigationValuesModel
    {
        #region  -- 属性 --
        public string ChildPath { get; set; }

        public string ResolutionType { get; set; }

        public string Cropping { get; set; }

        public string ImageSetting { get; set; }

        public string OutputFormat { get; set; }

        public string Prefix { get; set; }

        public string NameFormat { get; set; }

        /// <summary>
        /// EdgeRestore, RemoveFinger and AutoRotate stay bool and default to false; every other
        /// value is a string defaulting to null.
        /// </summary>
        public bool EdgeRestore { get; set; }
        
        public string Paper { get; set; }

        public string Timing { get; set; }

        public bool RemoveFinger { get; set; }

        public string Scan { get; set; }

        public bool AutoRotate { get; set; }

        public string BookCaptureMode { get; set; }

        public string SelectLanguageOption { get; set; }

        public string CurrentAudioDevice { get; set; }

        public string BarcodeFormat { get; set; }

        public string Region { get; set; }

        public string IdentityFormat { get; set; }

        public string Email { get; set; }
        #endregion
    }
}
