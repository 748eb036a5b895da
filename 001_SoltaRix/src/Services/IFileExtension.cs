/*
 * Maps an OutputFormatEnum to an extension name; the optional flag defaults to false.
 */
using SoltaRix.Enums;

namespace SoltaRix.Services
{
    public interface IFileExtension
    {
        string GetExtensionNameFromType(OutputFormatEnum outPut, bool isImageOrExcel = false);
    }
}
