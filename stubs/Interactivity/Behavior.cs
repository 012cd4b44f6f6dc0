// Stand-in for System.Windows.Interactivity: Behavior and Behavior<T>, with only the members the project uses.
using System.Windows;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Adds behaviour to the element it is attached to.
    /// </summary>
    public abstract class Behavior : Animatable
    {
        internal DependencyObject Element { get; private set; }

        internal void Attach(DependencyObject element)
        {
            Element = element;
            OnAttached();
        }

        internal void Detach()
        {
            OnDetaching();
            Element = null;
        }

        /// <summary>
        /// Called after the behaviour was attached to its element.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Called before the behaviour is detached from its element.
        /// </summary>
        protected virtual void OnDetaching()
        {
        }

        /// <inheritdoc />
        protected override Freezable CreateInstanceCore()
        {
            return (Freezable) Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// A behaviour for elements of type <typeparamref name="T"/>.
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        /// <summary>
        /// The element the behaviour is attached to.
        /// </summary>
        protected T AssociatedObject => (T) Element;
    }
}
