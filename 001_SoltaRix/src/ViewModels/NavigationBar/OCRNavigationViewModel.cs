/*
 * A minimal OCR navigation view model: it sets Navigation to OCR, adds the OfficeModel group type,
 * and uses a fixed "OCR" title that is not taken from any language package. Its capture hooks do
 * nothing, and BeforeCapture and CaptureM always return true, so this bar never blocks a capture.
 */
using SoltaRix.Enums;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using System.Collections.Generic;

namespace SoltaRix.ViewModels.NavigationBar
{
    public class OCRNavigationViewModel : BaseNavigationViewModel
    {
        #region Overide
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
        }

        public override bool BeforeCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            return true;
        }

        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            return true;
        }
        #endregion

        protected override void InitializedAttribute()
        {
            this.Navigation = NavigationEnum.OCR;
            this.GroupTypes.Add(NavigationGroupType.OfficeModel);
        }

        protected override void InitializedCommand()
        {
        }

        protected override void RegisterLanguageHandle()
        {
            this.Title = "OCR";
        }
    }
}
