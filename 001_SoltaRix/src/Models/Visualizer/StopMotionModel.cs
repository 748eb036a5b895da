/*
 * Holds bindable state for one stop-motion entry: an image path, a shot count with its own display
 * text, and visibility values for the count and the image, both Collapsed until set. Each setter
 * raises PropertyChanged on every assignment.
 */
using LanleVel.MVVM.Framework;
using System.Windows;

namespace SoltaRix.Models.Visualizer
{
    public class StopMotionModel : ObservableObject
    {
        private string imagePath;
        public string ImagePath
        {
            get { return imagePath; }
            set 
            {
                imagePath = value;
                RaisePropertyChanged("ImagePath");
            }
        }

        private string shotCountText;

        /// <summary>
        /// Separate from ShotCount; setting either one leaves the other unchanged.
        /// </summary>
        public string ShotCountText
        {
            get { return shotCountText; }
            set {
                shotCountText = value;
                RaisePropertyChanged("ShotCountText");
            }
        }


        /// <summary>
        /// Starts Collapsed, so the count stays hidden until a caller sets it to Visible.
        /// </summary>
        private Visibility countVisible = Visibility.Collapsed;
        public Visibility CountVisible
        {
            get { return countVisible; }
            set 
            {
                countVisible = value;
                RaisePropertyChanged("CountVisible");
            }
        }

        private Visibility imageVisible = Visibility.Collapsed;
        public Visibility ImageVisible
        {
            get { return imageVisible; }
            set {
                imageVisible = value;
                RaisePropertyChanged("ImageVisible");
            }
        }

        private int shotCount;
        public int ShotCount
        {
            get
            {
                return shotCount;
            }
            set 
            {
                shotCount = value;
                RaisePropertyChanged("ShotCount");
            }
        }

    }
}
