/*
 * Executes a navigation action with navigation, toolbar and service parameters. CanExcuteAction
 * takes no arguments and returns whether the action can run.
 */
using SoltaRix.Enums;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;

namespace SoltaRix.Services.Navigation
{
    public interface IFunction
    {
        void ExcuteAction(NavigationEnum navigaionEunm,
            NavigationParameterModel navigationParameter,
            ToolBarParameterModel toolBarParameter,
            ServiceModel service);

        bool CanExcuteAction();
    }
}
