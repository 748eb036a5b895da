/*
 * Holds the state shown by the software update dialog, driven through a single stage number. Each
 * time StepModel is assigned, its setter rewrites every button text, version line, image
 * visibility and progress value for that stage in one pass, building the version lines from
 * VersionStr and VersionNewStr. All other properties store their value and raise PropertyChanged
 * so the bound view refreshes. Window events and button clicks are forwarded as commands to
 * UpdateService handlers. RegisterLanguageHandle fills the initial localized labels, which the
 * next StepModel assignment overwrites.
 */
using System.Windows.Input;
using SoltaRix.ViewModels.Services.SubWindows;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.SubWindows {
    public class UpdateViewModel:BaseViewModel {
        /// <summary>
        /// VersionStr and VersionNewStr are plain fields that raise no change notification and are
        /// read only inside the StepModel setter, so they must be set before StepModel for the
        /// version lines to include them.
        /// </summary>
        public string VersionStr="";//当前软件版本
        public string VersionNewStr = "";//软件新版本

        #region 字段
        /// <summary>
        /// Backing fields for the bound properties; every StepModel assignment rewrites most of
        /// them as a group, so values set here show only until the first stage change.
        /// </summary>
        private string btnOKText = "";
        private string btnUpdateText = "";
        private string appText = "";
        private string versionText = "";
        private string versionNewText="";
        /// <summary>
        /// Image paths in the WPF pack form "/assembly;component/...", exposed through ImgPath and
        /// ImgPathDisconnect; no stage case changes them.
        /// </summary>
        private string imgPath="/SoltaRix;component\\Resouces\\imgs\\Main\\Barcoding.gif";
        private string imgPathDisconnect="/SoltaRix;component\\Resouces\\imgs\\Main\\Bisconnection.jpg";
        /// <summary>
        /// Visibility fields without an initializer start at the enum's zero value, Visible, so
        /// these elements show until StepModel is first set; imgDisconnectVisibility starts
        /// Collapsed instead.
        /// </summary>
        private System.Windows.Visibility btnOKVisibility;
        private System.Windows.Visibility btnUpdateVisibility;
        private int progressBarRate;
        private int stepModel;
        private System.Windows.Visibility versionVisibility;
        private System.Windows.Visibility img1Visibility;
        private System.Windows.Visibility imgDisconnectVisibility = System.Windows.Visibility.Collapsed;

        #endregion

        public UpdateViewModel() { }

        #region 命令

        public ICommand WinCloseCommand { get; set; }
        public ICommand MouseLeftButtonDownCommand { get; set; }
        public ICommand WindowLoadedCommand { get; set; }
        public ICommand BtnUpdateClickCommand { get; set; }
        public ICommand BtnOKClickCommand { get; set; }

        #endregion
        #region 字段
        /// <summary>
        /// Each setter below stores the value and raises PropertyChanged with its own name without
        /// comparing to the old value, so assigning an equal value still notifies the view.
        /// </summary>
        public System.Windows.Visibility BtnOKVisibility {
            get { return btnOKVisibility; }
            set {
                btnOKVisibility = value;
                RaisePropertyChanged("BtnOKVisibility");
            }
        }

        public string BtnOKText {
            get { return btnOKText; }
            set {
                btnOKText = value;
                RaisePropertyChanged("BtnOKText");
            }
        }

        public System.Windows.Visibility BtnUpdateVisibility {
            get { return btnUpdateVisibility; }
            set {
                btnUpdateVisibility = value;
                RaisePropertyChanged("BtnUpdateVisibility");
            }
        }

        public string BtnUpdateText {
            get { return btnUpdateText; }
            set {
                btnUpdateText = value;
                RaisePropertyChanged("BtnUpdateText");
            }
        }

        public string AppText {
            get { return appText; }
            set {
                appText = value;
                RaisePropertyChanged("AppText");
            }
        }

        public string VersionText {
            get { return versionText; }
            set {
                versionText = value;
                RaisePropertyChanged("VersionText");
            }
        }
        public string VersionNewText {
            get { return versionNewText; }
            set {
                versionNewText = value;
                RaisePropertyChanged("VersionNewText");
            }
        }

        public System.Windows.Visibility VersionVisibility {
            get { return versionVisibility; }
            set {
                versionVisibility = value;
                RaisePropertyChanged("VersionVisibility");
            }
        }
        public string ImgPath {
            get { return imgPath; }
            set {
                imgPath = value;
                RaisePropertyChanged("ImgPath");
            }
        }

        #region 联网提示图片
        public System.Windows.Visibility Img1Visibility {
            get { return img1Visibility; }
            set {
                img1Visibility = value;
                RaisePropertyChanged("Img1Visibility");
            }
        }
        public string ImgPathDisconnect {
            get { return imgPathDisconnect; }
            set {
                imgPathDisconnect = value;
                RaisePropertyChanged("ImgPathDisconnect");
            }
        }
        public System.Windows.Visibility ImgDisconnectVisibility {
            get { return imgDisconnectVisibility; }
            set {
                imgDisconnectVisibility = value;
                RaisePropertyChanged("ImgDisconnectVisibility");
            }
        }
        private string imgStateText = "";
        public string ImgStateText {
            get { return imgStateText; }
            set {
                imgStateText = value;
                RaisePropertyChanged("ImgStateText");
            }
        }
        #endregion

        private System.Windows.Visibility imgVisibility;
        public System.Windows.Visibility ImgVisibility {
            get { return imgVisibility; }
            set {
                imgVisibility = value;
                RaisePropertyChanged("ImgVisibility");
            }
        }
        private string progressState = "";
        public string ProgressState {
            get { return progressState; }
            set {
                progressState = value;
                RaisePropertyChanged("ProgressState");
            }
        }
        /// <summary>
        /// Besides its own value, this setter rewrites ProgressState before raising
        /// ProgressBarRate, e.g. 37 gives "下载进度：37%", so any ProgressState assigned before a
        /// ProgressBarRate assignment is replaced.
        /// </summary>
        public int ProgressBarRate {
            get { return progressBarRate; }
            set {
                progressBarRate = value;
                ProgressState = "下载进度：" + progressBarRate + "%";
                RaisePropertyChanged("ProgressBarRate");
            }
        }
        /// <summary>
        /// Starts Hidden, which keeps the bar's layout space unlike Collapsed, until a stage case
        /// sets it.
        /// </summary>
        private System.Windows.Visibility progressBarVisibility = System.Windows.Visibility.Hidden;
        public System.Windows.Visibility ProgressBarVisibility {
            get { return progressBarVisibility; }
            set {
                progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// Every assignment sets all dependent display properties for that stage and raises
        /// StepModel last; any value other than 2 to 5, such as 0, -1 or 6, takes the same branch
        /// as 1.
        /// </summary>
        public int StepModel {
            get { return stepModel; }
            set {
                stepModel = value;
                switch (stepModel) {
                    #region 连接断开
                    // Stage 1 and unknown values: only the cancel button and the connection-state
                    // image with its text stay visible, while the version lines and progress bar
                    // are cleared and collapsed.
                    case 1:
                    default:
                        BtnOKVisibility = System.Windows.Visibility.Visible;
                        BtnOKText = LanguageHelper.CurrentPackage["Key_Common_Cancel"];
                        BtnUpdateVisibility = System.Windows.Visibility.Collapsed;
                        BtnUpdateText = "";
                        VersionText = "";
                        VersionNewText = "";
                        VersionVisibility = System.Windows.Visibility.Collapsed;
                        Img1Visibility = System.Windows.Visibility.Collapsed;
                        ImgDisconnectVisibility = System.Windows.Visibility.Visible;
                        ImgStateText = LanguageHelper.CurrentPackage["UPDAETDISCONNECT"];
                        ImgVisibility = System.Windows.Visibility.Visible;
                        ProgressState = "";
                        ProgressBarRate = 0;
                        ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                        break;
                    #endregion
                    #region 已经最新
                    // Stage 2: the current version line and the up-to-date text are shown through
                    // VersionVisibility, and the update button and progress bar stay collapsed.
                    case 2:
                        BtnOKVisibility = System.Windows.Visibility.Visible;
                        BtnOKText = LanguageHelper.CurrentPackage["Key_Common_Cancel"];
                        BtnUpdateVisibility = System.Windows.Visibility.Collapsed;
                        BtnUpdateText = LanguageHelper.CurrentPackage["UPDAETUPDAET"];
                        VersionText = LanguageHelper.CurrentPackage["UPDAETVERSION"] + "   " + VersionStr;
                        VersionNewText = LanguageHelper.CurrentPackage["UPDAETNEWEST"];
                        VersionVisibility = System.Windows.Visibility.Visible;
                        Img1Visibility = System.Windows.Visibility.Collapsed;
                        ImgDisconnectVisibility = System.Windows.Visibility.Visible;
                        ImgStateText = LanguageHelper.CurrentPackage["UPDAETDISCONNECT"];
                        ImgVisibility = System.Windows.Visibility.Collapsed;
                        ProgressState = "";
                        ProgressBarRate = 0;
                        ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                        break;
                    #endregion
                    #region 可以更新 3 开始下载，下载中,下载完成未安装 4  
                    // Stages 3 and 4 share this branch: the version lines are hidden and the
                    // progress bar is shown with its rate reset to 0, so later download progress
                    // has to be pushed through ProgressBarRate.
                    case 3:
                    case 4:
                        BtnOKVisibility = System.Windows.Visibility.Visible;
                        BtnOKText = LanguageHelper.CurrentPackage["Key_Common_Cancel"];
                        BtnUpdateVisibility = System.Windows.Visibility.Collapsed;
                        BtnUpdateText = LanguageHelper.CurrentPackage["UPDAETUPDAET"];
                        VersionText = LanguageHelper.CurrentPackage["UPDAETVERSION"] + "   " + VersionStr;
                        VersionNewText = LanguageHelper.CurrentPackage["UPDAETVERSIONNEW"] + "    " + VersionNewStr;
                        VersionVisibility = System.Windows.Visibility.Collapsed;
                        Img1Visibility = System.Windows.Visibility.Collapsed;
                        ImgDisconnectVisibility = System.Windows.Visibility.Visible;
                        ImgStateText = LanguageHelper.CurrentPackage["UPDAETDISCONNECT"];
                        ImgVisibility = System.Windows.Visibility.Collapsed;
                        ProgressState = LanguageHelper.CurrentPackage["UPDAETDISCONNECT"] + ProgressBarRate + "%";
                        ProgressBarRate = 0;
                        ProgressBarVisibility = System.Windows.Visibility.Visible;
                        break;
                    #endregion
                    #region  下载完成，安装步骤 5
                    // Stage 5 shows the update button with the install label and fills the bar to
                    // 100. The rate is set before ProgressState so the rate setter cannot replace
                    // the finished text with "下载进度：100%".
                    case 5:
                        BtnOKVisibility = System.Windows.Visibility.Visible;
                        BtnOKText = LanguageHelper.CurrentPackage["Key_Common_Cancel"];
                        BtnUpdateVisibility = System.Windows.Visibility.Visible;
                        BtnUpdateText = LanguageHelper.CurrentPackage["UPDAETINSTALL"];
                        VersionText = LanguageHelper.CurrentPackage["UPDAETVERSION"] + "   " + VersionStr;
                        VersionNewText = LanguageHelper.CurrentPackage["UPDAETVERSIONNEW"] + "    " + VersionNewStr;
                        VersionVisibility = System.Windows.Visibility.Collapsed;
                        Img1Visibility = System.Windows.Visibility.Collapsed;
                        ImgDisconnectVisibility = System.Windows.Visibility.Visible;
                        ImgStateText = LanguageHelper.CurrentPackage["UPDAETDISCONNECT"];
                        ImgVisibility = System.Windows.Visibility.Collapsed;
                        ProgressBarRate = 100;
                        ProgressState = LanguageHelper.CurrentPackage["UPDAETDOWNFINISH"];
                        ProgressBarVisibility = System.Windows.Visibility.Visible;

                        break;
                    #endregion
                }
                // Raised after all dependent properties, so anything reacting to StepModel already
                // sees the new texts and visibilities.
                RaisePropertyChanged("StepModel");
            }
        }
        #endregion

        protected override void InitializedAttribute() {
        }

        protected override void InitializedCommand() {
            // Each command wraps an UpdateService handler that takes an EventCommandParameter;
            // this class holds no event logic of its own.
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(UpdateService.WinClosing);
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(UpdateService.MouseLeftButtonDown);
            WindowLoadedCommand = new DelegateCommand<EventCommandParameter>(UpdateService.WindowLoaded);
            BtnUpdateClickCommand = new DelegateCommand<EventCommandParameter>(UpdateService.BtnUpdateClick);
            BtnOKClickCommand = new DelegateCommand<EventCommandParameter>(UpdateService.BtnOKClick);
        }

        protected override void RegisterLanguageHandle() {
            // Sets the initial labels, e.g. Confirm on the OK button, while every stage case sets
            // Cancel there, so whichever of this method and a StepModel assignment runs last
            // decides the text shown.
            var dicPackage = LanguageHelper.CurrentModel.Package;
            Title = dicPackage["UPDAETTITLE"];
            BtnOKText = dicPackage["Key_Common_Confirm"];
            BtnUpdateText = dicPackage["UPDAETUPDAET"];
            VersionText = dicPackage["UPDAETVERSION"];
            VersionNewText = dicPackage["UPDAETVERSIONNEW"];
            ImgStateText = dicPackage["UPDAETIMGSTATE"];
        }
    }
}
