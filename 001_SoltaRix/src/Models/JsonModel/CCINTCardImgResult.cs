/*
 * JSON shapes for a card image recognition response. CCINTCardResp wraps a code, a message and a
 * cost time around a CCINTCardImgResult, which holds the rotated image size, the angle and a list
 * of recognised key/value items.
 */
using System.Collections.Generic;

namespace SoltaRix.Models.JsonModel
{
    public class CCINTCardResp
    {
        public int cost_time { get; set; }
        public int code { get; set; }
        public string message { get; set; }
        public CCINTCardImgResult result { get; set; }
    }

    public class CCINTCardImgResult
    {
        public string type { get; set; }
        public double rotated_image_height { get; set; }
        public double rotated_image_width { get; set; }
        public double image_angle { get; set; }
        public List<CCINTImgInfo> item_list { get; set; }
    }

    public class CCINTImgInfo
    {
        public string key { get; set; }
        public string value { get; set; }
        public string description { get; set; }
        /// <summary>
        /// position is a list of object, so its JSON values deserialize without a fixed element
        /// type and must be cast or inspected by the reader.
        /// </summary>
        public List<object> position { get; set; }
    }
}
