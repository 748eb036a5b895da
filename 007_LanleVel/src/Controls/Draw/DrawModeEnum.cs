namespace LanleVel.Controls.Draw
{
    /// <summary>
    /// Pixel layouts DrawYUV accepts; callers pass them as int.
    /// </summary>
    public enum DrawModeEnum
    {
        /// <summary>Packed 4:2:2, bytes Y0 U Y1 V per two pixels.</summary>
        YUY2 = 0,

        /// <summary>Planar 4:2:0: Y plane, then U, then V.</summary>
        I420 = 1,

        /// <summary>Planar 4:2:0: Y plane, then V, then U.</summary>
        YV12 = 2,

        /// <summary>Three bytes per pixel, blue first.</summary>
        BGR24 = 3
    }
}
