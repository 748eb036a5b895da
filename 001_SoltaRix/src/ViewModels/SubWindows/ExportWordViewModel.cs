/*
 * Turns a list of translated words into a multi-page PDF. Export builds one text string from
 * WordValues, using the first of the three mode flags that is set. SetContent cuts that string
 * into fixed-length pages, and each page is drawn as a WPF Border over the shared background brush
 * and saved as a temporary image. The drawing runs on the UI thread through the dispatcher, while
 * CamSDKHelper merges the images on a background task. A continuation then deletes the images,
 * closes the progress window, and either shows the error or announces the file at DestPath.
 */
using SoltaRix.Consts;
using SoltaRix.Models;
using SoltaRix.Services.SubWindows;
using SoltaRix.Services.VisualizerNavigation;
using LanleVel.Controls;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoltaRix.Helpers;
using SoltaRix.Services;
using SoltaRix.Models.SubWindows;
using SoltaRix.Helpers.Export;
using SoltaRix.Enums.SubWindows;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.ViewModels;
using System.IO;

namespace SoltaRix.ViewModels.SubWindows
{
    public class ExportWordViewModel : BaseViewModel
    {
        /// <summary>
        /// 命令
        /// </summary>
        #region 命令

        public ICommand WinCloseCommand { get; set; }

        public ICommand ExportCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        #endregion
        #region 属性
        /// <summary>
        /// 仅导出单词的属性
        /// </summary>
        public bool IsOnlyWord { get { return isOnlyWord; } set { isOnlyWord = value; RaisePropertyChanged("IsOnlyWord"); } }
        /// <summary>
        /// 仅导出单词和简明释义
        /// </summary>
        public bool IsWordAndSimpleContent { get { return isWordAndSimpleContent; } set { isWordAndSimpleContent = value; RaisePropertyChanged("IsWordAndSimpleContent"); } }
        /// <summary>
        /// 导出单词和所有释义
        /// </summary>
        public bool IsWordAndAllContent { get { return isWordAndAllContent; } set { isWordAndAllContent = value; RaisePropertyChanged("IsWordAndAllContent"); } }

        /// <summary>
        /// 导出路径
        /// </summary>
        public string DestPath { get; set; }


        #endregion

        private bool isOnlyWord;
        private bool isWordAndSimpleContent;
        private bool isWordAndAllContent;

        /// <summary>
        /// 背景页
        /// </summary>
        private ImageBrush pageBrush = new ImageBrush();

        /// <summary>
        /// 翻译单词
        /// </summary>
        public List<KeyValuePair<string,string>> WordValues=new List<KeyValuePair<string, string>>();

        /// <summary>
        /// 每页最大字符数
        /// </summary>
        const int MaxPageLength = 580;

        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            // The "as" cast leaves the brush with no image if the resource is missing or is not a
            // BitmapImage.
            pageBrush.ImageSource = Application.Current.Resources["PDFBackGround"] as BitmapImage;
        }
        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        { 
            // Export and Cancel receive the dialog window itself as the command parameter, while
            // WinCloseCommand receives it wrapped in EventCommandParameter.Parameter.
            ExportCommand = new DelegateCommand<object>(Export);
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(Close);
            CancelCommand = new DelegateCommand<object>(Cancel);
        }
        /// <summary>
        /// 注册多语言
        /// </summary>
        protected override void RegisterLanguageHandle()
        {

        }

