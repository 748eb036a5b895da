/*
 * Static fields share three canvas references and a window scale of 0.75 between parts of the
 * program.
 */
using System.Windows;
using System.Windows.Controls;
using LanleVel.MVVM.Framework;


namespace SoltaRix.Helpers
{
    public static class UISizeHelper
    {
        public static Canvas VcapCanvas = null;
        public static double _vcapWindowScale = 0.75;

        public static Canvas ManuallyCanvas = null;

        public static Canvas BookManuallyCanvas = null;
    }
}
