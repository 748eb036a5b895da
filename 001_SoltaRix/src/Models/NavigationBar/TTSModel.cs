/*
 * A plain settings bag for a text-to-speech job. Only ObservableObject is used as the base; no
 * setter here raises change events.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using LanleVel.MVVM.Framework;
using System.Collections.Generic;

namespace SoltaRix.Models.NavigationBar
{
    public class TTSModel : ObservableObject
    {
        /// <summary>
        /// The list starts empty, so callers can Add paths without creating it first. The setter
        /// can still replace it, including with null.
        /// </summary>
        List<string> recogSrcPaths = new List<string>();
        public List<string> RecogSrcPaths
        {
            get { return recogSrcPaths; }
            set { recogSrcPaths = value; }
        }

        public OutputFormatEnum OutputFormat { get; set; }

        public CompressionEnum Compression { get; set; }

        public string Language { get; set; }

        public string VoicePath { get; set; }

        public string TextPath { get; set; }
    }
}
