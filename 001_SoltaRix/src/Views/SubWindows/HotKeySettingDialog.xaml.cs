/*
 * Settings window that shows an animated GIF from the application's Images folder in a media
 * element. It reacts when playback of that GIF reaches its end.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// HotKeySettingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class HotKeySettingDialog : Window
    {

        public HotKeySettingDialog()
        {
            InitializeComponent();

            // The file URI is built from the application's base directory, so the GIF must be
            // deployed in an Images folder beside the executable.
            GifUc.Source = new Uri(AppDomain.CurrentDomain.BaseDirectory + "\\Images\\aiCapture.gif", UriKind.Absolute);

            
        }

        
        private void FolderViewList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }

        

        /// <summary>
        /// Raised when playback reaches the end. The handler then moves the position forward by one
        /// millisecond from the point where playback stopped.
        /// </summary>
        private void MediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            var media = sender as MediaElement;
            media.Position = media.Position.Add(TimeSpan.FromMilliseconds(1));
        }

        private void GifUc_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

    }
}
