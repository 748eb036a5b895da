/*
 * Queued frame request: data size, record width and height, and type for the worker.
 */
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;

namespace SoltaRix.Models
{
    public class RecordManage
    {
        public int DataSize;
        public int Width;
        public int Height;
        public int type;

        public RecordManage() { }


    }
}
