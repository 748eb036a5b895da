/*
 * Holds settings as public fields: display and branding strings, integer switches, numeric limits,
 * option lists for each capture mode, and addresses and keys for online services. The class has no
 * methods, so it neither reads, checks nor saves these values. The initializers are only the
 * starting values of a new instance, and any other code may overwrite them. Fields without an
 * initializer start at the type default, null for strings and 0 for numbers, so HotKeyMaxNum is 0
 * and CheckUpdateBaseUrl is null until assigned.
 */
using System;
using System.Windows;
using LanleVel.Log;

namespace SoltaRix.Models
{
    public class SoftwareInfoModel
    {
        public string Soft_Display_Name;

        public string Soft_Name = "Soltarix";

        public string Soft_Icon;

        public string CompanyLabelText;

        public string VersionLabelText;

        /// <summary>
        /// NormalScale starts at 6 and MinScale at 4; nothing here relates the two, so changing one
        /// leaves the other untouched, and any order between them is kept only by whoever assigns
        /// them.
        /// </summary>
        public int NormalScale = 6;

        public int MinScale = 4;

        /// <summary>
        /// Switches are stored as int rather than bool. Most shown defaults are 0 or 1, but
        /// IsCheckBookButton starts at 2, so a switch field is not limited to two values and code
        /// reading it should compare against the exact number it expects.
        /// </summary>
        public int IsUseIHQC = 0;

        public int IsCheckBookButton = 2;

        public int IsUseAvailableLanguage = 0;

        public int HotKeyMaxNum;

        /// <summary>
        /// ImageProcessPageMax and ImageProcessPageMin give the range 1 to 3 by default; like the
        /// scale pair, the bounds are independent fields with no check that Min stays at or below
        /// Max.
        /// </summary>
        public int ImageProcessPageMax = 3;

        public int ImageProcessPageMin = 1;

        public int MinFreeSpace = 200;

        /// <summary>
        /// One sub-camera switch per mode. With the shown defaults only the Photo switch is 1; the
        /// Email, Photocopy, IDDocument, Video, IDCard and Visualizer ones are set to 0, and
        /// Document, Book, Barcode and HotKey start at 0 because they have no initializer.
        /// </summary>
        public int IsSubCamaraEnabledForPhoto = 1;

        public int IsSubCamaraEnabledForDocument;

        public int IsSubCamaraEnabledForBook;

        public int IsSubCamaraEnabledForBarcode;

        public int IsSubCamaraEnabledForEmail = 0;

        public int IsSubCamaraEnabledForPhotocopy = 0;

        public int IsSubCamaraEnabledForIDDocument = 0;

        public int IsSubCamaraEnabledForVideo = 0;

        public int IsSubCamaraEnabledForIDCard = 0;

        public int IsSubCamaraEnabledForHotKey;

        public int IsSubCamaraEnabledForVisualizer = 0;

        public string CompareTitleKey = "Key_File_Compare";

        public string HelpPath = "PDF";

        /// <summary>
        /// AboutIcon, customLogoEN and SoftTitle start as empty strings while Soft_Display_Name,
        /// Soft_Icon, SplashSrceenImage and HeaderImage start as null, so code that calls string
        /// members on these fields must handle both cases.
        /// </summary>
        public string AboutIcon = "";

        public string customLogoEN = "";

        public string SoftTitle = "";

        public string NamedByText = "Key_NamedBy";

        public string SoftwareRightText = "All Rights Reserved";

        public string SettingPDFGroupTitle = "Key_Setting_Compression";

        public int IsShowOutPutFormate;

        public int IsShowPDFSearchContext = 0;

        public int IsRotateAngleForA4 = 0;

        public int IsOpenFullScreenForVideo;

        public int IsOpenAutomaticDestop;

        public int IsLogEnabled = 0;

        public string SplashSrceenImage;

        public string HeaderImage;

        /// <summary>
        /// The lists below are each one string of entries separated by ';', and each entry is a
        /// name and a key separated by ':'. Some lists end with ';' and some do not, so splitting
        /// on ';' gives a trailing empty piece only for the former: CroppingCollectionForPhoto
        /// splits into 3 pieces, CroppingCollectionForDocument into 5 with the last one empty.
        /// </summary>
        public string CroppingCollectionForPhoto = "Automatic:Key_Cropping_Automatic;None:Key_Cropping_NoCropping;SelfDefined:Key_Cropping_SelfDefined";

