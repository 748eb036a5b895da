/*
 * Applies AI capture state and results to the navigation view models and stores the capture
 * panel's settings. StartScan and StopScan switch the timing flag on the capture panel taken from
 * the ViewModelLocator singleton, so all callers act on that one shared instance. WriteLastSetting
 * saves the panel's current folder path and four detection switches through LastSettingHelper.
 * UpdateBaseNavigationParameter resets the fields that some image types change, then applies
 * settings picked by the result's ImageType (often read back from stored last settings), and ends
 * by copying the text enhancement, center line and angle from the result.
 */
using SoltaRix.ViewModels.NavigationBar;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    /// <summary>
    /// Holds only static methods and no fields; all state they touch lives in the view models
    /// reached through ViewModelLocator or passed in.
    /// </summary>
    public class AICaptureViewModelService
    {
        public static void StartScan(EventCommandParameter obj)
        {
            var navigationPanel = ViewModelLocator.GetInstance().AICaptureNavigationViewModel;
            // IsTiming is set to true here and back to false in StopScan, so the panel leaves the
            // timing state only after a matching StopScan call.
            navigationPanel.IsTiming = true;
        }

        public static void StopScan(EventCommandParameter obj)
        {
            var navigationPanel = ViewModelLocator.GetInstance().AICaptureNavigationViewModel;
            navigationPanel.IsTiming = false;
        }


        public static void WriteLastSetting()
        {
            var navigationPanel = ViewModelLocator.GetInstance().AICaptureNavigationViewModel;
            // If the locator has no capture panel yet, the method returns before writing, and
            // earlier stored values stay as they were.
            if (navigationPanel == null)
                return;
            // Values are stored under these exact key strings, including the text after the colon,
            // so any reader must pass the same strings to get them back.
            Helpers.LastSettingHelper.WriteValue("Key_HotKey_CurrentPath", navigationPanel.FolderParameter.CurrentFolderPath);
            Helpers.LastSettingHelper.WriteValue("Key_IsTurnOnDuplicateDetect:False", navigationPanel.IsTurnOnDuplicateDetect);
            Helpers.LastSettingHelper.WriteValue("Key_IsOpenAutoRotate:False", navigationPanel.IsOpenAutoRoatate);
            Helpers.LastSettingHelper.WriteValue("Key_IsOpenBoundryDetect:True", navigationPanel.IsOpenBoundryDetect);
            Helpers.LastSettingHelper.WriteValue("Key_IsTurnOnExposureDetect:True", navigationPanel.IsTurnOnExposureDetect);
        }

        /// <summary>
        /// Each call overwrites the scan settings of baseNvm for one AI result. The order matters:
        /// reset, then the per-type switch, then the result's own fields. The switch only changes
        /// what its case sets, so anything left out of both the reset and the case keeps its
        /// earlier value.
        /// </summary>
        public static void UpdateBaseNavigationParameter(BaseNavigationViewModel baseNvm, AICaptureResult aiResult)
        {
            //默认参数，清空可能是不同制卡影响的内容
            baseNvm.NavigationParameter.IsUseBookDoubleStretch = false;
            // Without this reset, a type 1 result would leave double stretch on, cropping off and
            // edge restore off for the next result. For example, after type 1 and then type 4, the
            // type 4 case sets neither stretch nor cropping, so only this reset brings them back
            // to false and Automatic.
            baseNvm.NavigationParameter.Cropping.CroppingMode = Enums.CroppingEnum.Automatic;
            baseNvm.NavigationParameter.EdgeRestore = true;
            baseNvm.EdgeRestoreIsEnable = true;

            // Logs the raw ImageType before branching, which shows in the log which case the
            // following settings came from.
            LanleVel.Log.LogHelper.LogInfo($"auto ai captrue result: +++++++++++{aiResult.ImageType}");
            switch (aiResult.ImageType)
            {
                //书籍扫描特殊参数重新设置
                case 1:
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = Enums.OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = Enums.ImageSettingEnum.FullColor;
                    // Type 1 uses only fixed values and reads no stored settings. It turns double
                    // stretch on, and cropping and edge restore off, the opposite of the reset
                    // defaults.
                    baseNvm.NavigationParameter.IsUseBookDoubleStretch = true;
                    baseNvm.NavigationParameter.Cropping.CroppingMode = Enums.CroppingEnum.None;
                    baseNvm.NavigationParameter.EdgeRestore = false;
                    break;
                case 2:
                    // Types 2 and 3 pick the first and second merge file. MergeFileCollection must
                    // therefore hold at least one entry for type 2 and at least two for type 3, or
                    // the index access throws.
                    baseNvm.TempFileParameter.MergeCurrentFile = baseNvm.TempFileParameter.MergeFileCollection[0];
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = Enums.OutputFormatEnum.JPG;
                    // From type 2 through type 7, the image mode, edge restore, auto rotate and
                    // punch hole removal come from the store named by LastsettingXmlName. Each
                    // type reads its own key prefix, so it follows the last choices saved for that
                    // type.
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = Helpers.LastSettingHelper.ReadValue<Enums.ImageSettingEnum>(baseNvm.LastsettingXmlName, "Key_IdCardNumberImageSetting:FullColor");
                    baseNvm.NavigationParameter.EdgeRestore = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_IdCardNumberEdgeFixing:True");
                    baseNvm.NavigationParameter.AutoRotate = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_IdCardNumberAutoPage:False");
                    baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_IdCardNumberPunchHoleRemoveal:False");
                    break;
                case 3:
                    baseNvm.TempFileParameter.MergeCurrentFile = baseNvm.TempFileParameter.MergeFileCollection[1];
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = Enums.OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = Helpers.LastSettingHelper.ReadValue<Enums.ImageSettingEnum>(baseNvm.LastsettingXmlName, "Key_IdCardBackImageSetting:FullColor");
                    baseNvm.NavigationParameter.EdgeRestore = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_IdCardBackEdgeFixing:True");
                    baseNvm.NavigationParameter.AutoRotate = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_IdCardBackAutoPage:False");
                    baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_IdCardBackPunchHoleRemoveal:False");
                    break;
                //发票
                case 4:
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = Enums.OutputFormatEnum.JPG;
                    // Same four reads as the cases above, under the Key_Invoice prefix. The output
                    // format is still fixed to JPG whatever is stored.
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = Helpers.LastSettingHelper.ReadValue<Enums.ImageSettingEnum>(baseNvm.LastsettingXmlName, "Key_InvoiceImageSetting:BlueMode");
                    baseNvm.NavigationParameter.EdgeRestore = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_InvoiceEdgeFixing:True");
                    baseNvm.NavigationParameter.AutoRotate = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_InvoiceAutoPage:False");
                    baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_InvoicePunchHoleRemoveal:False");
                    break;
                //黑白文档
                case 5:
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = Enums.OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = Helpers.LastSettingHelper.ReadValue<Enums.ImageSettingEnum>(baseNvm.LastsettingXmlName, "Key_BlackWhiteDocImageSetting:BlackAndWhiteDocument");
                    baseNvm.NavigationParameter.EdgeRestore = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_BlackWhiteDocEdgeFixing:True");
                    baseNvm.NavigationParameter.AutoRotate = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_BlackWhiteDocAutoPage:False");
                    baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_BlackWhiteDocPunchHoleRemoveal:False");
                    break;
                //红色文档
                case 6:
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = Enums.OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = Helpers.LastSettingHelper.ReadValue<Enums.ImageSettingEnum>(baseNvm.LastsettingXmlName, "Key_RedDocumentImageSetting:RedMode");
                    baseNvm.NavigationParameter.EdgeRestore = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_RedDocumentEdgeFixing:True");
                    baseNvm.NavigationParameter.AutoRotate = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_RedDocumentAutoPage:False");
                    baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_RedDocumentPunchHoleRemoveal:False");
                    break;
                //彩色文档
                case 7:
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = Enums.OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = Helpers.LastSettingHelper.ReadValue<Enums.ImageSettingEnum>(baseNvm.LastsettingXmlName, "Key_FullColorImageSetting:ColorDocument");
                    baseNvm.NavigationParameter.EdgeRestore = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_FullColorEdgeFixing:True");
                    baseNvm.NavigationParameter.AutoRotate = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_FullColorAutoPage:False");
                    baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = Helpers.LastSettingHelper.ReadValue<bool>(baseNvm.LastsettingXmlName, "Key_FullColorPunchHoleRemoveal:False");
                    break;
                // Type 8 and any unlisted value set only JPG and FullColor. AutoRotate and
                // PunchHoleRemovalIsChecked are not part of the reset, so here they keep what an
                // earlier call left. For example, a type 5 call that reads auto rotate as true,
                // followed by type 8, leaves auto rotate true.
                case 8:
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = Enums.OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = Enums.ImageSettingEnum.FullColor;
                    break;
                default:
                    baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = Enums.OutputFormatEnum.JPG;
                    baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = Enums.ImageSettingEnum.FullColor;
                    break;
            } 
            //文字增强
            baseNvm.NavigationParameter.IsNeedEnhancement = aiResult.IsTextEnhancement;
            // These fields come straight from the result after the switch, for every ImageType, so
            // they always reflect the latest result and no case can change them.
            baseNvm.NavigationParameter.CenterLine = aiResult.CentLine;
            baseNvm.NavigationParameter.BookAngle = aiResult.Angle;
        }
    }
}
