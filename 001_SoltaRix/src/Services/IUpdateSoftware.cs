/*
 * Update check that takes a window handle; isAuto defaults to true.
 */
using System;

namespace SoltaRix.Services
{
    public interface IUpdateSoftware
    {
        void CheckAutoUpdate(IntPtr winHanler, bool isAuto = true);
    }
}
