// Stand-in for System.Windows.Interactivity: TriggerAction and TriggerAction<T>, with only the members the
// project uses.
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// An action that a trigger runs. Being a Freezable in the element's trigger collection, its
    /// bindings resolve against the element's DataContext and names.
    /// </summary>
    public abstract class TriggerAction : Animatable
    {
        /// <summary>
        /// The element the trigger of this action is attached to.
        /// </summary>
        internal DependencyObject Element { get; private set; }

        /// <summary>
        /// Runs the action for <paramref name="element"/>.
        /// </summary>
        internal void Run(DependencyObject element, object parameter)
        {
            Element = element;
            Invoke(parameter);
        }

        /// <summary>
        /// Performs the action.
        /// </summary>
        /// <param name="parameter">The arguments of the event that fired the trigger.</param>
        protected abstract void Invoke(object parameter);

        /// <inheritdoc />
        protected override Freezable CreateInstanceCore()
        {
            return (Freezable) Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// An action for elements of type <typeparamref name="T"/>.
    /// </summary>
    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        /// <summary>
        /// The element the trigger of this action is attached to.
        /// </summary>
        protected T AssociatedObject => (T) Element;
    }
}
