/*
 * Settings for the full-screen window. Four Visibility values raise PropertyChanged and control
 * which controls are shown. Navigation mode and path, file-name prefix, name format and output
 * format are plain auto-properties and raise no change events.
 */
using SoltaRix.Enums;
using LanleVel.MVVM.Framework;
using System.Windows;

namespace SoltaRix.Models.FullScreenWindows
{
    public class FullScreenParameter : ObservableObject
    {
        Visibility rotateVisibility;
        /// <summary>
        /// FitScreen and the video button start Collapsed. Rotate and capture start at the enum's
        /// default value, which is Visible.
        /// </summary>
        Visibility fitScreenVisibility = Visibility.Collapsed;
        Visibility captureVisibility;
        Visibility startVisibility = Visibility.Collapsed;

        public Visibility RotateVisibility
        {
            get { return rotateVisibility; }
            set { rotateVisibility = value; RaisePropertyChanged("RotateVisibility"); }
        }
        public Visibility FitScreenVisibility
        {
            get { return fitScreenVisibility; }
            set { fitScreenVisibility = value; RaisePropertyChanged("FitScreenVisibility"); }
        }
        public Visibility CaptureVisibility
        {
            get { return captureVisibility; }
            set { captureVisibility = value; RaisePropertyChanged("CaptureVisibility"); }
        }
        /// <summary>
        /// VideoButtonVisibility reads and writes the startVisibility field, so the field name and
        /// the property name refer to the same state.
        /// </summary>
        public Visibility VideoButtonVisibility
        {
            get { return startVisibility; }
            set { startVisibility = value; RaisePropertyChanged("VideoButtonVisibility"); }
        }
        public NavigationEnum Navigation { get; set; }
        public string NavigationPath { get; set; }
        public string Prefix { get; set; }
        public NameFormatEnum NameFormat { get; set; }
        public OutputFormatEnum OutputFormat { get; set; }
    }
}
