// Stand-in for System.Windows.Interactivity (Blend SDK), which no registry serves for net48:
// only the Behavior<T> members that 004's TransformBehavior uses.
using System.Windows;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A behaviour attached to one element: Attach sets AssociatedObject and calls OnAttached,
    /// Detach calls OnDetaching and clears it.
    /// </summary>
    public abstract class Behavior<T> : Animatable where T : DependencyObject
    {
        public T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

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
