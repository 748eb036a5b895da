/*
 * Exports the listed paths by ExportType and compression rate, and returns a list of strings.
 */
using System.Collections.Generic;
using SoltaRix.Enums.SubWindows;
using SoltaRix.ViewModels.SubWindows;

namespace SoltaRix.Services.Navigation
{
    public interface IBookExport
    {
        List<string> BookExport(ExportType exportType, List<string> exportList, int compressionRate);
    }
}
