/*
 * Sets up the ID-document navigation view model, restores its saved options and saves them again.
 * InitializedModel sets the navigation kind and toolbar state, then builds the cropping and output
 * option collections from App.SoftwareModel. Loaded then sends the model through the shared crop,
 * scan, trigger and output handlers in BaseIDDocumentNavigationViewModelService. ReaderSelected
 * fills NavigationParameter from options looked up by fixed "IDDocument_" keys. WriteLastSetting
 * stores the current selections under the same keys, so a key renamed on one side must also be
 * renamed on the other.
 */
using System;
using LanleVel.Log;
using SoltaRix.Models.Navigation;
using System.Windows;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.Services.Navigation;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Helpers;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    public static class IDDocumentNavigationViewModelService
    {
        public static void InitializedModel(BaseIDDocumentNavigationViewModel idDocumentNavigationViewModel)
        {
            idDocumentNavigationViewModel.Navigation = NavigationEnum.IDDocument;
            idDocumentNavigationViewModel.IsRotateByVersion = false;
            idDocumentNavigationViewModel.ToolBarParameter.Navigation = NavigationEnum.IDDocument;
            idDocumentNavigationViewModel.ToolBarParameter.SubCameraVisibility = 
                ViewModelLocator.GetInstance().ISubCamaraEnable.GetSubCamaraVisibility(idDocumentNavigationViewModel.Navigation);
            // Only Visible gives true; Hidden and Collapsed both give false.
            idDocumentNavigationViewModel.ToolBarParameter.IsCanShowSubCamera = 
                idDocumentNavigationViewModel.ToolBarParameter.SubCameraVisibility == System.Windows.Visibility.Visible;

            InitializedCrop(idDocumentNavigationViewModel);
            InitializedOutput(idDocumentNavigationViewModel);

            // The rotation angle is reset to 0 after the option collections are rebuilt.
            idDocumentNavigationViewModel.ToolBarParameter.Angle = 0;
        }

        public static void Loaded(EventCommandParameter obj)
        {
            // The `as` cast yields null when the parameter is not this view model type, and that
            // null is still passed to every handler below.
            var model = obj.Parameter as BaseIDDocumentNavigationViewModel;
            // Each handler gets its own new EventCommandParameter that wraps the same model.
            BaseIDDocumentNavigationViewModelService.SelectedCroppingChanged(new EventCommandParameter() { Parameter = model });
            BaseIDDocumentNavigationViewModelService.SelectedScanChanged(new EventCommandParameter() { Parameter = model });
            BaseIDDocumentNavigationViewModelService.SelectedTriggerChanged(new EventCommandParameter() { Parameter = model });
            BaseIDDocumentNavigationViewModelService.SelectedOutputFormat(new EventCommandParameter() { Parameter = model });
        }

        private static void InitializedCrop(BaseIDDocumentNavigationViewModel idDocumentNavigationViewModel)
        {
            // The collection is built from the ID-document cropping list, replacing any earlier
            // collection.
            idDocumentNavigationViewModel.CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel,
                         CroppingEnum>(App.SoftwareModel.CroppingCollectionForIDDocument);
            var option = IocContainer.Resolve<IOptionContent>();
            // The newly built collection is passed to the IOptionContent resolved from the
            // container, so it must be assigned first.
            option.GetAutomaticDesktopCroppingByConfig(idDocumentNavigationViewModel.CroppingOptionModels);
        }

        private static void InitializedOutput(BaseIDDocumentNavigationViewModel idDocumentNavigationViewModel)
        {
            idDocumentNavigationViewModel.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel,
                                       OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForIDDocument);
        }

        public static void ReaderSelected(BaseIDDocumentNavigationViewModel idDocVm)
        {
            // Any exception is logged and not rethrown. Assignments made before the failing step
            // keep their new values, and the later fields keep their old ones.
            try
            {
                idDocVm.NavigationParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(idDocVm.CroppingOptionModels, "IDDocument_Crop");
                idDocVm.NavigationParameter.Scan = NavigationHelper.GetScanOptionByKey(idDocVm.ScanOptionModels, "IDDocument_Scan");
                idDocVm.NavigationParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(idDocVm.ImageSettingOptionModels, "IDDocument_Effect");
                idDocVm.NavigationParameter.Timing = NavigationHelper.GetTimmingOptionByKey(idDocVm.TimingOptionModels, "IDDocument_Timing");
                idDocVm.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>("IDDocument_EdgeRestore");
                idDocVm.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>("IDDocument_AutoRotate");
                // The language is read as a string and used as the lookup key. It was stored from
                // DisplayName in WriteLastSetting, so the display names must stay stable across
                // runs.
                string language = LastSettingHelper.ReadValue<string>("IDDocument_Language");
                idDocVm.NavigationParameter.SelectLanguageOption = NavigationHelper.GetLanguageOptionByKey(idDocVm.LanguageOptionModels, language);
                idDocVm.NavigationParameter.OutputFormat = NavigationHelper.GetOutputOptionByKey(idDocVm.OutputFormatOptionModels, "IDDocument_Output");
                idDocVm.NavigationParameter.NameFormat = NavigationHelper.GetNameFormatOptionByKey(idDocVm.NameFormatOptionModels, "IDDocument_Names");
                idDocVm.NavigationParameter.Prefix = LastSettingHelper.ReadValue<string>("IDDocument_Prefix");

            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        public static void WriteLastSetting()
        {
            BaseIDDocumentNavigationViewModel idDocumentNavigationViewModel = ViewModelLocator.GetInstance().IDDocumentNavigationViewModel;
            // No view model is registered, so nothing is written.
            if (idDocumentNavigationViewModel == null)
                return;
            // Each write reads a member of a selected option. If an option is null, the exception
            // is not caught here, so it reaches the caller and the later writes are skipped.
            LastSettingHelper.WriteValue("IDDocument_Scan", idDocumentNavigationViewModel.NavigationParameter.Scan.ScanMode);
            LastSettingHelper.WriteValue("IDDocument_Crop", idDocumentNavigationViewModel.NavigationParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("IDDocument_Timing", idDocumentNavigationViewModel.NavigationParameter.Timing.TimingMode);
            LastSettingHelper.WriteValue("IDDocument_Effect", idDocumentNavigationViewModel.NavigationParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("IDDocument_RemoveFinger", idDocumentNavigationViewModel.NavigationParameter.RemoveFinger);
            LastSettingHelper.WriteValue("IDDocument_EdgeRestore", idDocumentNavigationViewModel.NavigationParameter.EdgeRestore);
            LastSettingHelper.WriteValue("IDDocument_AutoRotate", idDocumentNavigationViewModel.NavigationParameter.AutoRotate);
            LastSettingHelper.WriteValue("IDDocument_Output", idDocumentNavigationViewModel.NavigationParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("IDDocument_Language", idDocumentNavigationViewModel.NavigationParameter.SelectLanguageOption.DisplayName);
            LastSettingHelper.WriteValue("IDDocument_Prefix", idDocumentNavigationViewModel.NavigationParameter.Prefix);
            LastSettingHelper.WriteValue("IDDocument_Names", idDocumentNavigationViewModel.NavigationParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("IDDocument_Path", idDocumentNavigationViewModel.FolderParameter.CurrentFolderPath);

            // Watermark and sub-camera settings are saved with the same "IDDocument_" key prefix.
            idDocumentNavigationViewModel.WriteWatermarkAndSubCamera("IDDocument_");
        }
    }
}
