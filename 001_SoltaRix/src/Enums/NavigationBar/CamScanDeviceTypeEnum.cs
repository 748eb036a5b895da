namespace SoltaRix.Enums.NavigationBar
{
    public enum CamScanDeviceTypeEnum
    {
        UVCCameral
    }
}
