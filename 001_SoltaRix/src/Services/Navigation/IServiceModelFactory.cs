using SoltaRix.Enums;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Builds the ServiceModel of one processing job and fills its crop rectangles.
    /// </summary>
    public interface IServiceModelFactory
    {
        ServiceModel CreateServiceModel(NavigationEnum navigaionEunm, NavigationParameterModel navigationParameter, ToolBarParameterModel toolBarParameter, string srcPath = "");

        void SetCroppingRect(ServiceModel serviceModel);

        /// <summary>
        /// isSuccess is false when the sub camera reported no rectangle.
        /// </summary>
        void SetSubCroppingRect(ServiceModel serviceModel, bool IsNeedCroping, ref bool isSuccess);
    }
}
