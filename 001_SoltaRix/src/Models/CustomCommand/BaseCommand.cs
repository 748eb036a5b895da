using System;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.CustomCommand
{
    /// <summary>
    /// Command over an untyped parameter, with an optional can-execute test: the framework's
    /// DelegateCommand for object parameters.
    /// </summary>
    public class BaseCommand : DelegateCommand<object>
    {
        public BaseCommand(Action<object> execute)
            : base(execute)
        {
        }

        public BaseCommand(Action<object> execute, Func<object, bool> canExecute)
            : base(execute, canExecute)
        {
        }
    }
}
