using System.Collections.Generic;

namespace LanleVel.MVVM.Framework
{
    /// <summary>
    /// Base of the view models. The constructor calls InitializedAttribute, then
    /// InitializedCommand, then, once a language is loaded, RegisterLanguageHandle and
    /// RegisterExtendGlobal; every later LanguageHelper.LoadLanguage calls the last two again.
    /// </summary>
    public class BaseViewModel : ObservableObject
    {
        private string title;

        public BaseViewModel()
        {
            InitializedAttribute();
            InitializedCommand();
            if (LanguageHelper.CurrentModel != null)
            {
                ApplyLanguage();
            }
            LanguageHelper.LanguageChanged += ApplyLanguage;
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// Sets the initial property values; runs first.
        /// </summary>
        protected virtual void InitializedAttribute()
        {
        }

        /// <summary>
        /// Creates the commands and subscribes to events; runs after InitializedAttribute.
        /// </summary>
        protected virtual void InitializedCommand()
        {
        }

        /// <summary>
        /// Reads the texts of the current language package; runs after InitializedCommand and on
        /// every language change.
        /// </summary>
        protected virtual void RegisterLanguageHandle()
        {
        }

        /// <summary>
        /// Receives the current language package right after RegisterLanguageHandle.
        /// </summary>
        protected virtual void RegisterExtendGlobal(Dictionary<string, string> dic)
        {
        }

        private void ApplyLanguage()
        {
            RegisterLanguageHandle();
            RegisterExtendGlobal(LanguageHelper.CurrentPackage);
        }
    }
}
