/*
 * Returns every language that LanguageHelper reports, with no key filtering, copying each entry's
 * Key and Name into a new LanguageItemModel. isGetData chooses between reading full packages and
 * reading names only.
 */
using SoltaRix.Moodels;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Services.HeaderBar
{
    public class NormalLanguage : ILanguageFilter
    {
        public System.Collections.Generic.ICollection<LanguageItemModel> GetLanguageCollection(bool isGetData)
        {
            System.Collections.Generic.ICollection<LanguageItemModel> result = new System.Collections.Generic.List<LanguageItemModel>();
            var list = isGetData ? LanleVel.MVVM.Framework.LanguageHelper.ReadLanguagePackage() : LanleVel.MVVM.Framework.LanguageHelper.ReadLanguageNameWithOutData();
            foreach (var item in list)
            {
                result.Add(new LanguageItemModel(item.Key, item.Name));

            }
            return result;
        }
    }
}
