/*
 * Builds the language choices for this variant from full language packages or from names only,
 * depending on isGetData. It keeps just the eleven keys in its fixed list, in source order.
 */
using SoltaRix.Moodels;
using System.Collections.Generic;

namespace SoltaRix.Services.HeaderBar
{
    public class IRISLanguage : ILanguageFilter
    {
        public System.Collections.Generic.ICollection<LanguageItemModel> GetLanguageCollection(bool isGetData)
        {
            ICollection<LanguageItemModel> result = new List<LanguageItemModel>();
            var list = isGetData ? LanleVel.MVVM.Framework.LanguageHelper.ReadLanguagePackage() : LanleVel.MVVM.Framework.LanguageHelper.ReadLanguageNameWithOutData();
            foreach (var item in list)
            {
                // Compared with AvailableLanguage, this set adds "nl-nl" and "ko-kr" and leaves
                // out "ja-jp", "dutch-du" and "ru-ru". Matching is exact.
                if (item.Key == "zh-tw" || item.Key == "zh-cn" || item.Key == "en-us" || item.Key == "nl-nl"
                    || item.Key == "de-de" || item.Key == "fr-fr" || item.Key == "it-it" || item.Key == "es-es"
                     || item.Key == "pl-pl" || item.Key == "pt-pt" || item.Key == "ko-kr")
                {
                    result.Add(new SoltaRix.Moodels.LanguageItemModel(item.Key, item.Name));
                }
            }
            return result;
        }
    }

}
