namespace SoltaRix.Contracts.Controller
{
    /// <summary>
    /// Last-setting keys of UI state. Key_SelectedLanguageKey is the key MainViewModelService
    /// writes the selected language under.
    /// </summary>
    public static class UIStateSetingConsts
    {
        public const string Key_SelectedLanguageKey = "Key_SelectedLanguageKey";
    }
}
