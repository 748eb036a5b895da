/*
 * Supplies the JPG quality for the tablet all-in-one case. The quality setting is collapsed so it
 * takes no layout space, and one fixed percentage is used.
 */
using System.Windows;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Services.SubWindows;

namespace SoltaRix.Services.Windows.SubWindows
{
    /// <summary>
    /// 平板一体机情况下的JPG品质转换
    /// </summary>
    public class NoJPGCompressionService:IJPGCompression
    {
        /// <summary>
        /// 隐藏掉JPG品质设置
        /// </summary>
        /// <returns></returns>
        public Visibility GetJPGCompressionSetting()
        {
            return Visibility.Collapsed;
        }

        /// <summary>
        /// 返回75%
        /// </summary>
        /// <returns></returns>
        public int GetJPGCompressionValue()
        {
            // Ignores the settings model and always matches the value JPGCompressionService gives
            // for Standard.
            return 75;
        }
    }
}
