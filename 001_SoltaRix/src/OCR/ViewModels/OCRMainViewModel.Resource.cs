/*
 * Fills the main OCR window's title and the exit-confirmation title and message from the current
 * language package, using GenericKey constants as keys.
 */
using SoltaRix.Consts;
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.ViewModels
{
    /// <summary>
    /// 多语言处理
    /// </summary>
    public partial class OCRMainViewModel
    {
        protected override void RegisterLanguageHandle()
        {
            this.Title = LanguageHelper.CurrentPackage[GenericKey.Key_Navigation_OCRTitle];
            this.ClosingConfirmContent = LanguageHelper.CurrentPackage[GenericKey.Key_OCR_ExitText];
            this.ClosingConfirmText = LanguageHelper.CurrentPackage[GenericKey.Key_OCR_ExitConfirm];
        }
    }
}
