/*
 * D2Barcode is 0 and D1Barcode is 1, while IDCardTypeEnum numbers these names 9 and 8.
 */
namespace SoltaRix.Enums
{
    public enum BarCodeFormatEnum
    {
        D2Barcode,
        D1Barcode
    }
}
