/*
 * Holds the bindable state for the check-tools dialog, which shows four check rows: hardware,
 * software, decoder and serial number. Each row is described by four parallel properties: a
 * visibility, an icon, a tip string and a foreground brush. Every setter notifies bindings on each
 * assignment without comparing values. All six commands pass their EventCommandParameter to static
 * methods of CheckToolsViewModelServices, so the work of each command lives in those handlers.
 * This class never writes the row properties after their initial values. Label text is loaded from
 * the current LanleVel language package by RegisterLanguageHandle.
 */
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoltaRix.Helpers;
using SoltaRix.ViewModels.Services.SubWindows;
using LanleVel.MVVM.Framework;
using System.Windows;

namespace SoltaRix.ViewModels.SubWindows
{
    public class CheckToolsViewModel : BaseViewModel
    {
        #region 属性

        /// <summary>
        /// WPF binding paths are resolved by property name at runtime. Renaming any of these
        /// command properties silently breaks the view's binding rather than failing to compile.
        /// </summary>
        public ICommand CheckToolsDialogWindowLoededCommand { get; set; }
        public ICommand CheckCommand { get; set; }
        /// <summary>
        /// Bound to the same handler as WinCloseCommand, CheckToolsWindowExit.
        /// </summary>
        public ICommand CheckWindowExitCommand { get; set; }
        public ICommand WinCloseCommand { get; set; }
        /// <summary>
        /// Drag-move and left-button-down are separate commands wired to two different handlers,
        /// CheckToolsWindowDragMove and MouseLeftButtonDown.
        /// </summary>
        public ICommand CheckWindowDragMoveCommand { get; set; }
        public ICommand MouseLeftButtonDownCommand { get; set; }

		#endregion

		#region 语言包相关属性

