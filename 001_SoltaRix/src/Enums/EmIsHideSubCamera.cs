namespace SoltaRix.Enums
{
    /// <summary>
    /// Compared with SoftwareModel.IsHideSubCamera, whose default 0 shows the sub camera.
    /// </summary>
    public enum EmIsHideSubCamera
    {
        Show = 0,
        NotShow = 1
    }
}
