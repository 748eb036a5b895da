/*
 * Plain data holder pairing a VersionEnum with an integer IsShow value.
 */
using SoltaRix.Helpers;

namespace SoltaRix.Helpers
{
    public class VersionModel
    {
        public VersionEnum VersionEnum { get; set; }

        public int IsShow { get; set; }
    }
}
