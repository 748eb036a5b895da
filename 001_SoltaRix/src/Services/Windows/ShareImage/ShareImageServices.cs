/*
 * Uploads a batch of local images to a share server, skipping files whose MD5 the server already
 * knows, and builds a share link from the list of MD5s. It also renders that link as a QR code
 * image and opens or closes the modal dialog that shows it. ShareImages reports progress through
 * the event aggregator after each file, and CreateQr writes the code to a temporary JPEG.
 * OpenQrWindow resets the shared ShareImageViewModel before blocking on the dialog, and keeps the
 * dialog in a field so CloseQrWindow can close it.
 */
namespace SoltaRix.Services.Windows.ShareImage
{
    using SoltaRix.EventHandlers.SubWindows;
    using SoltaRix.Helpers;
    using SoltaRix.Services.ShareImage;
    using SoltaRix.ViewModels.SubWindows;
    using SoltaRix.ViewModels;
    using SoltaRix.Views.SubWindows;
    using LanleVel.MVVM.Framework;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using QRCoder;
    using global::SoltaRix.Consts;

    /// <summary>
    /// 分享图片处理窗体
    /// </summary>
    public class ShareImageServices : IShareImage
    {
        

        /// <summary>
        /// 分享图片二维码窗体
        /// </summary>
        private ShareImageDialog shareImageDialog;

        /// <summary>
        /// Both URLs are built once, when the instance is created, so a later change to the base
        /// URL does not reach an existing instance.
        /// </summary>
        readonly string checkMd5Url = App.SoftwareModel.ShareImageBaseUrl + ShopConsts.CheckMd5;
        readonly string shareImagesUrl = App.SoftwareModel.ShareImageBaseUrl + ShopConsts.ShareServletURL;

        /// <summary>
        /// 打开二维码窗口
        /// </summary>
        public void OpenQrWindow()
        {
            // A new dialog replaces any earlier one in the field. The view model is reset first so
            // the dialog opens in a loading state with no old link or QR image, and ShowDialog
            // blocks until the dialog is closed.
            shareImageDialog = new ShareImageDialog();
            var viewModel = ViewModelLocator.GetInstance().ShareImageViewModel;
            viewModel.IsLoading = true;
            viewModel.UrlLink = string.Empty;
            viewModel.QrFilePath = string.Empty;
            shareImageDialog.ShowDialog();
        }

        /// <summary>
        /// 分享图片，并返回链接
        /// </summary>
        /// <param name="waitUploadImageList">待分享的图片路径</param>
        public string ShareImages(List<string> waitUploadImageList)
        {

            var sum = waitUploadImageList.Count;
            var processedCount = 0;
            List<string> checkMd5List = new List<string>();
            List<string> FailedUploadImageList = new List<string>();


            // Progress starts at 0 of sum, so with three images the events read 0/3, then 1/3, 2/3
            // and 3/3.
            EventAggregator<ShareImageProStatusEventArg>.Instance.Publish(null, new ShareImageProStatusEventArg(){Count = sum, ProcessedCount = processedCount});

            foreach (var path in waitUploadImageList)
            {
                var md5OriImage = FileHelper.CreateFileMD5(path);
                var CheckStringOri = HttpHelper.GetInfoFromWeb(checkMd5Url + "/" + md5OriImage);
                // When the reply contains "false", the file is posted under its MD5. On the first
                // failed post the method stops and returns an empty string, and later files are
                // not processed.
                if (CheckStringOri.Contains("false"))
                {

                    if (!HttpHelper.PostFile(path, md5OriImage))
                    {
                        FailedUploadImageList.Add(path);
                        return string.Empty;
                    }        
                                      
                }

                processedCount++;
                EventAggregator<ShareImageProStatusEventArg>.Instance.Publish(null, new ShareImageProStatusEventArg(){Count = sum, ProcessedCount = processedCount});
                checkMd5List.Add(md5OriImage);                

            }
            var pictures = "";
            // Joins the hashes with commas and no trailing comma, so a, b, c becomes "a,b,c",
            // which is appended directly to the share URL.
            for (int i = 0; i < checkMd5List.Count; i++)
            {                
                    if (i == checkMd5List.Count - 1)
                    {
                        pictures = pictures + checkMd5List[i];
                    }
                    else
                    { 
                        pictures = pictures + checkMd5List[i] + ","; 
                    }
            }

            string shareString  = shareImagesUrl + pictures;

            if (string.IsNullOrEmpty(shareString))
            {
                return null;
            }
            else
            {
                return shareString;
            }
        }

        /// <summary>
        /// 获取二维码临时文件路径
        /// </summary>
        public string CreateQr(string linkAddreass)
        {
            // Each call writes the link's QR code to a fresh temporary .jpg and returns its path.
            string tmpfileName = PathHelper.GenerateTempFileName(".jpg");          
            Directory.CreateDirectory(Path.GetDirectoryName(tmpfileName));
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(linkAddreass, QRCodeGenerator.ECCLevel.Q))
            using (QRCode qrCode = new QRCode(data))
            using (Bitmap bitmap = qrCode.GetGraphic(10))
            {
                bitmap.Save(tmpfileName, ImageFormat.Jpeg);
            }
            return tmpfileName;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void CloseQrWindow()
        {
            // This only works after OpenQrWindow has set the field.
            shareImageDialog.Close();
        }



    }

}
