using System.Globalization;
using LanleVel.Log;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Chooses and loads the program's language over LanguageHelper, and reads texts without
    /// throwing for a missing key.
    /// </summary>
    public static class LanguageSetHelper
    {
        /// <summary>
        /// Used when neither the saved key nor the system language has a package.
        /// </summary>
        private const string DefaultLanguageKey = "en-us";

        /// <summary>
        /// Key of the loaded language, e.g. "en-us"; null before LoadCurrentLanguage.
        /// </summary>
        public static string LanguageKey
        {
            get { return LanguageHelper.CurrentLanguage; }
        }

        /// <summary>
        /// Text of key in the current language. A key the package lacks is returned as it is, so
        /// a literal text (or an empty one) passes through unchanged.
        /// </summary>
        public static string GetLanguage(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            string value;
            return LanguageHelper.CurrentPackage.TryGetValue(key, out value) ? value : key;
        }

        /// <summary>
        /// Loads the saved language (Key_SelectedLanguageKey). With isUseSystemLanguage, a
        /// missing saved key falls back to the system UI language, e.g. "zh-cn"; a language
        /// without a package falls back to en-us.
        /// </summary>
        public static void LoadCurrentLanguage(bool isUseSystemLanguage)
        {
            string key = LastSettingHelper.ReadValue<string>("Key_SelectedLanguageKey");
            if (string.IsNullOrEmpty(key) && isUseSystemLanguage)
            {
                key = CultureInfo.CurrentUICulture.Name.ToLowerInvariant();
            }
            SwitchLanguage(key);
        }

        /// <summary>
        /// Reads the package of key into the cache and makes it current; a key without a package
        /// loads en-us instead.
        /// </summary>
        private static void SwitchLanguage(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = DefaultLanguageKey;
            }
            LanguageHelper.ReadCacheByString(key);
            if (!LanguageHelper.languages.ContainsKey(key))
            {
                LogHelper.LogInfo("no match language!  currLanguage = " + key);
                key = DefaultLanguageKey;
                LanguageHelper.ReadCacheByString(key);
            }
            LanguageHelper.LoadLanguage(key);
        }
    }
}
