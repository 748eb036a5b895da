/*
 * Exports scanned images, optionally running text recognition on each one, and writes the
 * recognized fields to Excel or text sheets. Export stores its arguments in private properties of
 * the shared instance and then hands off to the base class's ExportJPG. OutputImage is the
 * override that walks the source paths and reads those properties. It gets one or more field
 * dictionaries per image from GetRecogColletion, which uses the local library for ticket templates
 * and the ID-card recognise service for ID card and passport templates. The dictionaries feed file
 * naming (GetIDName, GetIDNumber, CreatePreFileNameByDetail) and the sheet writers AppendExcelFile
 * and AppendTextFile. The PDF helpers convert or OCR the temporary images, move the result to its
 * final name and publish folder events so the view follows.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models;
using SoltaRix.Models.Services;
using SoltaRix.Services;
using SoltaRix.Services.SubWindows;
using SoltaRix.Services.Windows.Navigation;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.VideoManager;
using HttpService;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace SoltaRix.Helpers.Export
{
    /// <summary>
    /// Export settings live in instance properties rather than being passed along, so two exports
    /// running through the same object at once would overwrite each other's settings.
    /// </summary>
    public class STRExportSvc : BaseExport
    {
        /// <summary>
        /// Created once, at type initialization, and handed out by Instance; several methods below
        /// call back through Instance rather than through this.
        /// </summary>
        private static STRExportSvc instance = new STRExportSvc();

        public static STRExportSvc Instance
        {
            get
            {
                return instance;
            }
        }

        public bool Key_STR_CloudRecogTeach { get; set; }
        public string AuthCode { get; set; } = "";
        public STRExportSvc() { }

        /// <summary>
        /// Set by Export, and reassigned by AppendTextFile and AppendExcelFile when they fall back
        /// to the recognized type; that new value stays in place for every later file of the same
        /// export.
        /// </summary>
        private string TicketName { get; set; }
        /// <summary>
        /// Template id chosen for the export; it selects the recognition path in GetRecogColletion
        /// and the field set in CreatePreFileNameByDetail.
        /// </summary>
        private int TemplateId { get; set; }
        /// <summary>
        /// Compared with 0 (the enum's default value) in the sheet writers to decide whether
        /// TicketName is kept as given.
        /// </summary>
        private TicketGategoryEnum TicketGategory { get; set; }
        /// <summary>
        /// Selects how OutputImage names each exported JPG; CreateRecogFileName reads the name
        /// format from the ServiceModel instead.
        /// </summary>
        private NameFormatEnum CurentNameformat { get; set; }
        /// <summary>
        /// When false, OutputImage runs no recognition, so the collection list stays empty,
        /// ID-based names come out empty and no sheet rows are written.
        /// </summary>
        private bool IsExportImageByRecog { get; set; }

        #region 图片转为二进制流

        //图片转为二进制流byte数组
        byte[] imageToByteArray(string FilePath)
        {
            // Loads the file, copies it into a new Bitmap and saves that copy in the source's
            // RawFormat. The returned bytes are therefore a re-encoding of the image, not the
            // file's raw bytes. The nested usings dispose the Image and release its hold on the
            // file before the method returns.
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (System.Drawing.Image imageIn = System.Drawing.Image.FromFile(FilePath))
                {
                    using (Bitmap originBmp = new Bitmap(imageIn))
                    {
                        // RawFormat is read from imageIn while it is still open, because the
                        // Bitmap copy does not carry the source's format.
                        originBmp.Save(ms, imageIn.RawFormat);
                    }
                }

                // ToArray copies everything written so far and still works here, inside the
                // MemoryStream's using.
                return ms.ToArray();
            }
        }
        #endregion

        #region 直接调用dll
        /// <summary>
        /// 直接调用dll
        /// </summary>
        public List<Dictionary<string, string>> GetResByLocal(string imagePath, int type, ref STRUploadImgError errorCode, ref int returnType)
        {
            // Returns at most one dictionary. On any exception it returns an empty list and sets
            // errorCode to Mismatching. On success errorCode is left as the caller set it and
            // returnType is filled in, so callers must initialize errorCode before the call.
            List<Dictionary<string, string>> ret = new List<Dictionary<string, string>>();
            try
            {
                // Pre-filling with NUL characters gives the builders a length of 256 and 10240
                // characters, the room handed to clrTest_path_1 for the layout name and for the
                // JSON result.
                StringBuilder sbLayoutName = new StringBuilder(new string('\0', 256));
                StringBuilder sbResult = new StringBuilder(new string('\0', 1024 * 10));
                LogHelper.LogInfo("clrTest_path_1 begin");
                STRSDKHelper.clrTest_path_1(imagePath, type, sbLayoutName, sbResult);
                LogHelper.LogInfo(sbResult.ToString());
                // The result must be a flat JSON object with string-convertible values; any other
                // shape makes Json.NET throw, which lands in the catch as Mismatching.
                ret.Add(JsonConvert.DeserializeObject<Dictionary<string, string>>(sbResult.ToString()));
                // The numeric type is derived from the layout text, not from the JSON. For
                // example, a layout name containing "火车票" becomes 3.
                returnType = GetIdTypeByStr(sbLayoutName.ToString());
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.Message + "\r\n" + ex.StackTrace);
                errorCode = STRUploadImgError.Mismatching;
            }

            return ret;
        }

        /// <summary>
        ///根据LayoutName来返回票据类型
        /// </summary>
        /// <returns>票据类型枚举</returns>
        private static int GetIdTypeByStr(string strLayoutName)
        {
            //SPINVOICE,//1增值税专用发票
            //CPINVOICE,//2增值税普通发票
            //TRAIN,//3火车票
            //VATINVOICE,//4机动车销售发票
            //ELECTRONICDRAFT,//5电子汇票
            //ELECTRONICIV,//6增值税电子发票
            //RMBCOUNT,//7人民币冠字号识别
            //ITP,//12港澳通行证
            //IDCARD,//1000身份证
            //INTLPASSPORT,//1001护照
            //VAT//1002增值税新模板
            if (strLayoutName.Contains("增值税专用发票"))
            {
                // Tests run top to bottom and the first substring match wins. A name containing
                // both "增值税专用发票" and "新模板" therefore returns 1, not 1002. A layout name containing
                // only "港澳通行证" fails the first seven tests and returns 12.
                return 1;
            }
            else if (strLayoutName.Contains("增值税普通发票"))
            {
                return 2;
            }
            else if (strLayoutName.Contains("火车票"))
            {
                return 3;
            }
            else if (strLayoutName.Contains("机动车销售统一发票"))
            {
                return 4;
            }
            else if (strLayoutName.Contains("恒大电子汇票"))
            {
                return 5;
            }
            else if (strLayoutName.Contains("增值税电子发票"))
            {
                return 6;
            }
            else if (strLayoutName.Contains("人民币冠字号识别"))
            {
                return 7;
            }
            else if (strLayoutName.Contains("港澳通行证"))
            {
                return 12;
            }
            else if (strLayoutName.Contains("身份证"))
            {
                return 1000;
            }
            else if (strLayoutName.Contains("护照"))
            {
                return 1001;
            }
            else if (strLayoutName.Contains("新模板"))
            {
                return 1002;
            }
            // Reached when no known substring appears, including an empty layout name.
            return 0;
        }
        #endregion
        #region 通过HttpServcice上传图片到服务器
        /// <summary>
        /// HTTP variant of recognition. With no upload URL configured it returns an empty list and
        /// leaves errorCode untouched. Offline it sets NetDisConnected. Otherwise it uploads the
        /// re-encoded image and expects a JSON reply holding a status, a numeric type and an array
        /// of field objects.
        /// </summary>
        public List<Dictionary<string, string>> GetResBySvc(string imagePath, int type, ref STRUploadImgError errorCode, ref int returnType)
        {
            List<Dictionary<string, string>> ret = new List<Dictionary<string, string>>();
            string strLayoutName = "";
            if (string.IsNullOrEmpty(App.SoftwareModel.STRUploadUrl))
            {
                return ret;
            }
            //如果连通网络
            if (UpdateService.Instance.CheckInternetConnection())
            {
                try
                {
                    // The raw reply is kept in strLayoutName so the catch can tell failures apart.
                    // If it is still empty, nothing came back: the image read or the upload
                    // failed, and the error is AnotherNetError. If it is filled, the reply arrived
                    // but could not be parsed, and the error is Mismatching.
                    strLayoutName = UpdateService.Instance.STRUploadImage(App.SoftwareModel.STRUploadUrl, imageToByteArray(imagePath), "STR", type, null);
                    //当成功发送数据给识别上传接口后，解析返回的数据
                    //返回的数据有类型和数据结果
                    StrProcessImageResp strResp = JsonConvert.DeserializeObject<StrProcessImageResp>(strLayoutName);
                    // A missing str field makes this throw a NullReferenceException, which the
                    // catch reports as Mismatching because a reply was already received.
                    if (strResp.str.Equals("success"))
                    {
                        // A non-numeric type throws a FormatException here, which also ends in
                        // Mismatching.
                        returnType = int.Parse(strResp.type);
                        //JArray存储数组
                        var jarray = (Newtonsoft.Json.Linq.JArray)JsonConvert.DeserializeObject(strResp.result.ToString());
                        //jarray.Count获取集合的数量,var jstr为JValue类型
                        Dictionary<string, string> dicEles = new Dictionary<string, string>();
                        // The result text is cast to a JArray, so a JSON object instead of an
                        // array throws an InvalidCastException. A JSON null gives a null jarray.
                        if (jarray != null)
                        {
                            for (int i = 0; i < jarray.Count(); i++)
                            {
                                // Each array element becomes its own dictionary. A reply such as
                                // [{"a":"1"},{"b":"2"}] yields two entries in ret.
                                dicEles = JsonConvert.DeserializeObject<Dictionary<string, string>>(jarray[i].ToString());
                                ret.Add(dicEles);
                            }
                        }
                        else
                        {
                            errorCode = STRUploadImgError.Mismatching;
                        }
                        errorCode = STRUploadImgError.None;
                    }
                    else
                    {
                        errorCode = STRUploadImgError.Mismatching;
                    }

                }
                catch (Exception ex)
                {

                    //LayoutName为空表示在服务器端出现异常报错--LayoutName已弃用
                    if (string.IsNullOrEmpty(strLayoutName))
                    {
                        LogHelper.LogError(ex.StackTrace);
                        //注：网络有问题不一定是UI那边报错，还有可能是服务器端的其他异常；
                        errorCode = STRUploadImgError.AnotherNetError;
                    }
                    else
                    {
                        errorCode = STRUploadImgError.Mismatching;
                    }
                }
            }
            else
            {
                errorCode = STRUploadImgError.NetDisConnected;
            }
            return ret;
        }
        #endregion
        /// <summary>
        /// BeforeExport runs first. The five settings must be stored before ExportJPG, because
        /// OutputImage and the sheet writers read them. The method returns true whatever happens
        /// inside the export.
        /// </summary>
        public bool Export(List<string> srcPathList, ServiceModel serviceModel, VideoManagerViewModel videoManagerViewModel, string name, int templateId, TicketGategoryEnum ticketGategory, NameFormatEnum nameFormat, bool isNeedRecogFirst)
        {
            //做一些导出前的准备工作，分两部分，一部分为通用部分，一部分为他是私有部分
            BeforeExport();
            TicketName = name;
            TemplateId = templateId;
            TicketGategory = ticketGategory;
            CurentNameformat = nameFormat;
            IsExportImageByRecog = isNeedRecogFirst;

            //对于通用部分以ExportHelper作为挂接点，对于私有部分则通过抽象导出类执虚类上定义的虚方法供子类实现
            //对于BaseExport不要过于依赖一致性
            ExportJPG(srcPathList, serviceModel, videoManagerViewModel, false, false, true);
            return true;
        }

        /// <summary>
        /// Handles three output modes. JPG formats other than TIF convert every image and may
        /// append rows; Excel-only and Text-only append rows that point at the source image.
        /// Progress is reported only in the image mode.
        /// </summary>
        protected override void OutputImage(List<string> srcPathList, ServiceModel serviceModel, IProcessWindowFactory processWindowFactory)
        {
            bool isNormal = false;
            if (IsExportImageByRecog)
            {
                // Dispatcher.Invoke is synchronous, so the page counter shows "0 / N" before the
                // first image is processed.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action(() =>
                 {
                     processWindowFactory.UpdatePageText(string.Format("{0} / {1}", 0, srcPathList.Count()));
                 }));
            }
            // Both IsImage and a non-TIF format are required; a TIF image export falls through to
            // the Excel and Text checks and does nothing unless one of them matches.
            if (serviceModel.IsImage && serviceModel.OutputInfo.OutputFormat != OutputFormatEnum.TIF)
            {
                for (int i = 0; i < srcPathList.Count(); i++)
                {
                    // Each image has its own try. A failure is logged and the loop continues, and
                    // the continue also skips that image's progress update.
                    try
                    {
                        //输出到本地
                        var srcPath = srcPathList[i];
                        // A fresh list for each image, so rows from one image never leak into the
                        // next.
                        List<Dictionary<string, string>> collectionList = new List<Dictionary<string, string>>();
                        var svcReturnType = -1;
                        // The return value is ignored here. After a failed recognition the list is
                        // empty, either from GetResByLocal's empty result or because the ID path
                        // leaves it untouched, so the image is still exported, just without rows.
                        if (IsExportImageByRecog)
                        {

                            GetRecogColletion(srcPath, serviceModel, TemplateId, ref isNormal, ref collectionList, ref svcReturnType);
                        }

                        var fileName = "";
                        var tempDmp = "";
                        var dstPath = "";
                        //根据格式类型判断创建的文件名
                        switch (CurentNameformat)
                        {
                            // With no recognized data the fallback empty dictionary gives an empty
                            // name, and the path becomes the folder plus ".jpg".
                            case NameFormatEnum.IDCardName:
                                // When recognition is off or has failed, FirstOrDefault is null,
                                // so an empty collection is passed and the name stays empty.
                                fileName = Instance.GetIDName(serviceModel.IdentityFormat.IDCardTypeMode, collectionList.FirstOrDefault() ?? new Dictionary<string, string>());
                                dstPath = System.IO.Path.Combine(serviceModel.CurrentNavigationFolderPath, fileName + ".jpg");
                                break;
                            case NameFormatEnum.IDCardSN:
                                fileName = Instance.GetIDNumber(serviceModel.IdentityFormat.IDCardTypeMode, collectionList.FirstOrDefault() ?? new Dictionary<string, string>());
                                dstPath = System.IO.Path.Combine(serviceModel.CurrentNavigationFolderPath, fileName + ".jpg");
                                break;
                            // FirstOrDefault may be null here; CreatePreFileNameByDetail turns
                            // that into "IMG_DetailUnknown". The detail text is passed as the
                            // prefix to PathHelper with the Number format.
                            case NameFormatEnum.DateNumberDetail:
                                fileName = CreatePreFileNameByDetail(collectionList.FirstOrDefault(), TicketGategory, TemplateId);
                                dstPath = PathHelper.CreateFileFullPath(serviceModel.CurrentNavigationFolderPath, fileName, NameFormatEnum.Number, OutputFormatEnum.JPG, "jpg", false);
                                break;
                            case NameFormatEnum.DateTime:
                                fileName = serviceModel.OutputInfo.Prefix;
                                dstPath = PathHelper.CreateFileFullPath(serviceModel.CurrentNavigationFolderPath, fileName, NameFormatEnum.DateTime, OutputFormatEnum.JPG, "jpg", false);
                                break;
                            case NameFormatEnum.Number:
                                fileName = serviceModel.OutputInfo.Prefix;
                                dstPath = PathHelper.CreateFileFullPath(serviceModel.CurrentNavigationFolderPath, fileName, NameFormatEnum.Number, OutputFormatEnum.JPG, "jpg", false);
                                break;
                            default:
                                break;
                        }
                        // From here on, dstNewPath is what gets written, registered with the
                        // folder and recorded in the sheets, not dstPath.
                        var dstNewPath = PathHelper.CreateNewNameIsExistSameFileName(dstPath);
                        //自动旋转图片后，判断是否需要排版压缩，当然绕过临时文件这一步
                        ImageProcessHelper.ConvertImage(srcPath, dstNewPath, 75);
                        //AddFolder（list，false）这个方法内层做了处理，判断当导出路径为当前的导航路径时，才触发addfolderevent的事件处理，否则只做导出
                        AddFolder(dstNewPath, true);

                        // In the combined modes, one row is appended per recognized dictionary,
                        // and each row points at the exported copy rather than the source image.
                        if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel_JPG)
                        {
                            foreach (var collection in collectionList)
                            {
                                AppendExcelFile(serviceModel, collection, svcReturnType, dstNewPath);
                            }

                        }
                        else if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text_JPG)
                        {
                            foreach (var collection in collectionList)
                            {
                                AppendTextFile(serviceModel, collection, svcReturnType, dstNewPath);
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        LogHelper.LogError(ex);
                        continue;
                    }
                    // Invoke blocks until the UI thread runs the lambda, so it reads i before the
                    // loop advances. Progress is i/(N-1)*100: with N=5 and i=2 it is 50, and the
                    // last image gives 100. With N=1 the double division is 0/0, which yields NaN.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action(() =>
                    {
                        processWindowFactory.UpdaetProcessValue((double)i / (srcPathList.Count() - 1) * 100);
                        processWindowFactory.UpdatePageText(string.Format("{0} / {1}", i + 1, srcPathList.Count()));
                    }));
                }
            }
            else if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel)
            {
                // Declared outside the loop and replaced through ref by each successful
                // GetRecogColletion call, so rows are appended only from the current image's
                // result.
                List<Dictionary<string, string>> collectionList = new List<Dictionary<string, string>>();
                for (int i = 0; i < srcPathList.Count(); i++)
                {
                    var srcPath = srcPathList[i];
                    var svcReturnType = -1;
                    if (GetRecogColletion(srcPath, serviceModel, TemplateId, ref isNormal, ref collectionList, ref svcReturnType))
                    {
                        foreach (var collection in collectionList)
                        {
                            AppendExcelFile(serviceModel, collection, svcReturnType, srcPath);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text)
            {
                List<Dictionary<string, string>> collectionList = new List<Dictionary<string, string>>();
                for (int i = 0; i < srcPathList.Count(); i++)
                {
                    var srcPath = srcPathList[i];
                    var svcReturnType = -1;
                    if (GetRecogColletion(srcPath, serviceModel, TemplateId, ref isNormal, ref collectionList, ref svcReturnType))
                    {
                        foreach (var collection in collectionList)
                        {
                            AppendTextFile(serviceModel, collection, svcReturnType, srcPath);
                        }
                    }
                    else
                    {
                        return;
                    }

                }

            }
        }


        /// <summary>
        /// Builds a full output path whose extension comes from the registered IFileExtension. The
        /// two ID formats and DateNumberDetail join the folder, the recognized value and the
        /// extension directly, while DateTime and Number go through PathHelper. Any other name
        /// format returns an empty string. TemplateId is read from the instance field set by
        /// Export.
        /// </summary>
        public string CreateRecogFileName(int i, ServiceModel serviceModel, Dictionary<string, string> collection, TicketTypeEnum ticketType, TicketGategoryEnum ticketGategory, bool isImage = false)
        {
            string dstPath = "";
            var ext = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(serviceModel.OutputInfo.OutputFormat, isImage);
            switch (serviceModel.OutputInfo.NameFormat)
            {
                case NameFormatEnum.IDCardName:
                    dstPath = Instance.GetIDName(serviceModel.IdentityFormat.IDCardTypeMode, collection);
                    dstPath = System.IO.Path.Combine(serviceModel.CurrentNavigationFolderPath, dstPath + "." + ext);
                    break;
                case NameFormatEnum.IDCardSN:
                    dstPath = Instance.GetIDNumber(serviceModel.IdentityFormat.IDCardTypeMode, collection);
                    dstPath = System.IO.Path.Combine(serviceModel.CurrentNavigationFolderPath, dstPath + "." + ext);
                    break;
                case NameFormatEnum.DateTime:
                    dstPath = serviceModel.OutputInfo.Prefix;
                    dstPath = PathHelper.CreateFileFullPath(serviceModel.CurrentNavigationFolderPath, dstPath, NameFormatEnum.DateTime, serviceModel.OutputInfo.OutputFormat, ext, false);
                    break;
                case NameFormatEnum.DateNumberDetail:
                    dstPath = CreatePreFileNameByDetail(collection, ticketGategory, TemplateId);
                    dstPath = System.IO.Path.Combine(serviceModel.CurrentNavigationFolderPath, dstPath + "." + ext);
                    break;
                case NameFormatEnum.Number:
                    dstPath = serviceModel.OutputInfo.Prefix;
                    dstPath = PathHelper.CreateFileFullPath(serviceModel.CurrentNavigationFolderPath, dstPath, NameFormatEnum.Number, serviceModel.OutputInfo.OutputFormat, ext, false);
                    break;
            }
            return dstPath;
        }

        #region 识别图片旋转为正，并且输出的文件名为对应的识别值
        /// <summary>
        /// Builds a name prefix from the recognized fields in a fixed order, with each value
        /// appended as-is. For example, on a receipt with a non-train template, {发票号码:"123",
        /// 税价合计:"45"} gives "IMG_123_45". An empty or null collection gives "IMG_DetailUnknown",
        /// and a non-receipt category with data gives just "IMG_".
        /// </summary>
        public string CreatePreFileNameByDetail(Dictionary<string, string> collection, TicketGategoryEnum ticketGategory, int templateId)
        {
            var predfix = "IMG_";


            if (collection == null || collection.Count <= 0)
            {
                predfix += "DetailUnknown";//给个临时的前面名字
            }
            else if (ticketGategory == TicketGategoryEnum.Receipt)
            {
                if (templateId != (int)TicketTypeEnum.TRAIN)
                {
                    // Only the keys present are added, so missing fields shorten the name rather
                    // than leaving gaps. The last field, 税价合计, is added without a trailing
                    // underscore.
                    if (collection.ContainsKey("开票日期"))
                        predfix += collection["开票日期"] + "_";
                    if (collection.ContainsKey("发票号码"))
                        predfix += collection["发票号码"] + "_";
                    if (collection.ContainsKey("购买方名称"))
                        predfix += collection["购买方名称"] + "_";
                    if (collection.ContainsKey("税额合计"))
                        predfix += collection["税额合计"] + "_";
                    if (collection.ContainsKey("税价合计"))
                        predfix += collection["税价合计"];
                }

                // This is not an else: when the template is None, both the invoice fields and the
                // train fields are appended. A train-only collection such as {车次号:"G1", 票价:"10"}
                // gives "IMG_G1_10_".
                if (templateId == (int)TicketTypeEnum.TRAIN || templateId == (int)TicketTypeEnum.None)
                {
                    if (collection.ContainsKey("出发日期"))
                        predfix += collection["出发日期"] + "_";
                    if (collection.ContainsKey("车次号"))
                        predfix += collection["车次号"] + "_";
                    if (collection.ContainsKey("乘客姓名"))
                        predfix += collection["乘客姓名"] + "_";
                    if (collection.ContainsKey("始发站"))
                        predfix += collection["始发站"] + "_";
                    if (collection.ContainsKey("到达站"))
                        predfix += collection["到达站"] + "_";
                    if (collection.ContainsKey("票价"))
                        predfix += collection["票价"] + "_";
                }
            }
            return predfix;
        }
        #endregion
        #region 输出到txt文件中
        /// <param name="collection">识别好的字典</param>
        /// <param name="imagePath">待识别的图片路径</param>
        /// <param name="svcReturnType">从服务器返回识别的类型</param>
        public void AppendTextFile(ServiceModel serviceModel, Dictionary<string, string> collection, int svcReturnType, string imagePath)
        {
            // Empty or null collections write nothing; this also covers rows skipped after a
            // failed recognition.
            if (collection == null || (collection != null && collection.Count <= 0))
            {
                return;
            }

            var textPath = "";
            // The file name keeps TicketName when the category is the enum's zero value, or when a
            // real template is set and the reply type is positive. Otherwise TicketName is
            // replaced by the name of svcReturnType. A type matching no TicketTypeEnum member,
            // such as the -1 left by the ID path, converts to its number, as in "-1".
            if (TicketGategory == 0)
            {
                // Text_JPG is passed even in Text-only mode; GetIdentifyName gives both the same
                // ".txt" name.
                textPath = System.IO.Path.Combine(serviceModel.CurrentNavigationFolderPath, GetIdentifyName(OutputFormatEnum.Text_JPG, TicketName, TicketGategory, collection));
            }
            else if (TemplateId != (int)TicketTypeEnum.None && svcReturnType > 0)
            {
                textPath = System.IO.Path.Combine(serviceModel.CurrentNavigationFolderPath, GetIdentifyName(OutputFormatEnum.Text_JPG, TicketName, TicketGategory, collection));
            }
            else
            {
                // This assignment changes the shared TicketName, so later images in the same
                // export start from the recognized type, not from the name given to Export.
                TicketName = ((TicketTypeEnum)svcReturnType).ToString();
                textPath = System.IO.Path.Combine(serviceModel.CurrentNavigationFolderPath, GetIdentifyName(OutputFormatEnum.Text_JPG, TicketName, TicketGategory, collection));
            }

            IDCardRecogniseService.CreateText(textPath);

            // The row records the image path and the output format alongside the fields; the
            // target file name includes the field count, so collections of different sizes go to
            // different files.
            ViewModelLocator.GetInstance().IIDCardRecogniseService.AppendData(textPath, imagePath, serviceModel.OutputInfo.OutputFormat, collection, true);

            // Registers the text file with the current folder after each append.
            AddFolder(textPath, true);
        }
        #endregion
        #region 判断文件是否存在，不存在则创建，存在则追加,不能在app线程外创建和打开任何excel，必须要app线程内创建和关闭，否则会导致excel一直在执行报错。
        /// <summary>
        /// 判断文件是否存在，不存在则创建，存在则追加,不能在app线程外创建和打开任何excel，必须要app线程内创建和关闭，否则会导致excel一直在执行报错。
        /// </summary>
        /// <param name="collection">识别好的字典</param>
        /// <param name="imagePath">待识别的图片路径</param>
        /// <param name="svcReturnType">从服务器返回识别的类型</param>
        public void AppendExcelFile(ServiceModel serviceModel, Dictionary<string, string> collection, int svcReturnType, string imagePath)
        {
            // Mirrors AppendTextFile: the same empty-collection guard, the same TicketName rules
            // and the same effect on the shared TicketName, but with an .xls file.
            if (collection == null || (collection != null && collection.Count <= 0))
            {
                return;
            }
            var excelPath = "";
            if (TicketGategory == 0)
            {
                // Excel_JPG is passed for both Excel modes, since GetIdentifyName treats them
                // alike.
                excelPath = System.IO.Path.Combine(serviceModel.CurrentNavigationFolderPath, GetIdentifyName(OutputFormatEnum.Excel_JPG, TicketName, TicketGategory, collection));
            }
            else if (TemplateId != (int)TicketTypeEnum.None && svcReturnType > 0)
            {
                excelPath = System.IO.Path.Combine(serviceModel.CurrentNavigationFolderPath, GetIdentifyName(OutputFormatEnum.Excel_JPG, TicketName, TicketGategory, collection));
            }
            else
            {
                TicketName = ((TicketTypeEnum)svcReturnType).ToString();
                excelPath = System.IO.Path.Combine(serviceModel.CurrentNavigationFolderPath, GetIdentifyName(OutputFormatEnum.Excel_JPG, TicketName, TicketGategory, collection));
            }

            // The workbook is created, with an empty header dictionary, only when the file does
            // not exist yet; later rows are appended to it.
            if (!System.IO.File.Exists(excelPath))
            {
                IDCardRecogniseService.CreateExcel(excelPath, new Dictionary<string, string>());
            }

            // Every call appends a row, so running the same export twice into one folder adds the
            // rows twice to an existing workbook.
            ViewModelLocator.GetInstance().IIDCardRecogniseService.AppendData(excelPath, imagePath, serviceModel.OutputInfo.OutputFormat, collection, true);

            AddFolder(excelPath, true);
        }
        #endregion
        #region 通过身份证类型和识别设置创建要保存的文件名
        /// <summary>
        /// 通过设置识别身份证卡类型从不同的身份证获取姓名，
        /// </summary>
        /// <param name="outputFormatEnum">输出的格式</param>
        /// <param name="ticketName">票据名称</param>
        /// <param name="ticketGategory">票据类型</param>
        /// <param name="collection">收集的字段集合</param>
        public string GetIdentifyName(OutputFormatEnum outputFormatEnum, string ticketName, TicketGategoryEnum ticketGategory, Dictionary<string, string> collection = null)
        {
            //SaveValueTip
            if (outputFormatEnum == OutputFormatEnum.Excel || outputFormatEnum == OutputFormatEnum.Excel_JPG)
            {
                // Builds only a file name, without a folder. Excel formats end in .xls and text
                // formats in .txt; any other format gives an empty string.
                string name = string.Empty;
                if (collection != null)
                {
                    // For example, category Receipt, ticket name "TRAIN" and a collection of 6
                    // fields give "Receipt_TRAIN_6Model_List.xls". A null collection drops the
                    // count and gives "Receipt_TRAIN_List.xls".
                    name = ticketGategory.ToString() + "_" + ticketName + "_" + collection.Count.ToString() + "Model_List.xls";
                }
                else
                {
                    name = ticketGategory.ToString() + "_" + ticketName + "_List.xls";
                }
                return name;
            }
            else if (outputFormatEnum == OutputFormatEnum.Text || outputFormatEnum == OutputFormatEnum.Text_JPG)
            {
                string name = string.Empty;
                if (collection != null)
                {
                    name = ticketGategory.ToString() + "_" + ticketName + "_" + collection.Count.ToString() + "Model_List.txt";

                }
                else
                {
                    name = ticketGategory.ToString() + "_" + ticketName + "_List.txt";
                }
                return name;
            }

            return string.Empty;
        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// 获取身份证号码
        /// </summary>
        public string GetIDNumber(IDCardTypeEnum iDCardTypeMode, Dictionary<string, string> collection)
        {
            // DLC and IDCARD read "身份证号码", and PCN reads "证件号码". Any other card type, or a missing
            // key, gives an empty string. The collection must not be null, because Keys is read
            // without a check; OutputImage substitutes an empty dictionary for that reason.
            string name = string.Empty;

            switch (iDCardTypeMode)
            {
                case IDCardTypeEnum.DLC:
                    if (collection.Keys.Contains("身份证号码"))
                    {
                        return collection.First(s => s.Key == "身份证号码").Value;
                    }
                    else
                    {
                        return name;
                    }
                case IDCardTypeEnum.IDCARD:
                    if (collection.Keys.Contains("身份证号码"))
                    {
                        return collection.First(s => s.Key == "身份证号码").Value;
                    }
                    else
                    {
                        return name;
                    }

                case IDCardTypeEnum.PCN:
                    if (collection.Keys.Contains("证件号码"))
                    {
                        return collection.First(s => s.Key == "证件号码").Value;
                    }
                    else
                    {
                        return name;
                    }
                case IDCardTypeEnum.VAT:
                    return name;
                case IDCardTypeEnum.VLC:
                    return name;
                case IDCardTypeEnum.None:
                    return name;
                default:
                    return name;
            }
        }
        /// <summary>
        /// 获取身份证姓名
        /// </summary>
        public string GetIDName(IDCardTypeEnum iDCardTypeMode, Dictionary<string, string> collection)
        {
            // DLC and IDCARD read "姓名" directly. PCN joins two values instead: the value of the
            // first key containing "姓" and the value of the first key containing "名". Other card
            // types give an empty string. As with GetIDNumber, the collection must not be null.
            string name = string.Empty;

            switch (iDCardTypeMode)
            {
                case IDCardTypeEnum.DLC:
                    if (collection.Keys.Contains("姓名"))
                    {
                        return collection.First(s => s.Key == "姓名").Value;
                    }
                    else
                    {
                        return name;
                    }
                case IDCardTypeEnum.IDCARD:
                    if (collection.Keys.Contains("姓名"))
                    {
                        return collection.First(s => s.Key == "姓名").Value;
                    }
                    else
                    {
                        return name;
                    }
                case IDCardTypeEnum.PCN:
                    // A key "姓名" contains both characters, so if it comes first it is matched
                    // twice; {"姓名":"AB"} alone gives "ABAB", while {"姓":"A","名":"B"} gives "AB".
                    // If a "姓" key exists but no "名" key, the break falls through to the empty
                    // name.
                    if (collection.Keys.Any(s => s.Contains("姓")))
                    {
                        if (collection.Keys.Any(s => s.Contains("名")))
                        {
                            return collection.First(s => s.Key.Contains("姓")).Value + collection.First(s => s.Key.Contains("名")).Value;
                        }
                    }
                    else
                    {
                        return name;
                    }
                    break;
                case IDCardTypeEnum.VAT:
                    return name;
                case IDCardTypeEnum.VLC:
                    return name;
                case IDCardTypeEnum.None:
                    return name;
                default:
                    return name;
            }
            return name;
        }
        #endregion
        #region 检验collection集合的有效性
        /// <summary>
        /// 检验collection集合的有效性
        /// </summary>
        /// <returns>true：有效 false：无效</returns>
        public bool IsCollectionInvalid(Dictionary<string, string> collection)
        {
            // Returns true when the collection has at least one entry, and false when it is null
            // or empty. GetRecogColletion treats false as a failed recognition.
            if (collection == null || (collection != null && collection.Count <= 0))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查身份证重命名格式的设置，记住这里的姓名和身份证号码都是从collection中提取出来的
        /// </summary>
        public bool CheckIdentify(ServiceOutputImageModel serviceOutputImageModel)
        {
            // True for the three name formats built from recognized fields, so recognition must
            // run before the file name can be formed.
            if (serviceOutputImageModel.NameFormat == NameFormatEnum.IDCardName || serviceOutputImageModel.NameFormat == NameFormatEnum.IDCardSN || serviceOutputImageModel.NameFormat == NameFormatEnum.DateNumberDetail)
            {
                return true;
            }
            return false;
        }
        #region 判断导出类型
        /// <summary>
        /// True for the four formats that write recognized fields into a sheet, with or without
        /// images.
        /// </summary>
        public bool IsExcelOrText(OutputFormatEnum outputFormatEnum)
        {
            switch (outputFormatEnum)
            {
                case OutputFormatEnum.Excel:
                case OutputFormatEnum.Excel_JPG:
                case OutputFormatEnum.Text:
                case OutputFormatEnum.Text_JPG:
                    return true;
                default:
                    break;
            }
            return false;
        }


        #endregion
        #endregion
        #region PDF导出异常项的定制
        #region PDF导出后需要执行的操作
        /// <summary>
        /// With a target name, the PDF is always built. Without one, the two ID-based name formats
        /// only publish a delete of the temporary DstPath: no PDF is built and action is never
        /// invoked. Any other name format builds the PDF under a PathHelper-generated name.
        /// </summary>
        public void ExcuteWhenPDFOutPut(ServiceModel serviceModel, string fName, Action action)
        {
            if (!string.IsNullOrEmpty(fName))
            {
                CreatePDFPreview(serviceModel, fName, action);
            }
            else
            {
                if (serviceModel.OutputInfo.NameFormat == NameFormatEnum.IDCardName || serviceModel.OutputInfo.NameFormat == NameFormatEnum.IDCardSN)
                {
                    ApplicationHelper.Invoke(() =>
                    {
                        //从当前文件夹中删除PDF临时文件
                        EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = serviceModel.DstPath });
                    });
                }
                else
                {
                    CreatePDFPreview(serviceModel, fName, action);
                }
            }
        }

        /// <summary>
        /// Builds a plain PDF from the images or a searchable PDF through OCR. Any other format
        /// creates nothing. Only a successful creation leads to the rename and the folder events,
        /// and action runs in every case.
        /// </summary>
        public void CreatePDFPreview(ServiceModel serviceModel, string fName, Action action)
        {
            var isPDFCreated = false;
            // The PDF quality passed to PDF_Image_Create comes from the compression type through
            // ExportApplictionHelper.
            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF)
            {
                //tif转pdf，并设定pdf的压缩比
                isPDFCreated = PdfTifCreateHelper.PDF_Image_Create(serviceModel.DstPathList, serviceModel.DstPath, ExportApplictionHelper.Instance.SetPDFQuality(serviceModel.CompressionType));

            }
            else if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF_Searchable)
            {
                //调用OCR产生文本层后产生可检索的PDF文档且进行PDF压缩
                isPDFCreated = CmOCR.CmOCRProcessHelper.ProcessOCR(serviceModel.DstPathList, serviceModel.DstPath, serviceModel.Language);

            }

            //请注意这里仅会产生.minus文件，且且生成Pdf后该目录下的文件会被删除。接下来对PDF进行重命名
            if (isPDFCreated)
            {
                // A given fName is run through PathHelper's collision naming; otherwise the name
                // comes from the output settings, as for other exports.
                var destPath = string.Empty;
                if (!string.IsNullOrEmpty(fName))
                {
                    destPath = PathHelper.CreateNewNameIsExistSameFileName(fName);
                }
                else
                {
                    var outPutFileExtension = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(serviceModel.OutputInfo.OutputFormat, false);
                    destPath = PathHelper.CreateFileFullPath(serviceModel.CurrentNavigationFolderPath, serviceModel.OutputInfo.Prefix, serviceModel.OutputInfo.NameFormat, serviceModel.OutputInfo.OutputFormat, outPutFileExtension, false);
                }
                // The delete event for destPath goes out before the move, so any entry already
                // listed under that name is dropped before the add event lists it again.
                ApplicationHelper.Invoke(() =>
                {
                    //从当前文件夹PDF的原临时文件名字（时间如果是pdf，则为时间.pdf如果是可搜索的pdf，才是真正的时间.minus）
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = destPath });
                });
                // The temporary file at DstPath becomes destPath; the events that follow remove
                // the temporary entry and add the final one.
                FileHelper.Move(serviceModel.DstPath, destPath);
                ApplicationHelper.Invoke(() =>
                {
                    //从当前文件夹中删除PDF临时文件
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = serviceModel.DstPath });

                    FolderAddItemEventArg folderAddItemEventArg = new FolderAddItemEventArg(null);
                    folderAddItemEventArg.InitalizationWhenExistFile(destPath, true);
                    //更新UI当前文件夹的PDF生成文件，pdf的重命名在此完成
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, folderAddItemEventArg);
                });
            }
            // Runs whether or not a PDF was created, so callers can always chain their follow-up
            // work here.
            if (action != null)
                action.Invoke();
        }
        #endregion
        /// <summary>
        /// Fills collectionList through ref and returns true on success. Templates other than
        /// IDCARD and INTLPASSPORT use the local library; those two use the ID-card recognise
        /// service with the configured card index. On failure an auto-closing warning is shown and
        /// false is returned.
        /// </summary>
        public bool GetRecogColletion(string imagePath, ServiceModel serviceModel, int templateId, ref bool isNormal, ref List<Dictionary<string, string>> collectionList, ref int returnType)
        {
            var retSucess = false;
            if (templateId != (int)TicketTypeEnum.IDCARD && templateId != (int)TicketTypeEnum.INTLPASSPORT)
            {
                isNormal = false;
                STRUploadImgError errorCode = STRUploadImgError.None;

                // The local call sets only Mismatching, so on this path the switch reaches only
                // the None and Mismatching cases. Even on failure collectionList is replaced, here
                // by the empty list.
                collectionList = Instance.GetResByLocal(imagePath, templateId, ref errorCode, ref returnType);

                switch (errorCode)
                {
                    case STRUploadImgError.None:
                        retSucess = true;
                        break;
                    case STRUploadImgError.NetDisConnected:
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_STRExportTip_NetUnConnect"]);
                        break;
                    case STRUploadImgError.Mismatching:
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["IDCARDFAILURETIPKEY"]);
                        break;
                    case STRUploadImgError.AnotherNetError:
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_STRExportTip_NetError"]);
                        break;
                    default:
                        break;

                }
                return retSucess;
            }
            else
            {
                // On the ID path, returnType is not set, so callers keep their -1. That value
                // later sends the sheet writers to the branch that renames TicketName.
                isNormal = true;
                var collection = ViewModelLocator.GetInstance().IIDCardRecogniseService.Recognise(serviceModel.IdentityFormat.IDCardIndex, imagePath);
                // The inverted test means failure: the collection was null or empty. In that case
                // collectionList is left exactly as the caller passed it.
                if (!IsCollectionInvalid(collection))
                {
                    ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["IDCARDFAILURETIPKEY"]);
                }
                else
                {
                    // The single recognized collection is wrapped in a new list, so callers
                    // iterate ID results and ticket results the same way.
                    List<Dictionary<string, string>> tempCollectionList = new List<Dictionary<string, string>>();
                    tempCollectionList.Add(collection);
                    collectionList = tempCollectionList;
                    retSucess = true;
                }
                return retSucess;
            }
        }
        #endregion
    }
}
