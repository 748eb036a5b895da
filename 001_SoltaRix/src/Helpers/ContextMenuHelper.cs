using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using LanleVel.MVVM.Framework;
using SoltaRix.Models;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Builds option menus from the "Name:Key;Name:Key;" strings of the software settings, e.g.
    /// "Automatic:Key_Cropping_Automatic;None:Key_Cropping_NoCropping;". Name is a member of the
    /// option's enum, Key its language key (it may be empty, as in "BMP:;").
    /// </summary>
    public static class ContextMenuHelper
    {
        /// <summary>
        /// One TModel per entry, in the order of the string, with its TEnum property set to the
        /// entry's member. Entries whose name is no member of TEnum are left out.
        /// </summary>
        public static ObservableCollection<TModel> GetContextMenuCollection<TModel, TEnum>(string collection)
            where TModel : BaseOptionModel, new()
            where TEnum : struct
        {
            var result = new ObservableCollection<TModel>();
            if (string.IsNullOrEmpty(collection))
            {
                return result;
            }
            // The option model has exactly one property of the enum's type, named after the option
            // (CroppingMode, FaceDectType, SelectWordModel ...).
            PropertyInfo modeProperty = typeof(TModel).GetProperties().FirstOrDefault(p => p.PropertyType == typeof(TEnum) && p.CanWrite);
            foreach (string entry in collection.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split(':');
                TEnum mode;
                if (!Enum.TryParse(parts[0].Trim(), out mode) || !Enum.IsDefined(typeof(TEnum), mode))
                {
                    continue;
                }
                string key = parts.Length > 1 ? parts[1].Trim() : string.Empty;
                var model = new TModel { DisplayKey = key };
                string text;
                model.DisplayName = !string.IsNullOrEmpty(key) && LanguageHelper.CurrentPackage.TryGetValue(key, out text) ? text : mode.ToString();
                modeProperty?.SetValue(model, mode, null);
                result.Add(model);
            }
            return result;
        }
    }
}
