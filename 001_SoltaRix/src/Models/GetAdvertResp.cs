/*
 * Describes an advert response: an info string and a list of entries, each with position, name and
 * url.
 */
using System.Collections.Generic;

namespace SoltaRix.Models
{
    public class GetAdvertResp
    {
        public List<AdvertContent> result { get; set; }
        public string info { get; set; }
    }

    public class AdvertContent
    {
        public int pos { get; set; }
        public string name { get; set; }
        public string url { get; set; }
    }
}
