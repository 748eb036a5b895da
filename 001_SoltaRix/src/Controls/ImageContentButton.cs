namespace SoltaRix.Controls
{
    /// <summary>
    /// Button with an image beside its content. It takes the same three images as ImageFillBtn
    /// (Source, HoverSource, PressSource); it is a type of its own so that its style can place
    /// the image beside the content instead of filling the button with it.
    /// </summary>
    public class ImageContentButton : ImageFillBtn
    {
    }
}
