/*
 * Merges Configuration\Skin.xaml from the application base directory into the application
 * resources; any exception is logged by its stack trace and the call returns without the skin.
 */
using System;
using System.Configuration;
using System.Windows;

namespace SoltaRix.Helpers
{
    class SkinHelper
    {
        /// <summary>
        /// 加载皮肤文件
        /// </summary>
        public static void LoadSkin()
        {
            try
            {
                Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(AppDomain.CurrentDomain.BaseDirectory + "\\Configuration\\Skin.xaml", UriKind.Absolute) });
            }
            catch (Exception ex)
            {
                LanleVel.Log.LogHelper.LogError(ex.StackTrace);
            }
        }
    }
}
