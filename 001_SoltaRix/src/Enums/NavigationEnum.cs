namespace SoltaRix.Enums
{
    /// <summary>
    /// Parsed by name (Enum.Parse, last settings and hot key settings).
    /// </summary>
    public enum NavigationEnum
    {
        Visualizer,
        Visitor,
        Translator,
        Live,
        Book,
        Photocopy,
        Photo,
        Barcode,
        HotKey,
        Video,
        ADVERT,
        Healper,
        IDCard,
        STR,
        Document,
        OCR,
        Email,
        IDDocument,
        AICapture
    }
}
