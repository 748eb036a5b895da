/*
 * None is 0 and the default; D1Barcode and D2Barcode are 8 and 9.
 */
namespace SoltaRix.Enums
{
    public enum IDCardTypeEnum
    {
        None,
        IDCARD,
        DLC,
        VLC,
        PCN,
        VAT,
        CARD,
        ANOTHER,
        D1Barcode,
        D2Barcode
    }
}
