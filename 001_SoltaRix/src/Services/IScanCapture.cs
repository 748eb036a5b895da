/*
 * Contract with a single parameterless, void ScanCapture method.
 */
using System.Windows;

namespace SoltaRix.Services
{
    public interface IScanCapture
    {
        void ScanCapture();
    }
}
