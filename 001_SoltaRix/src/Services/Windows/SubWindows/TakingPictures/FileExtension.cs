using SoltaRix.Enums;

namespace SoltaRix.Services.Windows.SubWindows.TakingPictures
{
    /// <summary>
    /// The file extension (without the dot) that an output format is written with.
    /// </summary>
    public class FileExtension : IFileExtension
    {
        /// <summary>
        /// Combined outputs (None, JPG, Excel_JPG, Text_JPG) stand for a picture plus a data file:
        /// isImageOrExcel picks the data file's extension (xlsx or txt) instead of the picture's.
        /// A format that has no file of its own gives an empty string.
        /// </summary>
        public string GetExtensionNameFromType(OutputFormatEnum outPut, bool isImageOrExcel = false)
        {
            switch (outPut)
            {
                case OutputFormatEnum.None:
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.Excel_JPG:
                    return isImageOrExcel ? "xlsx" : "jpg";
                case OutputFormatEnum.Text_JPG:
                    return isImageOrExcel ? "txt" : "jpg";
                case OutputFormatEnum.Jpeg:
                    return "jpeg";
                case OutputFormatEnum.PNG:
                case OutputFormatEnum.Png:
                    return "png";
                case OutputFormatEnum.BMP:
                    return "bmp";
                case OutputFormatEnum.TIF:
                    return "tif";
                case OutputFormatEnum.Tiff:
                    return "tiff";
                case OutputFormatEnum.GIF:
                    return "gif";
                case OutputFormatEnum.ICON:
                    return "ico";
                case OutputFormatEnum.PDF:
                case OutputFormatEnum.PDF_Searchable:
                case OutputFormatEnum.PDF_Text:
                    return "pdf";
                case OutputFormatEnum.Text:
                    return "txt";
                case OutputFormatEnum.Word:
                    return "docx";
                case OutputFormatEnum.Excel:
                    return "xlsx";
                case OutputFormatEnum.AVI:
                    return "avi";
                case OutputFormatEnum.WMV:
                    return "wmv";
                case OutputFormatEnum.FLV:
                    return "flv";
                case OutputFormatEnum.MP4:
                    return "mp4";
                case OutputFormatEnum.Epub:
                case OutputFormatEnum.Epub_Text:
                    return "epub";
                case OutputFormatEnum.Mp3:
                    return "mp3";
                case OutputFormatEnum.Wav:
                    return "wav";
                default:
                    return string.Empty;
            }
        }
    }
}
