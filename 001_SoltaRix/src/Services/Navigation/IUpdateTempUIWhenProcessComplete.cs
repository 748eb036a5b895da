using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;

namespace SoltaRix.Services.Navigation
{
    public interface IUpdateTempUIWhenProcessComplete
    {
        /// <summary>
        /// Shows the result of a finished job on its page of the temp-file list.
        /// </summary>
        void UpdateTempUi(BasePageModel page, ServiceModel service, string processPath);
    }
}
