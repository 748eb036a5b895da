/*
 * Prints the listed source paths using a base navigation view model.
 */
using System.Collections.Generic;
using SoltaRix.ViewModels.NavigationBar;

namespace SoltaRix.Services.Navigation
{
    public interface INavigationPrint
    {
        void PrintAction(List<string> srcPathList, BaseNavigationViewModel baseVm);
    }
}
