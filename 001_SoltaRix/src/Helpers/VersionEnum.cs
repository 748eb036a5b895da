/*
 * Names three variants; NONE is 0, the default of unset fields.
 */
namespace SoltaRix.Helpers
{
    public enum VersionEnum
    {
        NONE,
        IRIS,
        GALVALIX
    }
}
