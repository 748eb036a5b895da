using System;
using System.Collections.Generic;

namespace SoltaRix.VisualizerTool.Models
{
    /// <summary>
    /// Published by DescoverClient with the raw discovery replies, one string per device reply.
    /// </summary>
    public class DesCoryClientEventArg : EventArgs
    {
        public List<string> Message { get; set; }
    }
}
