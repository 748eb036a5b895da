using SoltaRix.Models.Services;

namespace SoltaRix.Services.SubCamera
{
    /// <summary>
    /// The sub camera's picture taken with a capture: a Before... call names its file, AfterCapture
    /// finishes it.
    /// </summary>
    public interface ISubCameraCapture
    {
        void BeforeSingleCapture(ServiceModel serviceModel);

        void BeforeSingleCaptureWhenOutputExcelJPG(ServiceModel serviceModel);

        void BeforeMultiCapture(ServiceModel serviceModel);

        void AfterCapture(ServiceModel serviceModel);
    }
}
