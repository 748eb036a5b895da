/*
 * One visitor recognition record for binding. It holds the captured image file, the date and time
 * as strings, a name, notes, and a read-only flag for the name. Each setter raises PropertyChanged
 * on every set.
 */
using SoltaRix.Models.TempFile;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.NavigationBar
{
    public class VisitorRecogModel : ObservableObject
    {
        FileModel imageFile;

        public FileModel ImageFile
        {
            get { return imageFile; }
            set 
            {
                imageFile = value;
                RaisePropertyChanged("ImageFile");
            }
        }

        /// <summary>
        /// IsNameReadOnly starts true, so the name starts locked until a caller sets the flag to
        /// false.
        /// </summary>
        bool isNameReadOnly=true;

        public bool IsNameReadOnly
        {
            get { return isNameReadOnly; }
            set 
            {
                isNameReadOnly = value;
                RaisePropertyChanged("IsNameReadOnly");
            }
        }

        /// <summary>
        /// Date and Time are separate strings, not a DateTime, so formatting and parsing are left
        /// to callers.
        /// </summary>
        string date;

        public string Date
        {
            get { return date; }
            set 
            {
                date = value;
                RaisePropertyChanged("Date");
            }
        }

        string time;

        public string Time
        {
            get { return time; }
            set 
            {
                time = value;
                RaisePropertyChanged("Time");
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

        string notes;

        public string Notes
        {
            get { return notes; }
            set 
            {
                notes = value;
                RaisePropertyChanged("Notes");
            }
        }
    }
}
