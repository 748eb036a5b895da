namespace SoltaRix.Enums
{
    /// <summary>
    /// Names are read from ScanOptionForBarcode in SoftwareInfoModel.
    /// </summary>
    public enum BarcodeScanEnum
    {
        SingleBarcode,
        MultiBarcode,
        URLAccess
    }
}
