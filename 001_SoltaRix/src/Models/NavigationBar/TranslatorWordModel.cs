/*
 * A bindable word entry with a text, a selection flag and a delete command. The command passes its
 * parameter to NewWordViewModel.DeleteWord, reached through ViewModelLocator.GetInstance.
 */
using SoltaRix.ViewModels;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.NavigationBar
{
    public class TranslatorWordModel : ObservableObject
    {
        string word;
        public string Word
        {
            get { return word; }
            set 
            {
                word = value;
                RaisePropertyChanged("Word");
            }
        }

        bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set 
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public DelegateCommand<object> DeleteWordCommand
        {
            get
            {
                // The getter builds a new DelegateCommand on every read. The command passes the
                // raw command parameter to DeleteWord, not this model.
                return new DelegateCommand<object>((e) =>
                {
                    ViewModelLocator.GetInstance().NewWordViewModel.DeleteWord(e);
                });
            }
        }
    }
}
