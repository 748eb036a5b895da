/*
 * None is 0 and the default; the other three values are 1 to 3.
 */
namespace SoltaRix.Enums.NavigationBar
{
    public enum STRUploadImgError
    {
        None,
        Mismatching,
        NetDisConnected,
        AnotherNetError
    }
}
