namespace SoltaRix.Contracts.Controller
{
    /// <summary>
    /// Language package keys of the header bar. Each value equals its name, the key looked up in
    /// the current language package.
    /// </summary>
    public static class LanguageConsts
    {
        public const string Key_HeaderBar_Language = "Key_HeaderBar_Language";

        public const string Key_HeaderBar_More = "Key_HeaderBar_More";

        public const string Key_HeaderBar_Setting = "Key_HeaderBar_Setting";

        public const string Key_HeaderBar_Help = "Key_HeaderBar_Help";

        public const string Key_HeaderBar_About = "Key_HeaderBar_About";

        public const string Key_HeaderBar_Exam = "Key_HeaderBar_Exam";

        public const string Key_HeaderBar_ExportLogText = "Key_HeaderBar_ExportLogText";

        public const string Key_HeaderBar_BarLicenseText = "Key_HeaderBar_BarLicenseText";

        public const string Key_Setting_SubVieoSet = "Key_Setting_SubVieoSet";

        public const string Key_Update_FindNewVersion = "Key_Update_FindNewVersion";
    }
}
