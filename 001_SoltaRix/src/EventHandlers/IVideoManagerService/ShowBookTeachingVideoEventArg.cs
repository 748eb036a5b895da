/*
 * Holds no fields; the event's type alone tells handlers what happened.
 */
using System;

namespace SoltaRix.EventHandlers.IVideoManagerService
{
    public class ShowBookTeachingVideoEventArg : EventArgs
    {
    }
}