        public string CroppingCollectionForDocument = "Automatic:Key_Cropping_Automatic;Multi:Key_Cropping_Multiple;None:Key_Cropping_NoCropping;SelfDefined:Key_Cropping_SelfDefined;";

        public string CroppingCollectionForIDDocument = "Automatic:Key_Cropping_Automatic;Multi:Key_Cropping_Multiple;";

        public string CroppingCollectionForBook = "CurveFitting:Key_Cropping_Book;StraightFitting:Key_Cropping_Magezine;";

        public string CroppingCollectionForEmail = "Automatic:Key_Cropping_Automatic;None:Key_Cropping_NoCropping;SelfDefined:Key_Cropping_SelfDefined;";

        public string CroppingCollectionForPhotocopy = "Automatic:Key_Cropping_Automatic;None:Key_Cropping_NoCropping;SelfDefined:Key_Cropping_SelfDefined;";

        public string CroppingCollectionForBarcode = "Automatic:Key_Cropping_Automatic;Multi:Key_Cropping_Multiple;None:Key_Cropping_NoCropping;SelfDefined:Key_Cropping_SelfDefined;";

        public string CroppingCollectionForIdCard = "Automatic:Key_Cropping_Automatic;None:Key_Cropping_NoCropping;SelfDefined:Key_Cropping_SelfDefined";

        public string CroppingCollectionForSTR = "Automatic:Key_Cropping_Automatic;None:Key_Cropping_NoCropping;SelfDefined:Key_Cropping_SelfDefined";

        public string CroppingCllectionForVisitor = "Automatic:Key_Cropping_Automatic;None:Key_Cropping_NoCropping;SelfDefined:Key_Cropping_SelfDefined";

        /// <summary>
        /// The scan mode lists use the same format; ScanOptionForPhotocopy has 3 entries and no
        /// Single entry, which ScanOptionForDocument lists first.
        /// </summary>
        public string ScanOptionForPhotocopy = "Multiple:Key_ScanMode_MultiplePage;DoubleHorzontal:Key_ScanMode_DualLeftRight;DoubleVertical:Key_ScanMode_DualTopBottom;";

        public string ScanOptionForBarcode = "MultiBarcode:SCANMULTIBORCODE;SingleBarcode:SCANSINGLEBORCODE;URLAccess:Key_Combo_ScanMode_URL;";

        public string ScanOptionForDocument = "Single:Key_ScanMode_SinglePage;Multiple:Key_ScanMode_MultiplePage;DoubleHorzontal:Key_ScanMode_DualLeftRight;DoubleVertical:Key_ScanMode_DualTopBottom;";

        public string ScanOptionForSTR = "Single:Key_ScanMode_SinglePage;Multiple:Key_ScanMode_MultiplePage;";

        /// <summary>
        /// ImageSettingCollectionForPhoto holds 10 entries and ends without ';', while the
        /// Document, Book and Email lists share the same 6 entries in the same order and end with
        /// ';'.
        /// </summary>
        public string ImageSettingCollectionForPhoto = "ColorEnhance:Key_ImageSettings_Enhanced;FullColor:Key_ImageSettings_Original;BlackAndWhite:Key_ImageSettings_BWBinarized;ColdBlue:Key_ImageSettings_ColdBlue;GrayColor:Key_ImageSettings_Gray;Mosaic:Key_ImageSettings_Mosaic;Negative:Key_ImageSettings_Negative;Nostalgia:Key_ImageSettings_Nostalgic;Painterly:Key_ImageSettings_Painterly;Sketch:Key_ImageSettings_Sketch";

        public string ImageSettingCollectionForDocument = "BlackAndWhiteDocument:Key_ImageSettings_Document;BlackAndWhite:Key_ImageSettings_BWBinarized;RedMode:Key_ImageSettings_BWRedStamp;FullColor:Key_ImageSettings_Original;ColorEnhance:Key_ImageSettings_Enhanced;GrayColor:Key_ImageSettings_Gray;";