        /// <summary>
        /// 设置PDF导出内容
        /// </summary>
        /// <param name="content"></param>
        private void SetContent(string content,ref List<Border> tbs)
        {
            // Ceiling division done by hand: for a length of 1160, 1160 % 580 is 0, giving 2
            // pages; for 1200 the remainder is 40, so 1200 / 580 + 1 gives 3.
            double PageCount = 1d;
            if (content.Length % MaxPageLength == 0)
            {
                PageCount = content.Length / MaxPageLength;
            }
            else
            {
                PageCount = content.Length / MaxPageLength + 1;
            }

            for (int pageindex = 0; pageindex < PageCount; pageindex++)
            {
                string str = "";
                // Every page but the last takes exactly MaxPageLength characters; the last takes
                // what remains. For 1200 characters, page index 2 starts at 1160 and takes 40.
                if (pageindex <= PageCount - 2)
                {
                    str = content.Substring(pageindex * MaxPageLength, MaxPageLength);
                }
                else
                {
                    str = content.Substring(pageindex * MaxPageLength, content.Length - pageindex * MaxPageLength);
                }
                tbs.Add(new Border() { Background = pageBrush });
                // The 555 x 802 text block plus 20 on each side fills the 595 x 842 page that
                // Export later measures and renders.
                tbs.LastOrDefault().Child = new TextBlock() { Width = 555, Height = 802, TextWrapping = System.Windows.TextWrapping.Wrap, FontSize = 14, Margin = new Thickness(20, 20, 20, 20), Text = str };
             
            }
        }
        /// <summary>
        /// 导出PDF
        /// </summary>
        /// <param name="e"></param>
        private void Export(object e)
        {
            // With no words there is nothing to render, so no progress window opens and the dialog
            // stays open.
            if (WordValues==null||WordValues.Count==0)
            {
                return;
            }
            IProcessWindowFactory processWindowFactory = null;
            Window window = null;
            var package = LanguageHelper.CurrentPackage;
            processWindowFactory = IocContainer.Resolve<IProcessWindowFactory>();
            // The progress window is created here but shown only after the task is queued, and the
            // continuation closes it.
            window = processWindowFactory.CreateOnlyProcessWindow(package["EXPORTTIPTITLEKEY"] + "...", ViewModelLocator.MainViewInstance, false);
            // Filled inside the dispatcher block and read both by the task and by the
            // continuation, which uses it to delete the temporary images.
            List<string> files = new List<string>();
            Task.Factory.StartNew(() =>
            {
                // The WPF elements and RenderTargetBitmap must be created on the UI thread. Invoke
                // blocks the task until every page image is written, so files is complete before
                // the PDF step.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    List<Border> borders = new List<Border>();
                    string str="";
                    for (int i = 0; i < WordValues.Count; i++)
                    {
                        string keyword = WordValues[i].Key;
                        // Only-word mode puts four words on a line: when i is 3, "4.word" is
                        // followed by a blank line, and the others get four spaces. If no flag is
                        // set, str stays empty and one blank page is rendered.
                        if (IsOnlyWord)
                        {
                            if ((i+1)%4==0)
                            {
                                str += (i + 1).ToString() + "." + keyword + "\n\n";
                            }
                            else
                            {
                                str += (i + 1).ToString() + "." + keyword + "    ";
                            }
                            
                        }
                        else if (IsWordAndSimpleContent)
                        {
                            // When no simple translation can be extracted, the entry falls back to
                            // the numbered word alone.
                            string content = BaiduTranslateSvc.GetSimpleContentByJson(WordValues[i].Value);
                            if (string.IsNullOrEmpty(content))
                            {
                                str += (i + 1).ToString() + "." + keyword + "\n\n";                              
                            }
                            else
                            {
                                str += (i + 1).ToString() + "." + keyword + ":" + content + "\n\n";  
                            }
                        }
                        else if (IsWordAndAllContent)
                        {
                            string content = BaiduTranslateSvc.GetAllContentByJson(WordValues[i].Value);
                            if (string.IsNullOrEmpty(content))
                            {
                                str += (i + 1).ToString() + "." + keyword + "\n\n";
                            }
                            else
                            {
                                // All-content entries put the word on its own line before the
                                // translation and end with a single newline, unlike the other
                                // modes.
                                str+= (i + 1).ToString() + "." + keyword +":\n " + content+"\n";
                            }
                        }
                    }
                    // Text that fits on one page skips SetContent and builds the same single page
                    // directly.
                    if (str.Length>MaxPageLength)
                    {
                        SetContent(str, ref borders);
                    }
                    else
                    {
                        borders.Add(new Border() { Background = pageBrush });
                        borders.LastOrDefault().Child = new TextBlock() { Width = 555, Height = 802, TextWrapping = System.Windows.TextWrapping.Wrap, FontSize = 14, Margin = new Thickness(20, 20, 20, 20), Text = str };
                    }
                    foreach (Border item in borders)
                    {
                        // A new GUID per page keeps each temporary file name distinct within the
                        // TEMP folder.
                        string path = Environment.GetEnvironmentVariable("TEMP") + "\\" + Guid.NewGuid().ToString() + ".jpg";
                        Size pageSize = new Size(595, 842);
                        // Measure and Arrange lay out the Border, which is never placed in a
                        // window, so it has a size and position to render at.
                        item.Measure(pageSize);
                        item.Arrange(new Rect(new Point(0, 0), pageSize));
                        // At 96 DPI, one pixel equals one WPF unit, so the bitmap is exactly 595 x
                        // 842 pixels.
                        RenderTargetBitmap bmp = new RenderTargetBitmap((int)pageSize.Width, (int)pageSize.Height, 96, 96, PixelFormats.Pbgra32);
                        bmp.Render(item);
                        // The image is encoded as PNG whatever extension the path carries.
                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(bmp));
                        using (FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate))
                        {
                            encoder.Save(fileStream);
                            fileStream.Close();
                        }
                        files.Add(path);

                    }
                }));
                // This part runs on the task thread, after the dispatcher block has returned.
                if (files.Count>0)
                {
                    for (int i = 0; i < files.Count; i++)
                    {
                        if (!File.Exists(files[i]))
                        {
                            files.RemoveAt(i);
                        }
                    }
                    if (!string.IsNullOrEmpty(DestPath))
                    {
                        foreach (var file in files)
                        {
                            // Pages are queued in the order they were rendered, which is the order
                            // of WordValues, and then merged into DestPath at standard
                            // compression.
                            CamSDKHelper.camAddFileToPDFList(file);
                        }
                        CamSDKHelper.camCombinePDF(DestPath, ExportApplictionHelper.Instance.SetPDFQuality(CompressionEnum.Standard));
                    }
                   
                }

            }).ContinueWith(r =>
            {
                // ContinueWith runs whether or not the task faulted, on a pool thread, so the UI
                // work goes back through the dispatcher.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (files.Count > 0)
                    {
                        foreach (var item in files)
                        {
                            // Temporary images are removed on both success and failure.
                            if (File.Exists(item))
                            {
                                File.Delete(item);
                            }
                        }
                    }
                    // The progress window is closed before the fault check, so it closes in both
                    // cases.
                    window.Close();
                    if (r.IsFaulted)
                    {
                        // GetBaseException digs out the innermost exception from the task's
                        // AggregateException for the message.
                        MessageBox.Show(r.Exception.GetBaseException().Message);
                        return;
                    }
                    FolderAddItemEventArg folderAddItemEventArg = new FolderAddItemEventArg((string)null);
                    // Subscribers to FolderAddItemEventArg are told about the file at DestPath.
                    folderAddItemEventArg.InitalizationWhenExistFile(DestPath, false);
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, folderAddItemEventArg);
                    // Refreshes the translator's file-number string so the next export gets a
                    // fresh value from PathHelper.
                    ViewModelLocator.GetInstance().TranslatorViewModel.TranslatorParameterModel.FileNameFormatNo = PathHelper.GetFileNoStr();
                }));
            });
            // The progress window appears and the export dialog, passed in as e, closes while the
            // background work goes on.
            window.Show();
            (e as Window).Close();
          
        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="e"></param>
        private void Cancel(object e)
        {
            (e as Window).Close();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="parameter"></param>
        private void Close(EventCommandParameter parameter)
        {
            (parameter.Parameter as Window).Close();
        }
    }
}
