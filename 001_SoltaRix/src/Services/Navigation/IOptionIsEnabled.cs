/*
 * Returns whether edge fixing is enabled for a given cropping mode.
 */
using SoltaRix.Enums;

namespace SoltaRix.Services.Navigation
{
    public interface IOptionIsEnabled
    {
        bool EdgeFixingIsEnabledByCropping(CroppingEnum cropping);
    }
}
