/*
 * None is 0 and the default; Copy, CropMask and Lock are 1 to 3.
 */
namespace SoltaRix.Enums.VP
{
    public enum LassoAdornerState
    {
        None,
        Copy,
        CropMask,
        Lock
    }
}
