namespace SoltaRix.Models.Services
{
    /// <summary>
    /// The saved stream settings of one BelsaNex camera: media type and resolution ids, bit rate,
    /// key-frame interval and whether the picture fits the screen.
    /// </summary>
    public class SimpleVideoPameter
    {
        public int CurStreamMediaTypeID { get; set; }

        public int CurStreamResolutionID { get; set; }

        public int Bps { get; set; }

        public int Gop { get; set; }

        public bool IsFitScreen { get; set; }
    }
}
