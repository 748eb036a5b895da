/*
 * Runs image exports: subclasses implement OutputImage, and ExportJPG runs it on a background task
 * behind a progress window. When that task ends, ExportJPG closes the window on the UI thread,
 * refreshes command states and reports any failure. BeforeExport runs a disk-space step with
 * capture switched off, then pauses the main device scene. AddFolder announces a newly written
 * output unless it lands in the folder being viewed.
 */
using SoltaRix.Enums.SubWindows;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Models.Services;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace SoltaRix.Helpers.Export
{
    public abstract class BaseExport
    {
        /// <summary>
        /// 产生图片
        /// </summary>
        /// <param name="dstPathList"></param>
        /// <param name="serviceModel"></param>
        /// <param name="processWindowFactory"></param>
        protected abstract void OutputImage(List<string> dstPathList,
            ServiceModel serviceModel, IProcessWindowFactory processWindowFactory);

        /// <summary>
        /// 添加或者更新文件夹
        /// </summary>
        public void AddFolder(string desPath, bool isImage)
        {
            // Normalised to an absolute path so it can be compared with the current folder path.
            string newPath = Path.GetFullPath(desPath);
            string srcPath = string.Empty;
            srcPath = ViewModelLocator.GetInstance().FolderViewModel.FolderParameter.CurrentFolderPath;
            // With no folder-view path, the OCR folder's path is used in OCR mode; otherwise the
            // empty string stays.
            if (string.IsNullOrEmpty(srcPath))
            {
                CommonMainViewModel vm = ViewModelLocator.GetInstance().CommonMainViewModel;
                if (vm.MainViewModel != null && vm.MainViewModel.IsOCRModel)
                {
                    srcPath = ViewModelLocator.GetInstance().OCRFolderViewModel.CurrentPath;
                }
            }
            // Publishes only when the target differs from the viewed folder. An empty current path
            // never matches a full path, so the event is published. The comparison is
            // case-sensitive.
            if (srcPath.CompareTo(newPath) != 0)
            {
                // Queued with BeginInvoke, so AddFolder returns before subscribers handle the
                // event.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    FolderAddItemEventArg arg = new FolderAddItemEventArg(string.Empty);
                    arg.InitalizationWhenExistFile(desPath, isImage);
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, arg);
                }));
            }
        }

        /// <summary>
        /// 保存JPG  
        /// </summary>
        /// <param name="srcPathList">需要输出的原始文件路径列表</param>
        /// <param name="serviceModel">服务器必要的信息</param>
        /// <param name="isOpenTTS">是否开启语音</param>
        /// <returns>成功会返回true</returns>
        protected bool ExportJPG(List<string> srcPathList, ServiceModel serviceModel, VideoManagerViewModel videoManagerViewModel,
            bool isOpenTTS, bool isShowProPos, bool isShowWin = true)
        {
            // Never changed, so the method returns true once the task starts, not when the export
            // finishes.
            bool flag = true;
            IProcessWindowFactory processWindowFactory = null;
            Window processWindow = null;
            Dictionary<string, string> strDic = LanguageHelper.CurrentPackage;

            //显示等待窗口
            processWindowFactory = IocContainer.Resolve<IProcessWindowFactory>();
            processWindow = processWindowFactory.CreateOnlyProcessWindow(strDic["EXPORTTIPTITLEKEY"] + "...", ViewModelLocator.MainViewInstance, isShowProPos);

            // The continuation runs whether OutputImage completed or threw.
            Task.Factory.StartNew(() =>
            {
                OutputImage(srcPathList, serviceModel, processWindowFactory);
            }).ContinueWith(o =>
            {
                // Cleanup is marshalled to the UI thread because the continuation may run on a
                // worker thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (videoManagerViewModel != null)
                    {
                        // Passes true, the opposite of the false passed in BeforeExport.
                        DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, true);
                    }

                    processWindow.Close();
                    // Makes WPF re-query CanExecute, since the state changed without user input.
                    CommandManager.InvalidateRequerySuggested();

                    // GetBaseException unwraps the AggregateException, so the innermost error's
                    // message is shown.
                    if (o.IsFaulted && o.Exception != null)
                    {
                        MessageBox.Show(o.Exception.GetBaseException().Message, strDic["EXPORTTIPTITLEKEY"]);
                    }
                }));
            });
            // When isShowWin is false, the window is still created and closed but never shown.
            if (isShowWin)
            {
                processWindow.Show();
            }

            return flag;
        }

        /// <summary>
        /// 保存之前的准备操作
        /// </summary>
        protected void BeforeExport()
        {
            // Capture is disabled only while the disk-space routine runs.
            MainViewModelService.IsCanCapture = false;
            DiskManagerHelper.DiskSpaceProc(ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel?.SelectedNavigation);
            MainViewModelService.IsCanCapture = true;

            // This synchronous call at ApplicationIdle priority returns only after higher-priority
            // dispatcher work has run.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, false);
            }));
        }

        /// <summary>
        /// 设置PDF压缩质量值
        /// </summary>
        /// <param name="compressionType"></param>
        /// <returns></returns>
        public int SetPDFQuality(CompressionEnum compressionType)
        {
            // Higher compression means lower quality: High gives 50, Medium 75, Low 90, and any
            // other value keeps 75.
            int quality = 75;

            if (compressionType == CompressionEnum.High)
            {
                quality = 50;
            }
            else if (compressionType == CompressionEnum.Medium)
            {
                quality = 75;
            }
            else if (compressionType == CompressionEnum.Low)
            {
                quality = 90;
            }

            return quality;
        }
    }
}
