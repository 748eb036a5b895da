/*
 * Holds the state of the ID-card scan navigation bar: localized labels, enable flags, option lists
 * and one IDCardParameterModel with the current selections. Nearly all behaviour is delegated to
 * static methods of IdCardNavigationViewModelService, each of which receives this instance and
 * reads or writes its properties. The overrides cover setup (attributes, commands, language
 * strings), the capture sequence (BeforeCapture, CaptureM, AfterCapture) and copying selections in
 * from another view model or from stored string values. Each copy resolves the stored modes
 * against this instance's own option lists and ends by pointing NavigationParameter at
 * IDCardParameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.ComponentModel;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using LanleVel.MVVM.Framework;
using SoltaRix.ViewModels.Services.Navigation;
using SoltaRix.Helpers;

namespace SoltaRix.ViewModels.NavigationBar
{
    public class IdCardNavigationViewModel : BaseNavigationViewModel
    {
        #region Variable

        #region CaptureButtonIsEnable

        /// <summary>
        /// Starts enabled. Unlike most properties here, the setter below calls no
        /// RaisePropertyChanged, so a binding shows a new value only when it reads the property
        /// again for some other reason.
        /// </summary>
        private bool captureButtonIsEnable = true;

        public bool CaptureButtonIsEnable
        {
            get { return captureButtonIsEnable; }
            set { captureButtonIsEnable = value; }
        }

        #endregion

        #region PhotoButtonText

        /// <summary>
        /// Backs PhotoButtonText, which RegisterLanguageHandle fills from the "SCANFUNCTIONKEY"
        /// entry of the current language package.
        /// </summary>
        private string photoButtonText;

        public string PhotoButtonText
        {
            get { return photoButtonText; }
            set
            {
                photoButtonText = value;
                RaisePropertyChanged("PhotoButtonText");
            }
        }

        #endregion

        #region AutoSizingIsButtonEnableByRegion
        /// <summary>
        /// Starts true; the setter notifies bindings under the name "IsButtonEnabledByRegion".
        /// </summary>
        private bool isButtonEnabledByRegion = true;

        /// <summary>
        /// Gets or sets the value of AutoSizingIsButtonEnableByRegion(是否按区域来决定拍照按钮的Enabled属性值).
        /// </summary>
        /// <value>是否按区域来决定拍照按钮的Enabled属性值</value>
        public bool IsButtonEnabledByRegion
        {
            get { return isButtonEnabledByRegion; }
            set
            {
                isButtonEnabledByRegion = value;
                RaisePropertyChanged("IsButtonEnabledByRegion");
            }
        }
        #endregion

        #region IsImageSettingOptionEnbled
        private bool isImageSettingOptionEnabled = true;

        /// <summary>
        /// Image Setting选项项是否可用
        /// </summary>
        public bool IsImageSettingOptionEnabled
        {
            get { return isImageSettingOptionEnabled; }
            set
            {
                isImageSettingOptionEnabled = value;
                RaisePropertyChanged("IsImageSettingOptionEnabled");
            }
        }
        #endregion

        #region IsPrefixEnabled
        private bool isPrefixEnabled = true;

        public bool IsPrefixEnabled
        {
            get { return isPrefixEnabled; }
            set
            {
                isPrefixEnabled = value;
                RaisePropertyChanged("IsPrefixEnabled");
            }
        }
        #endregion

        #region IsNameFormatOptionEnabled
        private bool isNameFormatOptionEnabled = true;

        public bool IsNameFormatOptionEnabled
        {
            get { return isNameFormatOptionEnabled; }
            set
            {
                isNameFormatOptionEnabled = value;
                RaisePropertyChanged("IsNameFormatOptionEnabled");
            }
        }

        #endregion

        #region IdCardParameter
        /// <summary>
        /// Created with the view model, so the UpdateNavigationParameter overloads can assign its
        /// members without a null check. Both overloads finish by handing this same instance to
        /// NavigationParameter.
        /// </summary>
        private IDCardParameterModel idCardParameter = new IDCardParameterModel();
        public IDCardParameterModel IDCardParameter
        {
            get { return idCardParameter; }
            set
            {
                idCardParameter = value;
                RaisePropertyChanged("IDCardParameter");
            }
        }
        #endregion

        #region Cropping
        private string croppingName;

        public string CroppingName
        {
            get { return croppingName; }
            set
            {
                croppingName = value;
                RaisePropertyChanged("CroppingName");
            }
        }

        #endregion

        #region Region

        private string regionName;

        /// <summary>
        /// Gets or sets the value of RegionName.
        /// </summary>
        /// <value>The name of the region.</value>
        public string RegionName
        {
            get { return regionName; }
            set
            {
                regionName = value;
                RaisePropertyChanged("RegionName");
            }
        }

        /// <summary>
        /// List of regions owned by the scan
        /// </summary>
        private ObservableCollection<RegionOptionModel> regionOptionModels;

        /// <summary>
        /// Gets or sets the value of RegionOptionModels.
        /// </summary>
        /// <value>The region option models.</value>
        public ObservableCollection<RegionOptionModel> RegionOptionModels
        {
            get { return regionOptionModels; }
            set
            {
                regionOptionModels = value;
                RaisePropertyChanged("RegionOptionModels");
            }
        }

        #endregion

        #region ID Card Type

        /// <summary>
        /// Backs IDCardTypeName. RegisterLanguageHandle sets it from the "Key_IDType" entry.
        /// </summary>
        private string identityFormatName;

        /// <summary>
        /// Gets or sets the display name of the ID card type option.
        /// </summary>
        /// <value>The display name of the ID card type option.</value>
        public string IDCardTypeName
        {
            get { return identityFormatName; }
            set
            {
                identityFormatName = value;
                RaisePropertyChanged("IDCardTypeName");
            }
        }

        /// <summary>
        /// The ID card type option list.
        /// </summary>
        private ObservableCollection<IDCardTypeOptionModel> identityFormatOptionModels;

        /// <summary>
        /// Gets or sets the value of IDCardTypeOptionModels.
        /// </summary>
        /// <value>The ID card type option models.</value>
        public ObservableCollection<IDCardTypeOptionModel> IDCardTypeOptionModels
        {
            get { return identityFormatOptionModels; }
            set
            {
                identityFormatOptionModels = value;
                RaisePropertyChanged("IDCardTypeOptionModels");
            }
        }

        /// <summary>
        /// Backs IDCardTypeIsEnabled, which starts enabled.
        /// </summary>
        private bool identityFormatIsEnable = true;

        /// <summary>
        /// Gets or sets a value indicating whether the ID card type option is enabled.
        /// </summary>
        /// <value><c>true</c> if the ID card type option is enabled; otherwise, <c>false</c>.</value>
        public bool IDCardTypeIsEnabled
        {
            get { return identityFormatIsEnable; }
            set
            {
                identityFormatIsEnable = value;
                RaisePropertyChanged("IDCardTypeIsEnabled");
            }
        }

        #endregion

        #endregion

        #region Command
        public BackgroundWorker FolderImageProcessThread;

        #region Photo

        /// <summary>
        /// Gets or sets the Photo Command.
        /// </summary>
        /// <value>The Photo Command.</value>
        public ICommand PhotoCommand { get; set; }

        #endregion

        #region Changed Event

        /// <summary>
        /// Gets or sets the selected region changed command.
        /// </summary>
        /// <value>The selected region changed command.</value>
        public ICommand SelectedRegionChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets the selected cropping changed command.
        /// </summary>
        /// <value>The selected cropping changed command.</value>
        public ICommand SelectedCroppingChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets the selected OutputFormat changed command.
        /// </summary>
        /// <value>The selected OutputFormat changed command.</value>
        public ICommand SelectedOutputFormatChangedCommand { get; set; }

        /// <summary>
        /// ImageSetting Change Event
        /// </summary>
        public ICommand ImageSettingChangedCommand { get; set; }

        #endregion

        #region Loaded

        /// <summary>
        /// 窗体加载
        /// </summary>
        public ICommand LoadedCommand { get; set; }

        #endregion

        #endregion

        #region Method

        /// <summary>
        /// Each step passes this instance to the service, which fills one group of properties. The
        /// steps run in the listed order: the model first, then cropping, ID card type, region,
        /// image setting, prefix, output format and name format.
        /// </summary>
        protected override void InitializedAttribute()
        {
            IdCardNavigationViewModelService.InitializedModel(this);
            IdCardNavigationViewModelService.InitializedCropping(this);
            IdCardNavigationViewModelService.InitializedIdentityFormat(this);
            IdCardNavigationViewModelService.InitializedRegion(this);
            IdCardNavigationViewModelService.InitailizedImageSetting(this);
            IdCardNavigationViewModelService.InitailizedPrefix(this);
            IdCardNavigationViewModelService.InitailizedOutputFormat(this);
            IdCardNavigationViewModelService.InitailizedNameFormat(this);
        }

        /// <summary>
        /// Every command forwards to a static service handler. PhotoCommand also passes CanPhoto as
        /// its can-execute check, the same check CaptrueButtonIsEnabled returns, so the command and
        /// the base-class query agree. The event-style commands expect an EventCommandParameter
        /// argument.
        /// </summary>
        protected override void InitializedCommand()
        {
            #region PhotoCommand

            PhotoCommand = new DelegateCommand<object>(IdCardNavigationViewModelService.Photo, IdCardNavigationViewModelService.CanPhoto);

            #endregion

            #region SelectedCroppingChangedCommand

            SelectedCroppingChangedCommand = new DelegateCommand<EventCommandParameter>(IdCardNavigationViewModelService.SelectedCroppingChanged);

            #endregion

            #region SelectedRegionChangedCommand

            SelectedRegionChangedCommand = new DelegateCommand<EventCommandParameter>(IdCardNavigationViewModelService.SelectedRegionChanged);

            #endregion

            #region SelectedOutputFormatChangedCommand

            SelectedOutputFormatChangedCommand = new DelegateCommand<EventCommandParameter>(IdCardNavigationViewModelService.SelectedOutputFormatChanged);

            #endregion

            #region ImageSettingChangedCommand
            ImageSettingChangedCommand = new DelegateCommand<EventCommandParameter>(IdCardNavigationViewModelService.SelectedImageSettingChanged);
            #endregion

            #region LoadedCommand

            LoadedCommand = new DelegateCommand<EventCommandParameter>(IdCardNavigationViewModelService.Loaded);

            #endregion
        }

        /// <summary>
        /// Reloads every visible label from LanguageHelper.CurrentPackage and asks
        /// UpdateOptionDisplayName to refresh the display names in each option list, so a language
        /// switch updates both the captions and the option texts.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            #region Auto Deskew

            AutoRotateText = LanguageHelper.CurrentPackage["Key_Check_TextOrientation"];

            #endregion

            #region Edge restore

            EdgeRestoreText = LanguageHelper.CurrentPackage["Key_Check_EdgeFixing"];

            #endregion

            #region Scan name

            ScanName = LanguageHelper.CurrentPackage["Key_ScanMode"];

            #endregion

            #region Cropping

            CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            UpdateOptionDisplayName(CroppingOptionModels);

            #endregion

            #region Image Settings

            ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            UpdateOptionDisplayName(ImageSettingOptionModels);

            #endregion

            #region Prefix

            PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];
            #endregion

            #region NameFormat
            // Unlike the other captions, this one uses no fixed key. It looks up
            // App.SoftwareModel.NamedByText through LanguageSetHelper, so the caption follows
            // whatever that setting holds.
            NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            UpdateOptionDisplayName(NameFormatOptionModels);
            #endregion

            #region OutputFormat

            OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            UpdateOptionDisplayName(OutputFormatOptionModels);

            #endregion

            #region Region

            RegionName = LanguageHelper.CurrentPackage["REGIONKEY"];
            // Passes the field rather than the RegionOptionModels property; both hold the same
            // collection.
            UpdateOptionDisplayName(regionOptionModels);

            #endregion

            #region ID Card Type

            IDCardTypeName = LanguageHelper.CurrentPackage["Key_IDType"];
            UpdateOptionDisplayName(IDCardTypeOptionModels);

            #endregion

            #region PhotoButtonText

            PhotoButtonText = LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
            #endregion
        }

        /// <summary>
        /// Wraps this instance in an EventCommandParameter, so the handler that
        /// SelectedCroppingChangedCommand uses can also be reached without a UI event. The service
        /// receives this view model through Parameter.
        /// </summary>
        public override void SelectedCroppingChanged()
        {
            IdCardNavigationViewModelService.SelectedCroppingChanged(new EventCommandParameter()
            {
                Parameter = this
            });
        }

        /// <summary>
        /// Returns the same CanPhoto result that PhotoCommand uses for its can-execute check.
        /// </summary>
        public override bool CaptrueButtonIsEnabled()
        {
            return IdCardNavigationViewModelService.CanPhoto(this);
        }

        /// <summary>
        /// The pageModels list is not forwarded; the service works only from the service model and
        /// this view model's state.
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            return IdCardNavigationViewModelService.BeforeCapture(service, this);
        }

        /// <summary>
        /// Like BeforeCapture, this forwards only the service model and this view model; pageModels
        /// is not used.
        /// </summary>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            return IdCardNavigationViewModelService.CaptureM(serviceModel, this);
        }

        /// <summary>
        /// Finishes the capture sequence in the service with the same two arguments as the earlier
        /// steps.
        /// </summary>
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            IdCardNavigationViewModelService.AfterCapture(serviceModel, this);
        }

        /// <summary>
        /// srcVm must be an IdCardNavigationViewModel whose IDCardParameter has all six options
        /// set. Otherwise the "as" cast yields null, or a member lookup dereferences null. Options
        /// are matched by mode value against this instance's own lists, so IDCardParameter ends up
        /// holding this view model's option objects, not srcVm's. For example, if srcVm's cropping
        /// has mode M, the first entry in CroppingOptionModels with mode M is chosen, or null if
        /// none exists.
        /// </summary>
        public override void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            var model = srcVm as IdCardNavigationViewModel;
            // Copies the GUID along with the selections, so this view model takes on the source's
            // identity.
            GUID = srcVm.GUID;
            IDCardParameter.ChildPath = model.IDCardParameter.ChildPath;
            IDCardParameter.Cropping = CroppingOptionModels.FirstOrDefault(o => o.CroppingMode == model.IDCardParameter.Cropping.CroppingMode);
            IDCardParameter.ImageSetting = ImageSettingOptionModels.FirstOrDefault(o => o.ImageSettingMode == model.IDCardParameter.ImageSetting.ImageSettingMode);
            IDCardParameter.NameFormat = NameFormatOptionModels.FirstOrDefault(o => o.NameFormatMode == model.IDCardParameter.NameFormat.NameFormatMode);
            IDCardParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode == model.IDCardParameter.OutputFormat.OutputFormatMode);
            IDCardParameter.Region = RegionOptionModels.FirstOrDefault(o => o.RegionMode == model.IDCardParameter.Region.RegionMode);
            IDCardParameter.SelectedIDCardType = IDCardTypeOptionModels.FirstOrDefault(o => o.IDCardTypeMode == model.IDCardParameter.SelectedIDCardType.IDCardTypeMode);

            // Set only after every member has been resolved, so NavigationParameter points at the
            // fully updated parameter.
            NavigationParameter = IDCardParameter;
        }

        /// <summary>
        /// Runs the base update first, then resolves each stored string against this instance's
        /// option lists. An option matches when its mode's ToString() equals the stored text
        /// exactly, and FirstOrDefault leaves null when nothing matches.
        /// </summary>
        public override void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            base.UpdateNavigationParameter(navigationValuesModel);

            #region IDCard Parameter

            // ChildPath is copied as is; it is not a selection from an option list.
            IDCardParameter.ChildPath = navigationValuesModel.ChildPath;
            IDCardParameter.Cropping = CroppingOptionModels.FirstOrDefault(o => o.CroppingMode.ToString() == navigationValuesModel.Cropping);
            IDCardParameter.ImageSetting = ImageSettingOptionModels.FirstOrDefault(o => o.ImageSettingMode.ToString() == navigationValuesModel.ImageSetting);
            IDCardParameter.NameFormat = NameFormatOptionModels.FirstOrDefault(o => o.NameFormatMode.ToString() == navigationValuesModel.NameFormat);
            IDCardParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode.ToString() == navigationValuesModel.OutputFormat);
            IDCardParameter.Region = RegionOptionModels.FirstOrDefault(o => o.RegionMode.ToString() == navigationValuesModel.Region);
            // Only the ID card type ignores case: both sides are lowercased, so a stored "abc"
            // matches a mode whose ToString() is "ABC". IdentityFormat must not be null, since
            // ToLower is called on it directly.
            IDCardParameter.SelectedIDCardType = IDCardTypeOptionModels.FirstOrDefault(o => o.IDCardTypeMode.ToString().ToLower() == navigationValuesModel.IdentityFormat.ToLower());

            // As in the other overload, NavigationParameter is assigned after every member has
            // been set.
            NavigationParameter = IDCardParameter;

            #endregion
        }

        #endregion
    }
}
