/*
 * Maps navigation enum values to navigation view models and restores previously chosen options in
 * settings lists. GetNavigationViewByEnum mostly hands back view models held by ViewModelLocator,
 * while CreateNavigationByEnum builds new ones. IsConfigByNavigationEnum and the many Get…ByKey
 * methods read stored values through LastSettingHelper. Each Get…ByKey method returns the
 * collection item matching the stored value and falls back to the first item.
 * DeleteImageFormWaitProcess removes deleted paths from a pending-path list and a pending-work
 * dictionary.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.Visualizer;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.NavigationBar;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Every member is static and the class keeps no fields, so each call depends only on its
    /// arguments, ViewModelLocator and the values LastSettingHelper returns.
    /// </summary>
    public class NavigationHelper
    {


        /// <summary>
        /// Returns the view model that ViewModelLocator exposes for the given enum, so callers
        /// reach the locator's objects rather than creating their own; OCR is the one case that
        /// builds a new object.
        /// </summary>
        public static BaseNavigationViewModel GetNavigationViewByEnum(NavigationEnum navigation)
        {

            switch (navigation)
            {
                case NavigationEnum.Photo:
                    return ViewModelLocator.GetInstance().PhotoNavigationViewModel;
                case NavigationEnum.Document:
                    return ViewModelLocator.GetInstance().DocumentNavigationViewModel;
                case NavigationEnum.Video:
                    return ViewModelLocator.GetInstance().VideoNavigationViewModel;
                case NavigationEnum.Photocopy:
                    return ViewModelLocator.GetInstance().PhotocopyNavigationViewModel;
                case NavigationEnum.Email:
                    return ViewModelLocator.GetInstance().EmailNavigationViewModel;
                case NavigationEnum.Barcode:
                    return ViewModelLocator.GetInstance().BarcodeNavigationViewModel;
                case NavigationEnum.IDCard:
                    return ViewModelLocator.GetInstance().IdCardNavigationViewModel;
                case NavigationEnum.Book:
                    return ViewModelLocator.GetInstance().BookNavigtionViewModel;
                case NavigationEnum.HotKey:
                    return ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
                case NavigationEnum.IDDocument:
                    return ViewModelLocator.GetInstance().IDDocumentNavigationViewModel;
                case NavigationEnum.OCR:
                    // A fresh OCRNavigationViewModel is created on every call, so anything set on
                    // one returned instance is not seen by the next call.
                    return new OCRNavigationViewModel();
                case NavigationEnum.Visualizer:
                    return ViewModelLocator.GetInstance().VisualizerNavigationViewModel;
                case NavigationEnum.Healper:
                    return ViewModelLocator.GetInstance().HealperViewModel;
                case NavigationEnum.STR:
                    return ViewModelLocator.GetInstance().sTRNavigationViewModel;
                case NavigationEnum.ADVERT:
                    return ViewModelLocator.GetInstance().AdvertViewModel;
                case NavigationEnum.Visitor:
                    return ViewModelLocator.GetInstance().VisitorViewModel;
                case NavigationEnum.Translator:
                    return ViewModelLocator.GetInstance().TranslatorViewModel;
                // Any enum value without a case, including future additions, yields null, so
                // callers must check the result before use.
                default:
                    return null;
            }

        }

        /// <summary>
        /// Keys are built from the enum's name plus a suffix, e.g. Photo gives "Photo_Type_Key" and
        /// "Photo_IsVisible_Key". The result is true only when the stored type equals the argument
        /// and the stored visibility is exactly 1; a visibility of 0 or any other number gives
        /// false.
        /// </summary>
        public static bool IsConfigByNavigationEnum(NavigationEnum navigationEnum)
        {
            if (
                LastSettingHelper.ReadValue<NavigationEnum>(navigationEnum + "_Type_Key") == navigationEnum
                && LastSettingHelper.ReadValue<int>(navigationEnum + "_IsVisible_Key") == 1)
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// Always constructs new instances and covers only ten values, Photo through IDDocument.
        /// OCR, Visualizer, Healper, STR, ADVERT, Visitor and Translator return null here, even
        /// though GetNavigationViewByEnum handles them.
        /// </summary>
        public static BaseNavigationViewModel CreateNavigationByEnum(NavigationEnum navigation)
        {
            switch (navigation)
            {
                case NavigationEnum.Photo:
                    return new PhotoNavigationViewModel();
                case NavigationEnum.Document:
                    return new DocumentNavigationViewModel();
                case NavigationEnum.Video:
                    return new VideoNavigationViewModel();
                case NavigationEnum.Photocopy:
                    return new PhotocopyNavigationViewModel();
                case NavigationEnum.Email:
                    return new EmailNavigationViewModel();
                case NavigationEnum.Barcode:
                    return new BarcodeNavigationViewModel();
                case NavigationEnum.IDCard:
                    return new IdCardNavigationViewModel();
                case NavigationEnum.Book:
                    return new BookNavigationViewModel();
                case NavigationEnum.HotKey:
                    return new HotKeyNavigationViewModel();
                case NavigationEnum.IDDocument:
                    return new IDDocumentNavigationViewModel();
                default:
                    return null;
            }
        }


        /// <summary>
        /// Reads the ScanEnum stored under lastSettingKey and returns the first option whose
        /// ScanMode equals it. If the stored value matches no option, for instance because that
        /// mode is absent from this list, the first option is returned. An empty collection gives
        /// null, and a null collection makes FirstOrDefault throw ArgumentNullException.
        /// </summary>
        public static ScanOptionModel GetScanOptionByKey(ObservableCollection<ScanOptionModel> scanObc, string lastSettingKey)
        {
            var lastSettingValue = LastSettingHelper.ReadValue<ScanEnum>(lastSettingKey);

            var item = scanObc.FirstOrDefault(x => x.ScanMode == lastSettingValue);

            if (item != null)
            {
                return item;
            }

            else
            {
                return scanObc.FirstOrDefault();
            }
        }

        /// <summary>
        /// Same lookup and fallback as GetScanOptionByKey, matching the stored FaceDectEnum against
        /// FaceDectType.
        /// </summary>
        public static VisitorFaceDectModel GetFaceDectByKey(ObservableCollection<VisitorFaceDectModel> timingObc, string lastSettingKey)
        {
            var lastSettingValue = LastSettingHelper.ReadValue<FaceDectEnum>(lastSettingKey);

            var item = timingObc.FirstOrDefault(x => x.FaceDectType == lastSettingValue);

            if (item != null)
            {
                return item;
            }

            else
            {
                return timingObc.FirstOrDefault();
            }
        }

        /// <summary>
        /// Same lookup and fallback, matching the stored VisitorCollectEnum against
        /// VisitorCollectType.
        /// </summary>
        public static VisitorCollectOptionModel GetVisitorCollectByKey(ObservableCollection<VisitorCollectOptionModel> timingObc, string lastSettingKey)
        {
            var lastSettingValue = LastSettingHelper.ReadValue<VisitorCollectEnum>(lastSettingKey);

            var item = timingObc.FirstOrDefault(x => x.VisitorCollectType == lastSettingValue);

            if (item != null)
            {
                return item;
            }

            else
            {
                return timingObc.FirstOrDefault();
            }
        }

        /// <summary>
        /// Same lookup and fallback, matching the stored TimingEnum against TimingMode.
        /// </summary>
        public static TimingOptionModel GetTimmingOptionByKey(ObservableCollection<TimingOptionModel> timingObc, string lastSettingKey)
        {
            var lastSettingValue = LastSettingHelper.ReadValue<TimingEnum>(lastSettingKey);

            var item = timingObc.FirstOrDefault(x => x.TimingMode == lastSettingValue);

            if (item != null)
            {
                return item;
            }

            else
            {
                return timingObc.FirstOrDefault();
            }
        }

        /// <summary>
        /// Unlike the other lookups, this reads nothing from LastSettingHelper. The string argument
        /// itself is compared with DisplayName, so the caller must pass the stored display name,
        /// not a setting key.
        /// </summary>
        public static LanguageOptionModel GetLanguageOptionByKey(ObservableCollection<LanguageOptionModel> languageObc, string lastSettingKey)
        {
            var item = languageObc.FirstOrDefault(x => x.DisplayName == lastSettingKey);

            if (item != null)
            {
                return item;
            }

            else
            {
                // When the name is not found, this entry is preferred as the default. String ==
                // compares ordinally and case-sensitively, so the name must match exactly; if it
                // is absent, the first item is used, and an empty list gives null.
                var itemDefault = languageObc.FirstOrDefault(x => x.DisplayName == "Simplified chinese+English");

                if (itemDefault != null)
                {
                    return itemDefault;
                }

                else
                {
                    return languageObc.FirstOrDefault();
                }
            }
        }

        public static TranslatorDictionaryOptionModel GetDictionaryOptionModelByKey(ObservableCollection<TranslatorDictionaryOptionModel> optionModels, string key)
        {
            // ReadValue sits inside the lambda, so it runs once for every item examined until a
            // match is found, rather than once before the search.
            var option = optionModels.FirstOrDefault(x => x.TranslatorDictionary == LastSettingHelper.ReadValue<TranslatorDictionaryEnum>(key));

            if (option != null)
            {
                return option;
            }

            return optionModels.FirstOrDefault();
        }

        public static TranslatorPreviewOptionModel GetPreViewOptionModelByKey(ObservableCollection<TranslatorPreviewOptionModel> optionModels, string key)
        {
            // Same per-item ReadValue lookup, matching TranslatorPreviewEnum, with a first-item
            // fallback.
            var option = optionModels.FirstOrDefault(x => x.TranslatorPreviewModel == LastSettingHelper.ReadValue<TranslatorPreviewEnum>(key));

            if (option != null)
            {
                return option;
            }

            return optionModels.FirstOrDefault();
        }

        public static SelectWordOptionModel GetTransSelectWordModelByKey(ObservableCollection<SelectWordOptionModel> selects, string key)
        {
            // Same per-item ReadValue lookup, matching SelectWordEnum, with a first-item fallback.
            var option = selects.FirstOrDefault(x => x.SelectWordModel == LastSettingHelper.ReadValue<SelectWordEnum>(key));

            if (option != null)
            {
                return option;
            }

            return selects.FirstOrDefault();
        }

        public static RegionOptionModel GetRegionOptionByKey(ObservableCollection<RegionOptionModel> regionObc, string lastSetting)
        {
            // Same per-item ReadValue pattern, here for RegionEnum.
            var item = regionObc.FirstOrDefault(x => x.RegionMode == LastSettingHelper.ReadValue<RegionEnum>(lastSetting));

            if (item != null)
            {
                return item;
            }

            else
            {
                return regionObc.FirstOrDefault();
            }
        }

        public static IDCardTypeOptionModel GetIDCardTypeOptionByKey(ObservableCollection<IDCardTypeOptionModel> iDCardTypeObc, string lastSetting)
        {
            // Same per-item ReadValue pattern, here for IDCardTypeEnum.
            var item = iDCardTypeObc.FirstOrDefault(x => x.IDCardTypeMode == LastSettingHelper.ReadValue<IDCardTypeEnum>(lastSetting));

            if (item != null)
            {
                return item;
            }

            else
            {
                return iDCardTypeObc.FirstOrDefault();
            }
        }

        public static OutputFormatOptionModel GetOutputOptionByKey(ObservableCollection<OutputFormatOptionModel> outputObc, string lastSetting)
        {
            // Stored OutputFormatEnum, matched against OutputFormatMode, with a first-item
            // fallback.
            var lastSettingValue = LastSettingHelper.ReadValue<OutputFormatEnum>(lastSetting);

            var item = outputObc.FirstOrDefault(x => x.OutputFormatMode == lastSettingValue);

            if (item != null)
            {
                return item;
            }

            else
            {
                return outputObc.FirstOrDefault();
            }
        }

        public static RecordRateModel GetRecordRateByKey(ObservableCollection<RecordRateModel> recordRates, string lastSetting)
        {
            // RecordRateEnum is qualified with Enums.VP because that namespace is not imported at
            // the top of the file.
            var lastSettingValue = LastSettingHelper.ReadValue<Enums.VP.RecordRateEnum>(lastSetting);

            var item = recordRates.FirstOrDefault(x => x.RateEnum == lastSettingValue);

            if (item != null)
            {
                return item;
            }

            else
            {
                return recordRates.FirstOrDefault();
            }
        }

        public static NameFormatOptionModel GetNameFormatOptionByKey(ObservableCollection<NameFormatOptionModel> nameFormatObc, string lastSetting)
        {
            // Stored NameFormatEnum, matched against NameFormatMode, with a first-item fallback.
            var lastSettingValue = LastSettingHelper.ReadValue<NameFormatEnum>(lastSetting);

            var item = nameFormatObc.FirstOrDefault(x => x.NameFormatMode == lastSettingValue);

            if (item != null)
            {
                return item;
            }

            else
            {
                return nameFormatObc.FirstOrDefault();
            }
        }

        public static ImageSettingOptionModel GetImageSettingOptionByKey(ObservableCollection<ImageSettingOptionModel> imageSettingObc, string lastSetting)
        {
            // Stored ImageSettingEnum, matched against ImageSettingMode, with a first-item
            // fallback.
            var lastSettingValue = LastSettingHelper.ReadValue<ImageSettingEnum>(lastSetting);

            var item = imageSettingObc.FirstOrDefault(x => x.ImageSettingMode == lastSettingValue);

            if (item != null)
            {
                return item;
            }

            else
            {
                return imageSettingObc.FirstOrDefault();
            }
        }

        public static CroppingOptionModel GetCroppingOptionByKey(ObservableCollection<CroppingOptionModel> croppingOptionModels, string lastSetting)
        {
           // Stored CroppingEnum, matched against CroppingMode, with a first-item fallback.
           var lastSettingValue =  LastSettingHelper.ReadValue<CroppingEnum>(lastSetting);

          var item= croppingOptionModels.FirstOrDefault(x=>x.CroppingMode==lastSettingValue);

          if (item != null)
          {
              return item;
          }

          else
          {
              return croppingOptionModels.FirstOrDefault();
          }
        }


        /// <summary>
        /// For each deleted path, removes the first equal entry from waitProcessPath and the first
        /// waitData key whose SrcPath equals it. Example: deleteList ["a.jpg"] with waitProcessPath
        /// ["a.jpg","b.jpg"] leaves ["b.jpg"]. Only one occurrence per collection is removed for
        /// each entry in deleteList, and paths that are not pending are skipped.
        /// </summary>
        public static void DeleteImageFormWaitProcess<T>(List<string> deleteList,List<string> waitProcessPath,Dictionary<ServiceModel,T> waitData)
        {
            foreach (var path in deleteList)
            {
                // FirstOrDefault gives null when the path is not pending, and the null check below
                // then skips the Remove call.
                var findPath = waitProcessPath.FirstOrDefault(x => x == path);

                if (findPath != null)
                {
                    waitProcessPath.Remove(findPath);
                }

                // Keys are matched by SrcPath rather than by dictionary key equality. The search
                // over Keys finishes before Remove runs, so the dictionary is never modified while
                // it is being enumerated.
                var service = waitData.Keys.FirstOrDefault(x => x.SrcPath == path);

                if (service != null)
                {
                    waitData.Remove(service);
                }
                
            }
        }
    }
}
