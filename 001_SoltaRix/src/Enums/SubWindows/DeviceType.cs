namespace SoltaRix.Enums.SubWindows
{
    public enum DeviceType
    {
        TeraVoice
    }
}