        public string ImageSettingCollectionForBook = "BlackAndWhiteDocument:Key_ImageSettings_Document;BlackAndWhite:Key_ImageSettings_BWBinarized;RedMode:Key_ImageSettings_BWRedStamp;FullColor:Key_ImageSettings_Original;ColorEnhance:Key_ImageSettings_Enhanced;GrayColor:Key_ImageSettings_Gray;";

        public string ImageSettingCollectionForBarcode = "FullColor:Key_ImageSettings_Original;GrayColor:Key_ImageSettings_Gray;";

        public string ImageSettingCollectionForEmail = "BlackAndWhiteDocument:Key_ImageSettings_Document;BlackAndWhite:Key_ImageSettings_BWBinarized;RedMode:Key_ImageSettings_BWRedStamp;FullColor:Key_ImageSettings_Original;ColorEnhance:Key_ImageSettings_Enhanced;GrayColor:Key_ImageSettings_Gray;";

        public string ImageSettingCollectionForPhotoCopy = "BlackAndWhiteDocument:Key_ImageSettings_Document;BlackAndWhite:Key_ImageSettings_BWBinarized;RedMode:Key_ImageSettings_BWRedStamp;GrayColor:Key_ImageSettings_Gray;";

        public string ImageSettingCollectionForIdCard = "FullColor:Key_ImageSettings_Original;ColorEnhance:Key_ImageSettings_Enhanced;BlackAndWhite:Key_ImageSettings_BWBinarized;BlackAndWhiteDocument:Key_ImageSettings_Document;RedMode:Key_ImageSettings_BWRedStamp;BlueMode:Key_ImageSettings_BWBlueStamp;FilterRed:Key_ImageSettings_FilterRed;FilterBlue:Key_ImageSettings_FilterBlue";

        public string ImageSettingCollectionForSTR = "FullColor:Key_ImageSettings_Original;ColorEnhance:Key_ImageSettings_Enhanced;BlackAndWhiteDocument:Key_ImageSettings_Document;RedMode:Key_ImageSettings_BWRedStamp;";

        public string ImageSettingCollectionForVisualizer = "FullColor:Key_ImageSettings_Original";

        public string ImageSettingCollectionForTicket = "FullColor:Key_ImageSettings_Original;ColorEnhance:Key_ImageSettings_Enhanced;BlackAndWhite:Key_ImageSettings_BWBinarized;BlackAndWhiteDocument:Key_ImageSettings_Document;RedMode:Key_ImageSettings_BWRedStamp;BlueMode:Key_ImageSettings_BWBlueStamp;FilterRed:Key_ImageSettings_FilterRed;FilterBlue:Key_ImageSettings_FilterBlue";

        public string ImageSettingCollectionForVisitor = "FullColor:Key_ImageSettings_Original;ColorEnhance:Key_ImageSettings_Enhanced;";

        /// <summary>
        /// OutputFormatCollectionForBook is the Document list minus its Excel entry, 10 entries
        /// against 11; an entry with nothing after ':', such as "BMP:", still splits into two
        /// parts, the second empty.
        /// </summary>
        public string OutputFormatCollectionForDocument = "BMP:;Excel:;JPG:;PNG:;PDF:Key_OutputFormat_PDFImage;PDF_Searchable:Key_OutputFormat_PDFSearchable;PDF_Text:Key_OutputFormat_PDFText;Text:;Word:;Mp3:;Wav:Key_TTS_WAVText;";

        public string OutputFormatCollectionForBook = "BMP:;JPG:;PNG:;PDF:Key_OutputFormat_PDFImage;PDF_Searchable:Key_OutputFormat_PDFSearchable;PDF_Text:Key_OutputFormat_PDFText;Text:;Word:;Mp3:;Wav:Key_TTS_WAVText;";

        public string OutputFormatCollectionForBarcode = "BMP:;Excel:;Excel_JPG:EXCELTEXTKEY;JPG:;PNG:;PDF:Key_OutputFormat_PDFImage;Text:;Text_JPG:TEXTJPGKEY;";

        public string OutputFormatCollectionForEmail = "BMP:;JPG:;PNG:;PDF:Key_OutputFormat_PDFImage;";

        public string OutputFormatCollectionForIDDocument = "JPG:;PDF:Key_OutputFormat_PDFImage;PDF_Searchable:Key_OutputFormat_PDFSearchable;";

        public string OutputFormatCollectionForPhotocopy = "BMP:;JPG:;PNG:;PDF:Key_OutputFormat_PDFImage;";

