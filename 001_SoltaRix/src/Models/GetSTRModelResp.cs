/*
 * Describes a model-list response: an info string and a list of entries, each with name, model and
 * integer type.
 */
using System.Collections.Generic;

namespace SoltaRix.Models
{
    public class GetSTRModelResp
    {
        public List<ModelContent> result { get; set; }
        public string info { get; set; }
    }

    public class ModelContent
    {
        public string name { get; set; }
        public string model { get; set; }
        public int type { get; set; }
    }
}
