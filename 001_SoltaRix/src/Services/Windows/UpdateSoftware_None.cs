/*
 * Update handler that does nothing: CheckAutoUpdate returns at once and ignores both the window
 * handle and isAuto.
 */
#region

using System;
using SoltaRix.ViewModels.NavigationBar;

#endregion

namespace SoltaRix.Services.Windows
{
    public class UpdateSoftware_None : IUpdateSoftware
    {
        #region 公共方法

        public void CheckAutoUpdate(IntPtr winHanler, bool isAuto = true)
        {
            return;
        }

        #endregion
    }
}
