/*
 * Request body with five string fields: language, sn, vid, pid and mac.
 */
namespace SoltaRix.Models
{
    public class GetSystemConfigReq
    {
        public string language { get; set; }
        public string sn { get; set; }
        public string vid { get; set; }
        public string pid { get; set; }
        public string mac { get; set; }
    }
}
