/*
 * Plain property bag describing an update check: language, update type, app and process names,
 * current and new versions, base URL and scope.
 */
namespace SoltaRix.Models
{
    public class UpdateInfo
    {
        public string LanguageKey { get; set; }
        public string UpdateType { get; set; }
        public string MainAppName { get; set; }
        public string CurVersion { get; set; }
        public string NewVersion { get; set; }
        public string CheckUpdateBaseUrl { get; set; }
        public string Scope { get; set; }
        public string ProcessName { get; set; }
    }
}