        public string OutputFormatCollectionForPhoto = "BMP:;JPG:;PNG:;TIF:;";

        public string OutputFormatCollectionForVideo = "AVI:Key_OutputFormat_AVI;FLV:Key_OutputFormat_FLV;MP4:Key_OutputFormat_MP4;WMV:;";

        public string OutputFormatCollectionForIdCard = "Excel_JPG:EXCELTEXTKEY;Text_JPG:TEXTJPGKEY;Excel:;Text:;JPG:;PDF:Key_OutputFormat_PDFImage";

        public string OutputFormatCollectionForVisualizer = "JPG:;BMP:;PNG:;";

        public string OutputFormatCollectionForVisualizerVideo = "AVI:Key_OutputFormat_AVI;MP4:Key_OutputFormat_MP4;FLV:Key_OutputFormat_FLV;";

        public string OutputFormatCollectionForTicket = "Excel_JPG:EXCELTEXTKEY;Text_JPG:TEXTJPGKEY;Excel:;Text:;JPG:;PDF:Key_OutputFormat_PDFImage;PDF_Searchable:Key_OutputFormat_PDFSearchable;";
        
        public int OutputOptionWithPNGAndBMP = 0;

        public int IsOpenJPGCompression;

        /// <summary>
        /// The Photo timing list has the same four entries as the Book and Document lists but no
        /// trailing ';'; the Barcode list keeps only the first two, Manual and Auto.
        /// </summary>
        public string TimingOptionCollectionForPhoto = "Manual:Key_Timing_Manual;Auto:Key_Timing_Auto;TimingFive:Key_Timing_Repeat5sec;TimingSeven:Key_Timing_Repeat7sec";

        public string TimingOptionCollectionForBook = "Manual:Key_Timing_Manual;Auto:Key_Timing_Auto;TimingFive:Key_Timing_Repeat5sec;TimingSeven:Key_Timing_Repeat7sec;";

        public string TimingOptionCollectionForDocument = "Manual:Key_Timing_Manual;Auto:Key_Timing_Auto;TimingFive:Key_Timing_Repeat5sec;TimingSeven:Key_Timing_Repeat7sec;";

        public string TimingOptionCollectionForBarcode = "Manual:Key_Timing_Manual;Auto:Key_Timing_Auto;";

        public string CollectOptionForVisitor = "Manual:Key_Collect_Manual;Automatic:Key_Collect_Auto;";

        public string FaceCroppingCollection = "None:Key_Cropping_NoCropping;Automatic:Key_Cropping_Automatic;";

        public string NameFormatCollectionForIdCard = "IDCardName:Key_NamedBy_Name;IDCardSN:Key_NamedBy_IDNumber;Number:Key_NamedBy_Serial;DateTime:Key_NamedBy_DateTime";

        public string RegionOptionCollectionForIdCard = "China:REGIONCHINAKEY;";

        public string SelectWordTypeList = "MouseClick:Key_SelectWordType_MouseClick;";

        public string TranslatorPreviewTypeList = "Camera:Key_TranslatorPreviewTypes_Camera;Picture:Key_TranslatorPreviewTypes_Picture";

        public string TranslatorDictionaryList = "SyteviaDictionary:Key_TranslatorDictionarys_SyteviaDictionary";

        public string KeyCompareWindowTitle = "KeyCompareWindowTitle_IRIS";

        public string WinBarTitleBefore = string.Empty;

        public int IsShowDeviceInfo = 1;

        /// <summary>
        /// Five entries of two numbers joined by ':', ordered by the first number from 2048 down to
        /// 640, with 1280 appearing twice.
        /// </summary>
        public string ResolutionsForVideo = "2048:1536;1600:1200;1280:1024;1280:720;640:480";

        public int FolderViewButtonStyle = 1;

        public int IsOpenRecoverTempFile;

        public int WaterMarkFontSizeIsHaveAutosize = 1;

        public string ShareImageBaseUrl = string.Empty;

        public int IsExcelTitleLanguage;

        public int IsShowVideoControl;

        public int IsConvertOCR;

        public int IsOpenIdCardByChinese;

        public int IsCloseCameraAudio;

        public int IsShowEmailSet;

        public int IsShowSubCameraSet = 0;