		/// <summary>
		/// Each language-bound label field stays null until RegisterLanguageHandle assigns it. Each
		/// setter raises PropertyChanged with its own name as a string literal, which must be
		/// updated by hand if the property is renamed.
		/// </summary>
		private string checkToolsDialogStandGuard;
        /// <summary>
        /// Filled from the STANDGUARDKEY entry.
        /// </summary>
        public string CheckToolsDialogStandGuard
        {
            get { return this.checkToolsDialogStandGuard; }
            set
            {
                this.checkToolsDialogStandGuard = value;
                this.RaisePropertyChanged("CheckToolsDialogStandGuard");
            }
        }
        private string checkToolsDialogDetectionProblem;
        /// <summary>
        /// Filled from the DETECTIONPROBLEMKEY entry.
        /// </summary>
        public string CheckToolsDialogDetectionProblem
        {
            get { return this.checkToolsDialogDetectionProblem; }
            set
            {
                this.checkToolsDialogDetectionProblem = value;
                this.RaisePropertyChanged("CheckToolsDialogDetectionProblem");
            }
        }
        private string checkToolsDialogImmediateDetection;
        /// <summary>
        /// Filled from the IMMEDIATEDETECTIONKEY entry.
        /// </summary>
        public string CheckToolsDialogImmediateDetection
        {
            get { return this.checkToolsDialogImmediateDetection; }
            set
            {
                this.checkToolsDialogImmediateDetection = value;
                this.RaisePropertyChanged("CheckToolsDialogImmediateDetection");
            }
        }
        private string checkToolsDialogHardwareDetection;
        /// <summary>
        /// Filled from the HARDWAREDETECTIONKEY entry.
        /// </summary>
        public string CheckToolsDialogHardwareDetection
        {
            get { return this.checkToolsDialogHardwareDetection; }
            set
            {
                this.checkToolsDialogHardwareDetection = value;
                this.RaisePropertyChanged("CheckToolsDialogHardwareDetection");
            }
        }
        private string checkToolsDialogInspectionConnection;
        /// <summary>
        /// Filled from the INSPECTIONCONNECTIONKEY entry.
        /// </summary>
        public string CheckToolsDialogInspectionConnection
        {
            get { return this.checkToolsDialogInspectionConnection; }
            set
            {
                this.checkToolsDialogInspectionConnection = value;
                this.RaisePropertyChanged("CheckToolsDialogInspectionConnection");
            }
        }
        private string checkToolsDialogSoftwareVersion;
        public string CheckToolsDialogSoftwareVersion
        {
            get { return this.checkToolsDialogSoftwareVersion; }
            set
            {
                this.checkToolsDialogSoftwareVersion = value;
                this.RaisePropertyChanged("CheckToolsDialogSoftwareVersion");
            }
        }
        private string checkToolsDialogIsNewest;
        /// <summary>
        /// Filled from the ISNEWESTKEY entry.
        /// </summary>
        public string CheckToolsDialogIsNewest
        {
            get { return this.checkToolsDialogIsNewest; }
            set
            {
                this.checkToolsDialogIsNewest = value;
                this.RaisePropertyChanged("CheckToolsDialogIsNewest");
            }
        }
        private string checkToolsDialogDecoder;
        /// <summary>
        /// Filled from the DECODERKEY entry.
        /// </summary>
        public string CheckToolsDialogDecoder
        {
            get { return this.checkToolsDialogDecoder; }
            set
            {
                this.checkToolsDialogDecoder = value;
                this.RaisePropertyChanged("CheckToolsDialogDecoder");
            }
        }
        private string checkToolsDialogNormalWork;
        /// <summary>
        /// Filled from the NORMALWORKKEY entry.
        /// </summary>
        public string CheckToolsDialogNormalWork
        {
            get { return this.checkToolsDialogNormalWork; }
            set
            {
                this.checkToolsDialogNormalWork = value;
                this.RaisePropertyChanged("CheckToolsDialogNormalWork");
            }
        }
        private string checkToolsDialogSerialNumber;
        /// <summary>
        /// Filled from the SERIALNUMBERKEY entry.
        /// </summary>
        public string CheckToolsDialogSerialNumber
        {
            get { return this.checkToolsDialogSerialNumber; }
            set
            {
                this.checkToolsDialogSerialNumber = value;
                this.RaisePropertyChanged("CheckToolsDialogSerialNumber");
            }
        }
        private string checkToolsDialogNewVersion;
        /// <summary>
        /// Filled from the NEWVERSIONKEY entry.
        /// </summary>
        public string CheckToolsDialogNewVersion
        {
            get { return this.checkToolsDialogNewVersion; }
            set
            {
                this.checkToolsDialogNewVersion = value;
                this.RaisePropertyChanged("CheckToolsDialogNewVersion");
            }
        }
        private string checkToolsDialogReCheck;
        /// <summary>
        /// Filled from RETESTKEY. Key names do not always follow property names, so check
        /// RegisterLanguageHandle before renaming either side.
        /// </summary>
        public string CheckToolsDialogReCheck
        {
            get { return this.checkToolsDialogReCheck; }
            set
            {
                this.checkToolsDialogReCheck = value;
                this.RaisePropertyChanged("CheckToolsDialogReCheck");
            }
        }
        private string checkToolsDialogChecking;
        /// <summary>
        /// Filled from DETECTINGKEY, not from a key named after Checking.
        /// </summary>
        public string CheckToolsDialogChecking
        {
            get { return this.checkToolsDialogChecking; }
            set
            {
                this.checkToolsDialogChecking = value;
                this.RaisePropertyChanged("CheckToolsDialogChecking");
            }
        }
        private string checkToolsDialogCheckNormal;
        /// <summary>
        /// Filled from NORMALKEY. This is a different key from the NORMALWORKKEY used by
        /// CheckToolsDialogNormalWork, so the two labels can differ.
        /// </summary>
        public string CheckToolsDialogCheckNormal
        {
            get { return this.checkToolsDialogCheckNormal; }
            set
            {
                this.checkToolsDialogCheckNormal = value;
                this.RaisePropertyChanged("CheckToolsDialogCheckNormal");
            }
        }
        private string checkToolsDialogExceptionInfo;
        /// <summary>
        /// Filled from the CHECKWINDOWEXCEPTIONINFOKEY entry.
        /// </summary>
        public string CheckToolsDialogExceptionInfo
        {
            get { return this.checkToolsDialogExceptionInfo; }
            set
            {
                this.checkToolsDialogExceptionInfo = value;
                this.RaisePropertyChanged("CheckToolsDialogExceptionInfo");
            }
        }

		#endregion

		#region 关键属性

