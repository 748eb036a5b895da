/*
 * Runs an export for a navigation item with its parameters and the source path list.
 */
using System.Collections.Generic;
using SoltaRix.Models.Navigation;
using SoltaRix.Enums;

namespace SoltaRix.Services.Navigation
{
    public interface IExport
    {
        void ExportAction(NavigationEnum navigationEunm, NavigationParameterModel navigationParameter, List<string> srcPathList);
    }
}
