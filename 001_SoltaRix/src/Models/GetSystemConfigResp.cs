/*
 * Response holding an info string and a config result whose one field is upgradeUrl.
 */
namespace SoltaRix.Models
{
    public class GetSystemConfigResp
    {
        public ConfigContent result { get; set; }
        public string info { get; set; }
    }

    public class ConfigContent
    {
        public string upgradeUrl { get; set; }
    }
}
