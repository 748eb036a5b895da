using System;

namespace LanleVel.Controls.Transforms.FrameWork
{
    /// <summary>
    /// One shared channel per payload type: Publish hands sender and payload to every subscriber of Event.
    /// </summary>
    public class EventAggregator<T>
    {
        private static readonly EventAggregator<T> instance = new EventAggregator<T>();

        public static EventAggregator<T> Instance { get { return instance; } }

        public event Action<object, T> Event;

        public void Publish(object sender, T args)
        {
            var handler = Event;
            if (handler != null)
                handler(sender, args);
        }
    }
}
