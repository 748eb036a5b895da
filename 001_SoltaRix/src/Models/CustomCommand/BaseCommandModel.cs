/*
 * Pairs a command with observable text that a view can show for it; only CommandText raises change
 * notifications, and setting Command raises none.
 */
using System.Windows.Input;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.CustomCommand
{
    public class BaseCommandModel:ObservableObject
    {
        private string commandText;
        public ICommand Command { get; set; }
        public string CommandText
        {
            get { return this.commandText; }
            set { this.commandText = value; RaisePropertyChanged("CommandText"); }
        }

        public BaseCommandModel(ICommand command)
        {
            this.Command = command;
        }

        public BaseCommandModel()
        { }

        /// <summary>
        /// Goes through the CommandText setter, so the new text is notified.
        /// </summary>
        public void NotifyText(string text)
        {
            CommandText = text;
        }
    }
}
