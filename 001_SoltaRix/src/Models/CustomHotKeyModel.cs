/*
 * Holds one custom hot key entry for binding: a path, a key, a name, keyboard text and two display
 * strings. CustomName, CustomKeyBordValueForBinding and both CustomHot_Key properties notify on
 * every set, while CustomKey, CustomPath and CustomKeyBordValue change silently.
 */
using System;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models
{
    public class CustomHotKeyModel : ObservableObject
    {
        private string customKey;

        private string customName;

        /// <summary>
        /// Backing field only for CustomKeyBordValueForBinding; the CustomKeyBordValue
        /// auto-property keeps its own separate value.
        /// </summary>
        private string customKeyBordValue;

        /// <summary>
        /// Starts as the string "0", not empty or null.
        /// </summary>
        private string customHot_KeyIsShow = "0";

        private string customHot_KeyBoardForButton = string.Empty;

        public string CustomPath
        {
            get;
            set;

        }

        public string CustomKey
        {
            get
            {
                return customKey;
            }
            set
            {

                // Stored without any change notification, so bindings on CustomKey do not refresh
                // from this setter.
                customKey = value;
            }
        }

        public string CustomName
        {
            get
            {
                return customName;
            }
            set
            {
                customName = value;
                RaisePropertyChanged("CustomName");
            }
        }

        public string CustomKeyBordValueForBinding
        {
            get
            {
                return customKeyBordValue;
            }
            set
            {
                // Every "Return" becomes "Enter", case-sensitively, so "Ctrl+Return" is stored as
                // "Ctrl+Enter" but "return" is kept as is; a null value throws here because
                // Replace is called on it.
                customKeyBordValue = value.Replace("Return", "Enter");
                RaisePropertyChanged("CustomKeyBordValueForBinding");
            }
        }

        public string CustomKeyBordValue { get; set; }

        public string CustomHot_KeyIsShow
        {
            get
            {
                return customHot_KeyIsShow;
            }
            set
            {
                customHot_KeyIsShow = value;
                RaisePropertyChanged("CustomHot_KeyIsShow");
            }
        }

        public string CustomHot_KeyBoardForButton
        {
            get
            {
                return customHot_KeyBoardForButton;
            }
            set
            {
                customHot_KeyBoardForButton = value;
                RaisePropertyChanged("CustomHot_KeyBoardForButton");
            }
        }



    }
}
