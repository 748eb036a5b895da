/*
 * Contract for getting the LanguageItemModel list, controlled by an isGetData flag.
 */
using System.Collections.Generic;
using SoltaRix.Moodels;

namespace SoltaRix.Services.HeaderBar
{
    public interface ILanguageFilter
    {
        ICollection<LanguageItemModel> GetLanguageCollection(bool isGetData);
    }
}
