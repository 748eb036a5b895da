/*
 * Contract for exporting a list of source paths to a destination in a chosen output format, with
 * navigation context, language, an owner window and service data. The optional arguments default
 * to no IHQC, standard compression, no video manager, type 0 and an empty voice path, so callers
 * need pass only the first nine.
 */
using System.Collections.Generic;
using System.Windows;
using SoltaRix.Models.Services;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Models.Navigation;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.ViewModels.VideoManager;

namespace SoltaRix.Services
{
    public interface IExportNoneImage
    {
        bool Export(string GUID, NavigationEnum nagivation,
        NavigationEnum hotkeyItemNagivation, List<string> srcPathList,
        OutputFormatEnum outputFormat, string desPath, string language,
        Window view, ServiceModel service,
        bool isIHQC = false, CompressionEnum compressionType = CompressionEnum.Standard,
        VideoManagerViewModel videoManagerViewModel = null, int type = 0, string voicePath = "");
    }
}
