using System;

namespace LanleVel.MVVM.Framework
{
    /// <summary>
    /// One event channel per payload type T: Publish calls every handler subscribed to Event of
    /// the same T, synchronously and in subscription order.
    /// </summary>
    public class EventAggregator<T>
    {
        private static readonly EventAggregator<T> instance = new EventAggregator<T>();

        private EventAggregator()
        {
        }

        public static EventAggregator<T> Instance
        {
            get { return instance; }
        }

        public event Action<object, T> Event;

        public void Publish(object sender, T parameter)
        {
            Event?.Invoke(sender, parameter);
        }

        /// <summary>
        /// Publishes with no sender.
        /// </summary>
        public void Publish(T parameter)
        {
            Publish(null, parameter);
        }
    }
}
