// Stand-in for System.Windows.Interactivity (Blend SDK), which no registry serves for net48:
// only the Behavior<T> members that 004's TransformBehavior uses.
using System.Windows;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A behaviour for one element: only the members 004's TransformBehavior uses. Nothing in
    /// the program attaches one, so AssociatedObject stays null.
    /// </summary>
    public abstract class Behavior<T> : Animatable where T : DependencyObject
    {
        public T AssociatedObject { get; }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }
}
