using LanleVel.MVVM.Framework;
using System.Windows;

namespace SoltaRix.VisualizerTool.ViewModels
{
    /// <summary>
    /// View model of the login dialog shown before a network camera is opened with credentials
    /// other than the last saved ones: the user must type the camera's user name and password.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        private string userName;
        private string password;

        /// <summary>
        /// win is not used (DeviceListOps passes null): Confirm closes the login window it is
        /// given. With isFillUserName the camera's user name is filled in, so only the password has
        /// to be typed.
        /// </summary>
        public LoginViewModel(Window win, bool isFillUserName, string userName, string password, string macAddress)
        {
            this.userName = userName;
            this.password = password;
            this.MacAddress = macAddress;
            this.UserName = isFillUserName ? userName : "";
        }

        private string inputUserName;
        public string UserName
        {
            get
            {
                return inputUserName;
            }
            set
            {
                inputUserName = value;
                RaisePropertyChanged("UserName");
            }
        }

        private string macAddress;
        public string MacAddress
        {
            get
            {
                return macAddress;
            }
            set
            {
                macAddress = value;
                RaisePropertyChanged("MacAddress");
            }
        }

        /// <summary>
        /// Closes the dialog with true when the typed user name and password are the camera's;
        /// otherwise the dialog stays open.
        /// </summary>
        public void Confirm(Window loginWin, string inputPassword)
        {
            if (UserName == userName && inputPassword == password)
            {
                loginWin.DialogResult = true;
            }
        }
    }
}
