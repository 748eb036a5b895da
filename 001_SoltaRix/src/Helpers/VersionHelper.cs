/*
 * Chooses the product mode from LastSettings keys by substring match: an IRIS key is checked first
 * and wins if both are present, a GALVALIX key comes next, and NONE is returned otherwise.
 */
using SoltaRix.Helpers;
using System;
using System.Linq;

namespace SoltaRix.Helpers
{
    public class VersionHelper
    {
        public static VersionEnum GetVersionMode()
        {
            //具体哪一个版本打开，拿布尔值判断，当没有标识那个版本的key值插入时，问题是在配置文件不存在的情况下，没有标识的key值就认定为默认的版本
            if (LastSettingHelper.LastSettings.Keys.Any(s => s.Contains("Key_IsShowIRIS")))
            {
                return VersionEnum.IRIS;
            }

            if (LastSettingHelper.LastSettings.Keys.Any(s => s.Contains("Key_IsShowGALVALIX")))
            {
                return VersionEnum.GALVALIX;
            }

            return VersionEnum.NONE;
        }
    }
}
