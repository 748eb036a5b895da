using System;

namespace LanleVel.MVVM.Framework
{
    /// <summary>
    /// What an event-bound command receives: the element that raised the event, its event
    /// arguments and the command parameter.
    /// </summary>
    public class EventCommandParameter
    {
        public object Sender { get; set; }

        public EventArgs EventArgs { get; set; }

        public object Parameter { get; set; }
    }
}
