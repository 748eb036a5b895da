using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace LanleVel.MVVM.Framework
{
    /// <summary>
    /// Runs a command when an event of the element it is attached to is raised, handing it an
    /// EventCommandParameter with the event's sender and arguments and the given parameter:
    /// <code>
    /// &lt;Button&gt;
    ///   &lt;fw:EventCommand.Items&gt;
    ///     &lt;fw:EventCommand Event="Click" Command="{Binding CloseCommand}" /&gt;
    ///   &lt;/fw:EventCommand.Items&gt;
    /// &lt;/Button&gt;
    /// </code>
    /// </summary>
    public class EventCommand : Freezable
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(EventCommand));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(EventCommand));

        private static readonly DependencyProperty ItemsProperty =
            DependencyProperty.RegisterAttached("ItemsInternal", typeof(FreezableCollection<EventCommand>), typeof(EventCommand));

        /// <summary>
        /// Name of the element's event, e.g. Click or MouseLeftButtonDown.
        /// </summary>
        public string Event { get; set; }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// The event commands of an element; XAML adds to it, and each one added is hooked to
        /// its event.
        /// </summary>
        public static FreezableCollection<EventCommand> GetItems(DependencyObject element)
        {
            var items = (FreezableCollection<EventCommand>)element.GetValue(ItemsProperty);
            if (items == null)
            {
                items = new FreezableCollection<EventCommand>();
                ((System.Collections.Specialized.INotifyCollectionChanged)items).CollectionChanged += (s, e) =>
                {
                    foreach (EventCommand item in e.NewItems ?? new EventCommand[0])
                    {
                        item.Attach(element);
                    }
                };
                element.SetValue(ItemsProperty, items);
            }
            return items;
        }

        private void Attach(DependencyObject element)
        {
            EventInfo info = element.GetType().GetEvent(Event);
            MethodInfo handler = typeof(EventCommand).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            info.AddEventHandler(element, Delegate.CreateDelegate(info.EventHandlerType, this, handler));
        }

        private void OnEvent(object sender, EventArgs e)
        {
            var parameter = new EventCommandParameter { Sender = sender, EventArgs = e, Parameter = CommandParameter };
            if (Command != null && Command.CanExecute(parameter))
            {
                Command.Execute(parameter);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new EventCommand { Event = Event };
        }
    }
}
