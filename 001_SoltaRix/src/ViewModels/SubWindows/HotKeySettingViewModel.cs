/*
 * Backs the hotkey settings dialog with bindable state: visibility switches for option panels,
 * localized label texts, detection toggles, the list of HotKeyModel entries and the selected one.
 * Nearly all command handlers are methods reached through HotKeySettingViewModelService, so that
 * is where the state changes behind loading, selection, apply, confirm, cancel and reset take
 * place. The two local handlers switch between the AI capture settings and the hotkey list:
 * showing the AI capture settings clears the selected hotkey, and pressing a hotkey item unchecks
 * the AI capture setting. UpdateLanguage fills every label and renames each hotkey entry from the
 * current language package.
 */
using SoltaRix.Consts;
using SoltaRix.Models.NavigationBar;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services.SubWindows;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace SoltaRix.ViewModels.SubWindows
{
    public class HotKeySettingViewModel : BaseViewModel
    {
        /// <summary>
        /// A public field rather than a property, so assigning it raises no change notification to
        /// bindings.
        /// </summary>
        public string SelectedKeyName = String.Empty;

        /// <summary>
        /// Starts as an empty model rather than null, but ShowAiCaptureSetting sets it to null, so
        /// bindings on it must cope with null.
        /// </summary>
        private HotKeyModel currentHotKeyModel = new HotKeyModel();

        private ObservableCollection<HotKeyModel> hotKeyModels = new ObservableCollection<HotKeyModel>();

        /// <summary>
        /// These Visibility fields start at the enum's default value, Visible, so every panel shows
        /// until something assigns it.
        /// </summary>
        private Visibility isImageSettingVisible;

        private Visibility isScanVisible;

        private Visibility isCroppVisible;

        private Visibility isEdgeRestoreVisible;

        private Visibility isAutoRotateVisible;

        private Visibility isTimingVisible;

        private Visibility isLanguageVisible;

        private Visibility isBarcodeFormatVisible;

        private Visibility isBarcodeScanVisible;

        private Visibility isRegionVisible;

        private Visibility identityFormatVisible;

        private Visibility isEmailOptionVisible;

        private Visibility isAudioOptionVisible;

        private BaseNavigationViewModel baseNavigation;

        private string resetText;

        private string applyText;

        private string confirmText;

        private string cancelText;

        private string typeText;

        private string aiCaptureText;

        private bool isShowAiCapture;

        private string duplicateDetectText;

        private string duplicateDetectNotesText;

        private bool isTurnOnDuplicateDetect;

        private bool isTurnOnExposureDetect;

        private bool isOpenAutoRotate;
        private bool isOpenBoundryDetect;

        private bool isCheckedAiCaptureSetting;
        private string turnOnExposureDetectText;
        private string turnOnExposureDetectTooltipText;
        private string openAutoRotateTip;
        private string openBoundryDetectTip;
        private string isOpenBoundryDetectText;
        private string isOpenAutoRoatateText;

        /// <summary>
        /// A public field that starts empty; entries added to it raise no change notification.
        /// </summary>
        public Dictionary<string, BaseNavigationViewModel> TempBaseNavigationDic = new Dictionary<string, BaseNavigationViewModel>();

        public HotKeySettingViewModel()
        { }

        public ICommand WinLoadedCommand
        {
            get;
            set;
        }

        public ICommand WinCloseCommand
        {
            get;
            set;
        }

        public ICommand MouseLeftButtonDownCommand
        {
            get;
            set;
        }

        public ICommand HotKeyModelChangedCommand
        {
            get;
            set;
        }

        public ICommand ApplyCommand
        {
            get;
            set;
        }

        public ICommand ConfirmCommand
        {
            get;
            set;
        }

        public ICommand CancelCommand
        {
            get;
            set;
        }

        public ICommand CheckChangedCommand
        {
            get;
            set;
        }
        public ICommand ScanChangedCommand
        {
            get;
            set;
        }

        public ICommand CroppingChangedCommand
        {
            get;
            set;
        }

        public ICommand ImageSettingChangedCommand
        {
            get;
            set;
        }

        public ICommand ResetCommand
        {
            get;
            set;
        }

        public ICommand ShowAiCaptureSettingCommand
        {
            get; set;
        }
        public ICommand HotkeyItemMouseDownCommand
        {
            get;
            set;
        }

        /// <summary>
        /// IsChangingHotKey and IsChangingCropp are plain auto-properties, so the view is not
        /// notified when they change.
        /// </summary>
        public bool IsChangingHotKey
        {
            get;
            set;
        }

        public bool IsChangingCropp
        {
            get;
            set;
        }
        
        /// <summary>
        /// Every property below follows one pattern: the setter stores the value and raises
        /// PropertyChanged with a literal name. That string must match the property name exactly,
        /// or bindings will not refresh.
        /// </summary>
        public Visibility IsImageSettingVisible
        {
            get
            {
                return isImageSettingVisible;
            }
            set
            {
                isImageSettingVisible = value;
                this.RaisePropertyChanged("IsImageSettingVisible");
            }
        }

        public Visibility IsScanVisible
        {
            get
            {
                return isScanVisible;
            }
            set
            {
                isScanVisible = value;
                this.RaisePropertyChanged("IsScanVisible");
            }
        }

        public Visibility IsCroppVisible
        {
            get
            {
                return isCroppVisible;
            }
            set
            {
                isCroppVisible = value;
                this.RaisePropertyChanged("IsCroppVisible");
            }
        }

        public Visibility IsEdgeRestoreVisible
        {
            get
            {
                return isEdgeRestoreVisible;
            }
            set
            {
                isEdgeRestoreVisible = value;
                this.RaisePropertyChanged("IsEdgeRestoreVisible");
            }
        }

        public Visibility IsAutoRotateVisible
        {
            get
            {
                return isAutoRotateVisible;
            }
            set
            {
                isAutoRotateVisible = value;
                this.RaisePropertyChanged("IsAutoRotateVisible");
            }
        }

        public Visibility IsTimingVisible
        {
            get
            {
                return isTimingVisible;
            }
            set
            {
                isTimingVisible = value;
                this.RaisePropertyChanged("IsTimingVisible");
            }
        }

        public Visibility IsLanguageVisible
        {
            get
            {
                return isLanguageVisible;
            }
            set
            {
                isLanguageVisible = value;
                this.RaisePropertyChanged("IsLanguageVisible");
            }
        }

        public Visibility IsBarcodeFormatVisible
        {
            get
            {
                return isBarcodeFormatVisible;
            }
            set
            {
                isBarcodeFormatVisible = value;
                this.RaisePropertyChanged("IsBarcodeFormatVisible");
            }
        }

        public Visibility IsBarcodeScanVisible
        {
            get
            {
                return isBarcodeScanVisible;
            }
            set
            {
                isBarcodeScanVisible = value;
                this.RaisePropertyChanged("IsBarcodeScanVisible");
            }
        }

        public Visibility IsRegionVisible
        {
            get
            {
                return isRegionVisible;
            }
            set
            {
                isRegionVisible = value;
                this.RaisePropertyChanged("IsRegionVisible");
            }

        }

        public Visibility IdentityFormatVisible
        {
            get
            {
                return identityFormatVisible;
            }
            set
            {
                identityFormatVisible = value;
                this.RaisePropertyChanged("IdentityFormatVisible");
            }
        }

        public Visibility IsEmailOptionVisible
        {
            get
            {
                return isEmailOptionVisible;
            }
            set
            {
                isEmailOptionVisible = value;
                this.RaisePropertyChanged("IsEmailOptionVisible");
            }
        }



        public Visibility IsAudioOptionVisible
        {
            get
            {
                return isAudioOptionVisible;
            }
            set
            {
                isAudioOptionVisible = value;
                this.RaisePropertyChanged("IsAudioOptionVisible");
            }
        }

        /// <summary>
        /// Raising the change here lets the view follow a selection set in code, including the null
        /// that ShowAiCaptureSetting assigns.
        /// </summary>
        public HotKeyModel CurrentHotKeyModel
        {
            get
            {
                return currentHotKeyModel;
            }
            set
            {
                currentHotKeyModel = value;
                this.RaisePropertyChanged("CurrentHotKeyModel");
            }
        }

        public ObservableCollection<HotKeyModel> HotKeyModels
        {
            get
            {
                return hotKeyModels;
            }
            // Assigning a new collection, or null, notifies bindings to switch to it; changes
            // inside the collection are reported by ObservableCollection itself.
            set
            {
                hotKeyModels = value;
                this.RaisePropertyChanged("HotKeyModels");
            }
        }

        public BaseNavigationViewModel BaseNavigation
        {
            get
            {
                return baseNavigation;
            }
            set
            {
                baseNavigation = value;
                this.RaisePropertyChanged("BaseNavigation");
            }
        }

        /// <summary>
        /// The string properties from here on are localized labels, assigned only in UpdateLanguage
        /// within this class.
        /// </summary>
        public string ResetText
        {
            get
            {
                return resetText;
            }
            set
            {
                resetText = value;
                this.RaisePropertyChanged("ResetText");
            }
        }

        public string ApplyText
        {
            get
            {
                return applyText;
            }
            set
            {
                applyText = value;
                this.RaisePropertyChanged("ApplyText");
            }
        }

        public string ConfirmText
        {
            get
            {
                return confirmText;
            }
            set
            {
                confirmText = value;
                this.RaisePropertyChanged("ConfirmText");
            }
        }

        public string CancelText
        {
            get
            {
                return cancelText;
            }
            set
            {
                cancelText = value;
                this.RaisePropertyChanged("CancelText");
            }
        }

        public string TypeText
        {
            get
            {
                return typeText;
            }
            set
            {
                typeText = value;
                this.RaisePropertyChanged("TypeText");
            }
        }

        public string AiCaptureText
        {
            get
            {
                return aiCaptureText;
            }
            set
            {
                aiCaptureText = value;
                this.RaisePropertyChanged("AiCaptureText");
            }
        }

        /// <summary>
        /// Holds a bool that bindings read directly rather than a Visibility like the panel
        /// switches above.
        /// </summary>
        public bool IsShowAiCapture
        {
            get 
            {
                return isShowAiCapture;
            }
            set
            {
                isShowAiCapture = value;
                this.RaisePropertyChanged("IsShowAiCapture");
            }
        }

        public string DuplicateDetectText
        {
            get
            {
                return duplicateDetectText;
            }
            set
            {
                duplicateDetectText = value;
                this.RaisePropertyChanged("DuplicateDetectText");
            }
        }

        public string DuplicateDetectNotesText
        {
            get
            {
                return duplicateDetectNotesText;
            }
            set
            {
                duplicateDetectNotesText = value;
                this.RaisePropertyChanged("DuplicateDetectNotesText");
            }
        }

        public bool IsTurnOnDuplicateDetect
        {
            get
            {
                return isTurnOnDuplicateDetect;
            }
            set
            {
                isTurnOnDuplicateDetect = value;
                this.RaisePropertyChanged("IsTurnOnDuplicateDetect");
            }
        }

        public bool IsTurnOnExposureDetect
        {
            get
            {
                return isTurnOnExposureDetect;
            }
            set
            {
                isTurnOnExposureDetect = value;
                this.RaisePropertyChanged("IsTurnOnExposureDetect");
            }
        }

        /// <summary>
        /// The property name is IsOpenAutoRoatate while its field is isOpenAutoRotate; the raised
        /// name follows the property, so XAML must bind to IsOpenAutoRoatate.
        /// </summary>
        public bool IsOpenAutoRoatate
        {
            get 
            { 
                return isOpenAutoRotate;
            }
            set
            {
                isOpenAutoRotate = value;
                this.RaisePropertyChanged("IsOpenAutoRoatate");
            }
        }

        public bool IsOpenBoundryDetect
        {
            get
            {
                return isOpenBoundryDetect;
            }
            set
            {
                isOpenBoundryDetect = value;
                this.RaisePropertyChanged("IsOpenBoundryDetect");
            }
        }

        /// <summary>
        /// HotkeyItemMouseDown resets this to false whenever a hotkey item is pressed.
        /// </summary>
        public bool IsCheckedAiCaptureSetting
        {
            get
            {
                return isCheckedAiCaptureSetting;
            }
            set
            {
                isCheckedAiCaptureSetting = value;
                this.RaisePropertyChanged("IsCheckedAiCaptureSetting");
            }
        }

        public string TurnOnExposureDetectText
        {
            get
            {
                return turnOnExposureDetectText;
            }
            set
            {
                turnOnExposureDetectText = value;
                this.RaisePropertyChanged("TurnOnExposureDetectText");
            }
        }

        public string TurnOnExposureDetectTooltipText
        {
            get
            {
                return turnOnExposureDetectTooltipText;
            }
            set
            {
                turnOnExposureDetectTooltipText = value;
                this.RaisePropertyChanged("TurnOnExposureDetectTooltipText");
            }
        }

        public string OpenAutoRotateTip
        {
            get
            {
                return openAutoRotateTip;
            }
            set
            {
                openAutoRotateTip = value;
                this.RaisePropertyChanged("OpenAutoRotateTip");
            }
        }

        public string OpenBoundryDetectTip
        {
            get
            {
                return openBoundryDetectTip;
            }
            set
            {
                openBoundryDetectTip = value;
                this.RaisePropertyChanged("OpenBoundryDetectTip");
            }
        }

        /// <summary>
        /// The label properties here set the field and notify in the same way as the others,
        /// despite their shorter getter layout.
        /// </summary>
        public string IsOpenBoundryDetectText
        {
            get { return isOpenBoundryDetectText; }
            set
            {
                isOpenBoundryDetectText = value;
                RaisePropertyChanged("IsOpenBoundryDetectText");
            }
        }

        public string IsOpenAutoRoatateText
        {
            get { return isOpenAutoRoatateText; }
            set
            {
                isOpenAutoRoatateText = value;
                RaisePropertyChanged("IsOpenAutoRoatateText");
            }
        }
        /// <summary>
        /// Nothing to set up here: every field gets its value from an initializer, a binding, or
        /// the service handlers.
        /// </summary>
        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            // Window events and list selection arrive as EventCommandParameter; the button
            // commands (apply, confirm, cancel, reset) take a plain object parameter.
            WinLoadedCommand = new DelegateCommand<EventCommandParameter>(HotKeySettingViewModelService.Loaded);
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(HotKeySettingViewModelService.WinClosing);
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(HotKeySettingViewModelService.MouseLeftButtonDown);
            HotKeyModelChangedCommand = new DelegateCommand<EventCommandParameter>(HotKeySettingViewModelService.ListSelectedChanged);
            ApplyCommand = new DelegateCommand<object>(HotKeySettingViewModelService.Apply);
            ConfirmCommand = new DelegateCommand<object>(HotKeySettingViewModelService.Confirm);
            CancelCommand = new DelegateCommand<object>(HotKeySettingViewModelService.Cancel);
            CheckChangedCommand = new DelegateCommand<EventCommandParameter>(HotKeySettingViewModelService.CheckChanged);
            CroppingChangedCommand = new DelegateCommand<EventCommandParameter>(HotKeySettingViewModelService.CroppingChanged);
            ScanChangedCommand= new DelegateCommand<EventCommandParameter>(HotKeySettingViewModelService.ScanChanged);
            ImageSettingChangedCommand = new DelegateCommand<EventCommandParameter>(HotKeySettingViewModelService.ImageSettingChanged);
            ResetCommand = new DelegateCommand<object>(HotKeySettingViewModelService.ResetCommand);
            // ShowAiCaptureSetting and HotkeyItemMouseDown are the only handlers kept in this
            // class; each resets one piece of state to let the other view take over.
            ShowAiCaptureSettingCommand = new DelegateCommand<EventCommandParameter>(ShowAiCaptureSetting);
            HotkeyItemMouseDownCommand = new DelegateCommand<EventCommandParameter>(HotkeyItemMouseDown);
        }

        private void HotkeyItemMouseDown(EventCommandParameter obj)
        {
            // Unchecks the AI capture setting so that choosing a hotkey item moves the view away
            // from it.
            IsCheckedAiCaptureSetting = false;
        }

        protected void ShowAiCaptureSetting(EventCommandParameter eventCommandParameter)
        {
            // Dropping the selection hides hotkey details while the AI capture settings are in
            // front.
            CurrentHotKeyModel = null;
        }

        protected override void RegisterLanguageHandle()
        {
            // Labels are filled once when language handling is registered, through the same method
            // that can be called again later.
            UpdateLanguage();
        }

        public void UpdateLanguage()
        {
            // Most labels come from CurrentModel.Package, while TypeText and the hotkey names are
            // read from CurrentPackage.
            var lanDic = LanguageHelper.CurrentModel.Package;
            this.Title = lanDic["Key_Setting_Title"];
            this.ResetText = lanDic[GenericKey.Key_HotkeySetting_Reset];
            this.ApplyText = lanDic["BENAPPLYKEY"];
            this.ConfirmText = lanDic["Key_WaterMark_Ok"];
            this.CancelText = lanDic["Key_Common_Cancel"];
            this.TypeText = LanguageHelper.CurrentPackage["Key_HotKeyType"];
            // HotKeyModels can be set to null through its setter, so the rename loop checks first;
            // each entry's Name is looked up by its KeyName.
            if (hotKeyModels != null)
            {
                foreach (HotKeyModel item in hotKeyModels)
                {
                    item.Name = LanguageHelper.CurrentPackage[item.KeyName];
                }
            }
            // Only this label gets the literal "AI " prefix; the rest of the text comes from the
            // package.
            AiCaptureText = "AI " + lanDic["Key_Navigation_Photo"];
            DuplicateDetectText = lanDic["Key_Navigation_DuplicateDetect"];
            DuplicateDetectNotesText = lanDic["Key_Navigation_DuplicateDetectNotes"];
            TurnOnExposureDetectText = lanDic["Key_AiCapture_ExposureDetect"];
            TurnOnExposureDetectTooltipText = lanDic["Key_AiCapture_ExposureDetect_Tooltip"];
            IsOpenAutoRoatateText = lanDic["Key_IsOpenAutoRoatateText"];
            IsOpenBoundryDetectText = lanDic["Key_IsOpenBoundryDetectText"];
            OpenAutoRotateTip = lanDic["Key_OpenAutoRotateTip"];
            OpenBoundryDetectTip = lanDic["Key_OpenBoundryDetectTip"];
        }
    }
}
