/*
 * Holds a crop region as four independent corner points plus a show flag, each raising
 * PropertyChanged when set. The defaults form a 200 by 200 square, with left corners at X 400,
 * right corners at 600, top corners at Y 400 and bottom corners at 600. Nothing links the corners,
 * so moving one leaves the others in place and the outline can become any quadrilateral.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.Visualizer
{
    public class VisualizerCroppingModel : ObservableObject
    {
        /// <summary>
        /// Starts false, so the region is hidden until IsShow is set.
        /// </summary>
        private bool isShow;
        public bool IsShow
        {
            get { return isShow; }
            set
            {
                isShow = value;
                RaisePropertyChanged("IsShow");
            }
        }

        /// <summary>
        /// Top-left default is (400, 400); left-bottom shares its X and right-top shares its Y in
        /// the default square.
        /// </summary>
        private double leftTopPointX=400;
        public double LeftTopPointX
        {
            get { return leftTopPointX; }
            set {
                leftTopPointX = value;
                RaisePropertyChanged("LeftTopPointX");
            }
        }

        private double leftTopPointY = 400;
        public double LeftTopPointY
        {
            get { return leftTopPointY; }
            set {
                leftTopPointY = value;
                RaisePropertyChanged("LeftTopPointY");
            }
        }

        private double leftBottomPointX = 400;
        public double LeftBottomPointX
        {
            get { return leftBottomPointX; }
            set {
                leftBottomPointX = value;
                RaisePropertyChanged("LeftBottomPointX");
            }
        }

        private double leftBottomPointY = 600;
        public double LeftBottomPointY
        {
            get { return leftBottomPointY; }
            set {
                leftBottomPointY = value;
                RaisePropertyChanged("LeftBottomPointY");
            }
        }

        private double rightTopPointX = 600;
        public double RightTopPointX
        {
            get { return rightTopPointX; }
            set {
                rightTopPointX = value;
                RaisePropertyChanged("RightTopPointX");
            }
        }

        private double rightTopPointY = 400;
        public double RightTopPointY
        {
            get { return rightTopPointY; }
            set {
                rightTopPointY = value;
                RaisePropertyChanged("RightTopPointY");
            }
        }

        private double rightBottomPointX = 600;
        public double RightBottomPointX
        {
            get { return rightBottomPointX; }
            set {
                rightBottomPointX = value;
                RaisePropertyChanged("RightBottomPointX");
            }
        }

        /// <summary>
        /// Bottom-right default is (600, 600), the corner diagonally opposite the top-left default.
        /// </summary>
        private double rightBottomPointY = 600;
        public double RightBottomPointY
        {
            get { return rightBottomPointY; }
            set {
                rightBottomPointY = value;
                RaisePropertyChanged("RightBottomPointY");
            }
        }

    }
}
