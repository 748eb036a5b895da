/*
 * A plain holder of public fields for one frame: two sizes, a rectangle, a width step, a byte
 * array, two image objects and an IntPtr, with no logic of its own.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
namespace SoltaRix.Models.VideoManager
{
    public class FrameModel
    {
        #region Fields
        public Size _currentSize;
        public Size _lastSize;
        public Int32Rect _rect;
        public int _widthStep;
        public byte[] _data;

        public ImageSource _videoFrame;
        public WriteableBitmap _tmpFrame;

        public IntPtr _tempImageMemory;
        #endregion
    }
}
