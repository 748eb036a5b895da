namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Plain text files (the barcode results list).
    /// </summary>
    public interface ITextService
    {
        bool AppendText(string path, string content);

        bool CreateText(string targetPath);

        bool TextIsExist(string path);
    }
}
