namespace SoltaRix.ViewModels.SubWindows.CustomMessage
{
    /// <summary>
    /// The warning that an identity card could not be recognised.
    /// </summary>
    public class IDCardFailureViewModel : BaseWaringViewModel
    {
        protected override void RegisterLanguageHandle()
        {
            base.RegisterLanguageHandle();
            WaringContent = Text(LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage, "IDCARDFAILURE", WaringContent);
        }
    }
}