		/// <summary>
		/// All four row icons start Hidden. In WPF, Hidden keeps the element's layout space
		/// reserved, so showing an icon later does not shift the surrounding layout the way
		/// Collapsed would.
		/// </summary>
		private Visibility hardWareCheckIconVisibility = Visibility.Hidden;
        private Visibility softWareCheckIconVisibility = Visibility.Hidden;
        private Visibility decoderCheckIconVisibility = Visibility.Hidden;
        private Visibility snCheckIconVisibility = Visibility.Hidden;

        /// <summary>
        /// The four visibility properties line up by prefix with the icon, tip and brush properties
        /// further down. HardWare, SoftWare, Decoder and Sn each name one row.
        /// </summary>
        public Visibility HardWareCheckIconVisibility
        {
            get { return this.hardWareCheckIconVisibility; }
            set
            {
                this.hardWareCheckIconVisibility = value;
                this.RaisePropertyChanged("HardWareCheckIconVisibility");
            }
        }
        public Visibility SoftWareCheckIconVisibility
        {
            get { return this.softWareCheckIconVisibility; }
            set
            {
                this.softWareCheckIconVisibility = value;
                this.RaisePropertyChanged("SoftWareCheckIconVisibility");
            }
        }
        public Visibility DecoderCheckIconVisibility
        {
            get { return this.decoderCheckIconVisibility; }
            set
            {
                this.decoderCheckIconVisibility = value;
                this.RaisePropertyChanged("DecoderCheckIconVisibility");
            }
        }
        public Visibility SnCheckIconVisibility
        {
            get { return this.snCheckIconVisibility; }
            set
            {
                this.snCheckIconVisibility = value;
                this.RaisePropertyChanged("SnCheckIconVisibility");
            }
        }

		#endregion

		#region 关键属性

		/// <summary>
		/// Icon images start null, so a bound image shows nothing until a BitmapImage is assigned
		/// to the matching row property.
		/// </summary>
		private BitmapImage hardWareCheckIconBitmapImage;
        private BitmapImage softWareCheckIconBitmapImage;
        private BitmapImage decoderCheckIconBitmapImage;
        private BitmapImage snCheckIconBitmapImage;

        public BitmapImage HardWareCheckIconBitmapImage
        {
            get { return this.hardWareCheckIconBitmapImage; }
            set
            {
                this.hardWareCheckIconBitmapImage = value;
                this.RaisePropertyChanged("HardWareCheckIconBitmapImage");
            }
        }
        public BitmapImage SoftWareCheckIconBitmapImage
        {
            get { return this.softWareCheckIconBitmapImage; }
            set
            {
                this.softWareCheckIconBitmapImage = value;
                this.RaisePropertyChanged("SoftWareCheckIconBitmapImage");
            }
        }
        public BitmapImage DecoderCheckIconBitmapImage
        {
            get { return this.decoderCheckIconBitmapImage; }
            set
            {
                this.decoderCheckIconBitmapImage = value;
                this.RaisePropertyChanged("DecoderCheckIconBitmapImage");
            }
        }
        public BitmapImage SnCheckIconBitmapImage
        {
            get { return this.snCheckIconBitmapImage; }
            set
            {
                this.snCheckIconBitmapImage = value;
                this.RaisePropertyChanged("SnCheckIconBitmapImage");
            }
        }

		#endregion

		#region 关键属性

		/// <summary>
		/// Tips start as empty strings rather than null, so bound text is blank, not missing,
		/// before any result is stored.
		/// </summary>
		private string hardWareCheckTip = "";
        private string softWareCheckTip = "";
        private string decoderCheckTip = "";
        private string snCheckTip = "";

        public string HardWareCheckTip
        {
            get { return this.hardWareCheckTip; }
            set
            {
                this.hardWareCheckTip = value;
                this.RaisePropertyChanged("HardWareCheckTip");
            }
        }
        public string SoftWareCheckTip
        {
            get { return this.softWareCheckTip; }
            set
            {
                this.softWareCheckTip = value;
                this.RaisePropertyChanged("SoftWareCheckTip");
            }
        }
        public string DecoderCheckTip
        {
            get { return this.decoderCheckTip; }
            set
            {
                this.decoderCheckTip = value;
                this.RaisePropertyChanged("DecoderCheckTip");
            }
        }
        public string SnCheckTip
        {
            get { return this.snCheckTip; }
            set
            {
                this.snCheckTip = value;
                this.RaisePropertyChanged("SnCheckTip");
            }
        }

		#endregion

