// Stand-in for System.Windows.Interactivity (Blend SDK), which no registry serves for net48:
// only what attaching 004's TransformBehavior from XAML needs: Behavior/Behavior<T> with
// Attach/Detach, and the Interaction.Behaviors attached collection.
using System.Windows;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A behaviour for one element: Attach sets AssociatedObject and calls OnAttached, Detach
    /// calls OnDetaching and clears it.
    /// </summary>
    public abstract class Behavior : Animatable
    {
        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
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

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        public new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }

    /// <summary>
    /// The behaviours of an element, filled from XAML:
    /// <code>
    /// &lt;Image&gt;
    ///   &lt;i:Interaction.Behaviors&gt;
    ///     &lt;behaviors:TransformBehavior Controller="{Binding Controller}" /&gt;
    ///   &lt;/i:Interaction.Behaviors&gt;
    /// &lt;/Image&gt;
    /// </code>
    /// They are attached once the element has loaded, when it sits in its parent and their
    /// bindings have its data context (TransformBehavior reads both as it attaches).
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("BehaviorsInternal", typeof(FreezableCollection<Behavior>), typeof(Interaction));

        public static FreezableCollection<Behavior> GetBehaviors(DependencyObject element)
        {
            var behaviors = (FreezableCollection<Behavior>)element.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new FreezableCollection<Behavior>();
                element.SetValue(BehaviorsProperty, behaviors);
                var frameworkElement = (FrameworkElement)element;
                RoutedEventHandler loaded = null;
                loaded = (s, e) =>
                {
                    frameworkElement.Loaded -= loaded;
                    foreach (Behavior behavior in behaviors)
                    {
                        behavior.Attach(element);
                    }
                };
                frameworkElement.Loaded += loaded;
            }
            return behaviors;
        }
    }
}