        public int IsUseSingleOCR = 0;

        public int IsUseOnlySubCamera = 0;

        public int IsHelpAsVM = 0;

        public int IsAllDeiveceOpenTTS = 0;

        /// <summary>
        /// SofewareUpdateMethod and the address fields from CheckUpdateBaseUrl to
        /// VisitorUploadFileUrl have no initializer, so they are 0 and null until assigned; code
        /// building requests from them gets null, not an empty string, when nothing was set.
        /// </summary>
        public int SofewareUpdateMethod;

        public string CheckUpdateBaseUrl;

        public string GarveTiaPrivacyPolicyLink;

        public int IsShowReScan = 0;

        public string STRUploadUrl;

        public string STRGetTemplateUrl;

        public string GetAdvertUrl;

        public string BindingLincenseCodeUrl;

        public string VisitorUploadFileUrl;

        /// <summary>
        /// Where the Wi-Fi device finder sends its discovery pings; empty sends them to the
        /// broadcast addresses.
        /// </summary>
        public string DiscoveryAddress;

        public string UnloadDevice = string.Empty;

        public int IsHideLanguageSet = 0;

        public int IsShowA3InTab = 0;

        public int IsHideSubCamera = 0;

        public int MinRecordTime = 3;

        public int DeviceNormalLight = 2;

        public int DeviceWorkLight = 1;
        
        /// <summary>
        /// TuringPicBookId is a long, unlike the other numeric fields, which are int or double.
        /// </summary>
        public long TuringPicBookId = 0;

        public int IsShowCameraNo = 1;

        public int IsShowSN = 1;

        public int IsOpenUpdate;
        
        public int IsVisitorShowTextRecog = 0;

        public int IsSTRShowTextRecog = 0;

        public int IsShowPunchHoleRemoval = 0;

        /// <summary>
        /// These two strings are plain text read by other code; the first is a verbatim string, so
        /// its backslashes are literal characters and not escapes.
        /// </summary>
        public string IRIS_AutoUpdate_RegPath = @"Software\Contoso\DocCapture\AutoUpdate";

        public string IRIS_AutoUpdate_AppName = "Contoso DocCapture";

        public int Scope = 1;

        public int TimingTickBySecond = 1;

        public int IsHideSwitchTool = 0;

        public int IsDisableAerial = 0;

        /// <summary>
        /// The service keys, secrets, token and addresses below are ordinary writable fields, so
        /// each instance starts with these initial values and any holder of the instance can
        /// replace them.
        /// </summary>
        public string CCINTAPPKey = "YOUR_CCINT_APP_KEY";

        public string CCINTAPPSecret = "YOUR_CCINT_APP_SECRET";

        public string CCINTBusinessCardUrl = "https://ocr-api.ccint.com/cci_ai/service/v1/recognize_business_card";

        public string YouDaoAppKey = "YOUR_YOUDAO_APP_KEY";

        public string YouDaoAppSecret = "YOUR_YOUDAO_APP_SECRET";

        public string YouDaoMulaUrl = "https://openapi.youdao.com/ocr_formula";

        public string TuringOSApiKey = "YOUR_TURINGOS_API_KEY";

        public string TuringPicSecret = "YOUR_TURING_PIC_SECRET";

        public string TuringPicToken = "";

        public string TuringUrl = "http://iot.turingos.cn/mmui/picbook";

        public int TuringCameraId = 993;

        /// <summary>
        /// VideoRecordQuality
        /// </summary>
        public int RecordRate = 20;

        public int IsShowModelGroup = 1;

        public int IsOpenMagicWritring = 0;

        public int IsVisibleDesktopDetect = 0;

        public int IsVisibleStopMotion = 0;

        /// <summary>
        /// SDLWidth and SDLHeight are the only double fields here, 1920 by 1080 by default, a ratio
        /// of 16 to 9.
        /// </summary>
        public double SDLWidth = 1920;
        public double SDLHeight = 1080;

        public string SubLogoIcon = "";

        public string SubLogoIcon2 = "";

        /// <summary>
        /// RenderModel holds "0" as text, so a reader compares strings or parses it; comparing it
        /// to the int 0 does not compile without a conversion.
        /// </summary>
        public string RenderModel = "0";

        public int IsOpenTwoHandScale = 0;
    }
}
