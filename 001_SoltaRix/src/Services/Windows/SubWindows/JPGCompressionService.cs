/*
 * Supplies the JPG quality settings for the standard setup. The quality field is always shown, and
 * its percentage comes from the compression level the user picked in the shared settings model.
 */
using System.Windows;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels;

namespace SoltaRix.Services.Windows.SubWindows
{
    /// <summary>
    /// 正常情况下的JPG品质转换
    /// </summary>
    public class JPGCompressionService: IJPGCompression
    {
        /// <summary>
        /// 是否可见JPG品质设置
        /// </summary>
        /// <returns></returns>
        public Visibility GetJPGCompressionSetting()
        {
            return Visibility.Visible;
        }

        /// <summary>
        /// 返回x%
        /// </summary>
        /// <returns></returns>
        public int GetJPGCompressionValue()
        {
            var select = ViewModelLocator.GetInstance().SettingsViewModel.SettingModel.SelectJPGCompression;
            // Low compression maps to 100, Standard to 75 and High to 50. Any other enum value
            // falls back to 75, the same as Standard.
            switch (select)
            {
                case CompressionEnum.Low:
                    return 100;
                case CompressionEnum.Standard:
                    return 75;
                case CompressionEnum.High:
                    return 50;
                default:
                    return 75;
            }
        }
    }
}
