/*
 * Returns App.SoftwareModel.MinRecordTime, read on every call, so a change to that setting shows
 * up at once.
 */
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Helpers;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System.Xml.Serialization;

namespace SoltaRix.Services.Navigation
{
    public class VideoMinRecordTime : IVideoMinRecordTime
    {
        public int GetMinRecordTime()
        {
            return App.SoftwareModel.MinRecordTime; 
        }
    }
}
