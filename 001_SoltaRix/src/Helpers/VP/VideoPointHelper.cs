/*
 * Fills the four ref arguments: left and top come from a default Point, right and bottom add the
 * local window size, and width and height are the absolute gaps between the absolute edges.
 */
using System;
using System.Windows;

namespace SoltaRix.Helpers.VP
{
    public class VideoPointHelper
    {
        public static void SetPosition(ref int left, ref int top, ref int width, ref int height)
        {
            double wndWidth = 0;
            double wndHeight = 0;

            Point pointLT = new Point();
            left = (int)pointLT.X;
            top = (int)pointLT.Y;

            int right = (int)(pointLT.X + wndWidth);
            int bottom = (int)(pointLT.Y + wndHeight);

            right = left + (int)wndWidth;
            bottom = top + (int)wndHeight;

            width = Math.Abs(Math.Abs(right) - Math.Abs(left));
            height = Math.Abs(Math.Abs(bottom) - Math.Abs(top));
        }
    }
}
