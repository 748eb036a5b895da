/*
 * Fills in display names for OCR option models and chooses which option to preselect from saved
 * settings. UpdateOptionDisplayName prefers localized text looked up by DisplayKey and otherwise
 * uses the enum name of the option's mode. Each GetXOptionByKey turns a saved setting into an enum
 * through LastSettingHelper and returns the first option with that mode. If nothing matches it
 * returns the collection's first item, or null when the collection is empty. The language lookup
 * compares display names directly and tries one fixed default name before falling back.
 */
using System.Collections.Generic;
using System.Linq;
using SoltaRix.Models;
using SoltaRix.OCR.Models;
using SoltaRix.OCR.Models.FolderView;
using SoltaRix.OCR.Models.Operation;
using SoltaRix.OCR.Enums;
using LanleVel.MVVM.Framework;
using SoltaRix.Helpers;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace SoltaRix.OCR.Helpers
{
    public class OCRContextMenuHelper
    {
        public static void UpdateOptionDisplayName(IEnumerable<OCRBaseOptionModel> items)
        {
            foreach (var item in items)
            {
                // A non-empty DisplayKey wins: the localized text becomes DisplayName and the type
                // checks below are skipped for this item.
                if (!string.IsNullOrEmpty(item.DisplayKey))
                {
                    item.DisplayName = LanguageHelper.CurrentPackage[item.DisplayKey];
                    continue;
                }

                // Without a key the name is the mode enum's ToString, so the raw member name is
                // shown unlocalized; option types not listed here keep whatever DisplayName they
                // already had.
                if (item is OCROutputFormatOptionModel)
                {
                    item.DisplayName = (item as OCROutputFormatOptionModel).OutputFormatMode.ToString();
                }
                else if (item is OCRCompressionOptionModel)
                {
                    item.DisplayName = (item as OCRCompressionOptionModel).CompressionType.ToString();
                }
                else if (item is OCRCroppingOptionModel)
                {
                    item.DisplayName = (item as OCRCroppingOptionModel).CroppingMode.ToString();
                }
                else if (item is OCRImageSettingOptionModel)
                {
                    item.DisplayName = (item as OCRImageSettingOptionModel).ImageSettingMode.ToString();
                }
                else if (item is OCRNameFormatOptionModel)
                {
                    item.DisplayName = (item as OCRNameFormatOptionModel).NameFormatMode.ToString();
                }
            }
        }

        public static OCRLanguageOptionModel GetLanguageOptionByKey(ObservableCollection<OCRLanguageOptionModel> languageObc, string lastSettingKey)
        {
            // Language options are matched on DisplayName, not on an enum, so the saved key must
            // equal the shown text exactly under case-sensitive ordinal comparison.
            var value = languageObc.FirstOrDefault(x => x.DisplayName == lastSettingKey);
            if (null != value)
            {
                return value;
            }

            // The second choice is this fixed display name; if no item carries it, the first item
            // is used.
            var secondValue = languageObc.FirstOrDefault(x => x.DisplayName == "Simplified chinese+English");
            if (null != secondValue)
            {
                return secondValue;
            }

            return languageObc.FirstOrDefault();
        }

        public static OCROutputFormatOptionModel GetOutputOptionByKey(ObservableCollection<OCROutputFormatOptionModel> outputObc, string lastSetting)
        {
            // The first option whose mode equals the saved enum value is picked, so duplicates of
            // a mode after the first are never chosen.
            var lastSettingValue = LastSettingHelper.ReadValue<OCROutputFormatEnum>(lastSetting);
            var value = outputObc.FirstOrDefault(x => x.OutputFormatMode == lastSettingValue);
            if (null != value)
            {
                return value;
            }

            return outputObc.FirstOrDefault();
        }

        public static OCRNameFormatOptionModel GetNameFormatOptionByKey(ObservableCollection<OCRNameFormatOptionModel> nameFormatObc, string lastSetting)
        {
            // Same lookup as the output format: saved enum first, then the first item, then null
            // for an empty collection.
            var lastSettingValue = LastSettingHelper.ReadValue<OCRNameFormatEnum>(lastSetting);
            var value = nameFormatObc.FirstOrDefault(x => x.NameFormatMode == lastSettingValue);
            if (null != value)
            {
                return value;
            }

            return nameFormatObc.FirstOrDefault();
        }

        public static OCRImageSettingOptionModel GetImageSettingOptionByKey(ObservableCollection<OCRImageSettingOptionModel> imageSettingObc, string lastSetting)
        {
            // Same lookup pattern, keyed on ImageSettingMode.
            var lastSettingValue = LastSettingHelper.ReadValue<OCRImageSettingEnum>(lastSetting);
            var value = imageSettingObc.FirstOrDefault(x => x.ImageSettingMode == lastSettingValue);
            if (null != value)
            {
                return value;
            }

            return imageSettingObc.FirstOrDefault();
        }

        public static OCRCroppingOptionModel GetCroppingOptionByKey(ObservableCollection<OCRCroppingOptionModel> croppingOptionModels, string lastSetting)
        {
            // Same lookup pattern, keyed on CroppingMode.
            var lastSettingValue = LastSettingHelper.ReadValue<OCRCroppingEnum>(lastSetting);
            var value = croppingOptionModels.FirstOrDefault(x => x.CroppingMode == lastSettingValue);
            if (null != value)
            {
                return value;
            }

            return croppingOptionModels.FirstOrDefault();
        }

        /// <summary>
        /// Internal, unlike the public lookups above, so only this assembly can call it; the lookup
        /// follows the same saved-value-then-first-item rule.
        /// </summary>
        internal static OCRCompressionOptionModel GetCompressOptionByKey(ObservableCollection<OCRCompressionOptionModel> compressionScaleOptionModels, string lastSetting)
        {
            var lastSettingValue = LastSettingHelper.ReadValue<OCRCompressionEnum>(lastSetting);
            var value = compressionScaleOptionModels.FirstOrDefault(x => x.CompressionType == lastSettingValue);
            if (null != value)
            {
                return value;
            }

            return compressionScaleOptionModels.FirstOrDefault();
        }
    }
}
