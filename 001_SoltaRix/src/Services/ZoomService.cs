/*
 * Holds shared zoom constants: the scale range 0.1 to 10, and AerialPercent.
 */
using System.Windows;
using SoltaRix.Consts;

namespace SoltaRix.Services
{
	public class ZoomService
	{
        public const double ScaleMinValue = 0.1;
        public const double ScaleMaxValue = 10;
        public const double AerialPercent = 0.2;
	}
}
