/*
 * Empty change-notifying base class that the option models derive from.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.BelsaNex
{
    public class BaseOptionModel:ObservableObject
    {
    }
}
