/*
 * A bindable text-to-speech language entry with Id, Name and Descrpation strings. Each setter
 * stores the value and raises PropertyChanged, even when the new value equals the old one.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.BookEditWindow
{
    public class TTSLanguageModel : ObservableObject
    {
        string id;
        public string Id
        {
            get { return id; }
            set 
            {
                id = value;
                RaisePropertyChanged("Id");
            }
        }

        string name;
        public string Name
        {
            get { return name; }
            set 
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        string descrpation;
        public string Descrpation
        {
            get { return descrpation; }
            set 
            {
                descrpation = value;
                // The event name keeps the property's spelling, Descrpation, so bindings must use
                // that exact spelling to receive updates.
                RaisePropertyChanged("Descrpation");
            }
        }
    }
}
