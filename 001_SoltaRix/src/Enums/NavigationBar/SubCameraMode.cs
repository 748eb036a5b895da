/*
 * NoSubCameraPhoto is 0 and the default value; HaveSubCameraPhoto is 1.
 */
namespace SoltaRix.Enums.NavigationBar
{
    public enum SubCameraMode
    {
        NoSubCameraPhoto,
        HaveSubCameraPhoto
    }
}
