using SoltaRix.ViewModels;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Decides whether the Book mode is offered, from the IsCheckBookButton setting.
    /// </summary>
    public static class BookBottonHelper
    {
        /// <summary>
        /// IsCheckBookButton 0: never; 1: always; any other value (2 by default): only while the
        /// current device is a book device or has a key button.
        /// </summary>
        public static bool CheckBookButton()
        {
            switch (App.SoftwareModel.IsCheckBookButton)
            {
                case 0:
                    return false;
                case 1:
                    return true;
                default:
                    var videoManagerVm = ViewModelLocator.GetInstance().VideoManagerViewModel;
                    return videoManagerVm != null && ((videoManagerVm.MainDeviceScene != null && videoManagerVm.MainDeviceScene.IsHaveBookDevice) || videoManagerVm.IsHasKeyButton);
            }
        }
    }
}
