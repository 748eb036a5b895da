/*
 * Builds the list for a language selector by reading either full language packages or only their
 * names from LanguageHelper, and keeps only entries whose Key is one of twelve fixed keys. Each
 * call returns a new list in source order.
 */
using SoltaRix.Helpers;
using SoltaRix.Moodels;
using LanleVel.MVVM.Framework;
using System.Collections.Generic;

namespace SoltaRix.Services.HeaderBar
{
    public class AvailableLanguage : ILanguageFilter
    {
        public System.Collections.Generic.ICollection<LanguageItemModel> GetLanguageCollection(bool isGetData)
        {
            ICollection<LanguageItemModel> result = new List<LanguageItemModel>();
            var list = isGetData ? LanleVel.MVVM.Framework.LanguageHelper.ReadLanguagePackage() : LanleVel.MVVM.Framework.LanguageHelper.ReadLanguageNameWithOutData();
            foreach (var item in list)
            {
                // Keys are compared exactly and case-sensitively, so an entry such as "EN-US" is
                // dropped.
                if (item.Key == "zh-tw" || item.Key == "zh-cn" || item.Key == "ja-jp" || item.Key == "pl-pl" || item.Key == "en-us"
                    || item.Key == "dutch-du" || item.Key == "de-de" || item.Key == "fr-fr" || item.Key == "it-it" || item.Key == "es-es"
                    || item.Key == "pt-pt" || item.Key == "ru-ru")
                {
                    result.Add(new LanguageItemModel(item.Key, item.Name));
                }
            }
            return result;
        }
    }

}
