/*
 * Holds the main window's shared state (topmost, drag permission, mouse-down flag and cursor)
 * along with the main and visual camera view models, and each setter raises a change notification
 * for binding. Window events arrive as commands. Close, load, mouse-up and drag-enter go to static
 * methods on CommoMainViewModelService, while location changes go to the ITitleBarSvc resolved
 * from IocContainer. InitializedAttribute resolves the visual view model, enables dragging and
 * takes the window title from App.SoftwareModel.
 */
using LanleVel.MVVM.Framework;
using System.Windows.Input;
using SoltaRix.ViewModels.Visualizer;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.Services.Visualizer;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// Main common interface, there are some shared business operations
    /// </summary>
    public class CommonMainViewModel : BaseViewModel
    {
        private bool isTopmost;

        private bool isAllowDrap;

        private bool isMouseDown;

        private Cursor mainCursor;

        private MainViewModel mainViewModel;

        #region Property

        /// <summary>
        /// Topmost
        /// </summary>
        public bool IsTopmost
        {
            get { return this.isTopmost; }
            set { this.isTopmost = value; RaisePropertyChanged("IsTopmost"); }
        }

        /// <summary>
        /// Allow drag
        /// </summary>
        public bool IsAllowDrap
        {
            get { return this.isAllowDrap; }
            set { this.isAllowDrap = value; RaisePropertyChanged("IsAllowDrap"); }
        }

        /// <summary>
        /// Mouse down
        /// </summary>
        public bool IsMouseDown
        {
            get { return this.isMouseDown; }
            // Notifies only when the value actually changes, unlike IsTopmost and IsAllowDrap,
            // which raise PropertyChanged on every assignment.
            set { if (this.isMouseDown != value) { this.isMouseDown = value; RaisePropertyChanged("IsMouseDown"); } }
        }

        /// <summary>
        /// Main cursor
        /// </summary>
        public Cursor MainCursor
        {
            get { return this.mainCursor; }
            set
            {
                // The cursor is also set directly on the main view. A null value, or a main view
                // instance that does not exist yet, only updates the field and raises the
                // notification, so the view keeps its previous cursor.
                if (this.mainCursor != value)
                {
                    this.mainCursor = value;
                    if (this.mainCursor != null)
                    {
                        if (ViewModelLocator.MainViewInstance != null)
                        {
                            ViewModelLocator.MainViewInstance.Cursor = value;   
                        }
                    }
                    RaisePropertyChanged("MainCursor");
                }
            }
        }

        /// <summary>
        /// Main ViewModel
        /// </summary>
        public MainViewModel MainViewModel
        {
            get { return this.mainViewModel; }
            set { this.mainViewModel = value; RaisePropertyChanged("MainViewModel"); }
        }

        private VisualMainViewModel visualMainViewModel;
        /// <summary>
        /// Visual camera ViewModel
        /// </summary>
        public VisualMainViewModel VisualMainViewModel 
        {
            get { return this.visualMainViewModel; }
            set { this.visualMainViewModel = value; RaisePropertyChanged("VisualMainViewModel"); }
        }

        #endregion
        #region Command

        /// <summary>
        /// Loaded Command
        /// </summary>
        public ICommand LoadedCommand { get; set; }

        /// <summary>
        /// Closed Command
        /// </summary>
        public ICommand ClosedCommand { get; set; }

        /// <summary>
        /// Mouse left button up Command
        /// </summary>
        public ICommand MouseLeftButtonUpCommand { get; set; }

        /// <summary>
        /// Drag enter Command
        /// </summary>
        public ICommand DragEnterCommand { get; set; }

        /// <summary>
        /// Mian view  Location changed Command
        /// </summary>
        public ICommand LocationChangedCommand { get; set; }

        #endregion

        ///<summary>
        /// Initialize properties
        ///</summary>
        protected override void InitializedAttribute()
        {
            // Resolved by the registration name "VisualMainViewModel" rather than by type alone,
            // so the container must hold an entry under that name.
            VisualMainViewModel = IocContainer.Resolve<VisualMainViewModel>("VisualMainViewModel");
            IsAllowDrap = true;
            // App.SoftwareModel must already be set when this runs, because its Soft_Name is read
            // directly.
            base.Title = App.SoftwareModel.Soft_Name;
        }

        /// <summary>
        /// Initialize commands
        /// </summary>
        protected override void InitializedCommand()
        {
            // Four of the five handlers are static methods on CommoMainViewModelService that
            // receive the raw EventCommandParameter; only LocationChanged is an instance method of
            // this class.
            this.ClosedCommand = new DelegateCommand<EventCommandParameter>(CommoMainViewModelService.Close);
            this.LoadedCommand = new DelegateCommand<EventCommandParameter>(CommoMainViewModelService.Loaded);
            this.MouseLeftButtonUpCommand = new DelegateCommand<EventCommandParameter>(CommoMainViewModelService.MouseLeftButtonUp);
            this.DragEnterCommand = new DelegateCommand<EventCommandParameter>(CommoMainViewModelService.DragEnter);
            this.LocationChangedCommand = new DelegateCommand<EventCommandParameter>(LocationChanged);
        }

        ///<summary>
        /// Register language variation update event handling
        ///</summary>
        protected override void RegisterLanguageHandle()
        {
        }

        private void LocationChanged(EventCommandParameter parameter)
        {
            // The title bar service is looked up in the container on every location change instead
            // of being held in a field, and the event parameter is not passed on.
            IocContainer.Resolve<ITitleBarSvc>().LocationChanged();
        }
    }
}