		/// <summary>
		/// Every row's text brush starts as the predefined Brushes.Orange. WPF's predefined brushes
		/// are frozen, so a different colour must be set by assigning another Brush, not by
		/// changing this one.
		/// </summary>
		private Brush hardWareCheckForeground = Brushes.Orange;
        private Brush softWareCheckForeground = Brushes.Orange;
        private Brush decoderCheckForeground = Brushes.Orange;
        private Brush snCheckForeground = Brushes.Orange;

        public Brush HardWareCheckForeground
        {
            get { return this.hardWareCheckForeground; }
            set
            {
                this.hardWareCheckForeground = value;
                this.RaisePropertyChanged("HardWareCheckForeground");
            }
        }
        public Brush SoftWareCheckForeground
        {
            get { return this.softWareCheckForeground; }
            set
            {
                this.softWareCheckForeground = value;
                this.RaisePropertyChanged("SoftWareCheckForeground");
            }
        }
        public Brush DecoderCheckForeground
        {
            get { return this.decoderCheckForeground; }
            set
            {
                this.decoderCheckForeground = value;
                this.RaisePropertyChanged("DecoderCheckForeground");
            }
        }
        public Brush SnCheckForeground
        {
            get { return this.snCheckForeground; }
            set
            {
                this.snCheckForeground = value;
                this.RaisePropertyChanged("SnCheckForeground");
            }
        }


		#region 属性实现.

		/// <summary>
		/// Nothing to initialise here, because every row default comes from the field initializers
		/// above.
		/// </summary>
		protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            // Each handler is a static method, so it receives only the EventCommandParameter and
            // has no implicit reference to this view-model.
            this.CheckToolsDialogWindowLoededCommand = new DelegateCommand<EventCommandParameter>(CheckToolsViewModelServices.CheckToolsDialogWindowLoeded);
            this.CheckCommand = new DelegateCommand<EventCommandParameter>(CheckToolsViewModelServices.Check);
            this.CheckWindowExitCommand = new DelegateCommand<EventCommandParameter>(CheckToolsViewModelServices.CheckToolsWindowExit);
            // Reuses the exit handler, so the window-close event and the exit command run
            // identical code.
            this.WinCloseCommand = new DelegateCommand<EventCommandParameter>(CheckToolsViewModelServices.CheckToolsWindowExit);
            this.CheckWindowDragMoveCommand = new DelegateCommand<EventCommandParameter>(CheckToolsViewModelServices.CheckToolsWindowDragMove);
            this.MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(CheckToolsViewModelServices.MouseLeftButtonDown);
        }

        protected override void RegisterLanguageHandle()
        {
            // All fourteen keys below are read by indexer without a ContainsKey check, so the
            // current package must contain every one. The first missing key throws
            // KeyNotFoundException and leaves the labels after it unassigned.
            Dictionary<string, string> lanPackage = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage;

            this.CheckToolsDialogStandGuard = lanPackage["STANDGUARDKEY"];
            this.CheckToolsDialogDetectionProblem = lanPackage["DETECTIONPROBLEMKEY"];
            this.CheckToolsDialogImmediateDetection = lanPackage["IMMEDIATEDETECTIONKEY"];
            this.CheckToolsDialogHardwareDetection = lanPackage["HARDWAREDETECTIONKEY"];
            this.CheckToolsDialogInspectionConnection = lanPackage["INSPECTIONCONNECTIONKEY"];
            this.CheckToolsDialogIsNewest = lanPackage["ISNEWESTKEY"];
            this.CheckToolsDialogDecoder = lanPackage["DECODERKEY"];
            this.CheckToolsDialogNormalWork = lanPackage["NORMALWORKKEY"];
            this.CheckToolsDialogSerialNumber = lanPackage["SERIALNUMBERKEY"];
            this.CheckToolsDialogNewVersion = lanPackage["NEWVERSIONKEY"];
            this.CheckToolsDialogChecking = lanPackage["DETECTINGKEY"];
            this.CheckToolsDialogCheckNormal = lanPackage["NORMALKEY"];
            this.CheckToolsDialogReCheck = lanPackage["RETESTKEY"];
            this.CheckToolsDialogExceptionInfo = lanPackage["CHECKWINDOWEXCEPTIONINFOKEY"];
        }

		#endregion 属性实现.
	}
}
