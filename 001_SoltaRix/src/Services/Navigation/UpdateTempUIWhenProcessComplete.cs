/*
 * Updates a page on the UI thread through ApplicationHelper.Invoke once its job finishes. The page
 * is marked complete and gets the service and the processed file path, and merge pages also fill
 * the merge preview. A ReportProcessEventArgs is then published, the page is written to the
 * recovery files and command states are re-queried.
 */
using System;
using SoltaRix.Models.TempFile;
using SoltaRix.Models.Services;
using SoltaRix.Helpers;
using SoltaRix.Consts;
using SoltaRix.Converters;
using SoltaRix.EventHandlers.NavigationBar;
using LanleVel.MVVM.Framework;
using SoltaRix.ViewModels;
using System.Windows.Input;

namespace SoltaRix.Services.Navigation
{
    public class UpdateTempUIWhenProcessComplete : IUpdateTempUIWhenProcessComplete
    {
        public void UpdateTempUi(BasePageModel page, ServiceModel service, string processPath)
        {
            ApplicationHelper.Invoke(new Action(() =>
            {
                page.IsProcessing = false;
                page.IsProcessComplate = true;
                page.SrcPath = service.SrcPath;
                // The cached icon is removed while the page still holds the old path, because the
                // next line replaces that key.
                PathToIcon.GetInstance().DeleteValue(page.FileInfo.Path);
                page.FileInfo.Path = processPath;
                page.ServiceDataContext = service;
                // DisplayPath changes only when the service produced at least one display path;
                // otherwise the page keeps its previous value.
                if (service.DisplayPathList.Count > 0)
                {
                    page.DisplayPath = service.DisplayPathList[0];
                }
                var tempFileViewModel = ViewModelLocator.GetInstance().TempFileViewModel;

                // 图片转换的时候 需要对合并属性进行设置
                if (page is MergePageModel)
                {
                    var mergerPage = page as MergePageModel;
                    // Type A sets the first image and hides the left preview, and type B sets the
                    // last image and hides the right one. Any other AlertText changes nothing.
                    if (mergerPage.AlertText == ShopConsts.MergePageTypeA)
                    {
                        tempFileViewModel.TempFileParameter.FirstImagePath = page.FileInfo.Path;
                        tempFileViewModel.TempFileParameter.MergePreviewLeftIsVisibility = false;

                    }
                    else if (mergerPage.AlertText == ShopConsts.MergePageTypeB)
                    {
                        tempFileViewModel.TempFileParameter.LastImagePath = page.FileInfo.Path;
                        tempFileViewModel.TempFileParameter.MergePreviewRightIsVisibility = false;
                    }
                }
                EventAggregator<ReportProcessEventArgs>.Instance.Publish("UpdateTempUi", new ReportProcessEventArgs());

                // 将临时数据附加到临时文件中
                IocContainer.Resolve<IRecoverTempFile>().WriteBasePageToFiles(page);
                // Makes WPF re-evaluate CanExecute, since IsProcessing and related state have just
                // changed.
                CommandManager.InvalidateRequerySuggested();
            }));
        }
    }
}
