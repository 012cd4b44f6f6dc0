// Stand-in for System.Windows.Interactivity: TriggerBase and EventTrigger, with only the members the
// project's XAML uses.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A trigger that runs its actions for the element it is attached to.
    /// </summary>
    [ContentProperty("Actions")]
    public abstract class TriggerBase : Animatable
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey =
            DependencyProperty.RegisterReadOnly("Actions", typeof(FreezableCollection<TriggerAction>), typeof(TriggerBase), new PropertyMetadata(null));

        /// <summary>
        /// Creates the trigger with an empty action list.
        /// </summary>
        protected TriggerBase()
        {
            // Stored as a property value so that the actions inherit this trigger's context.
            SetValue(ActionsPropertyKey, new FreezableCollection<TriggerAction>());
        }

        /// <summary>
        /// The actions run when the trigger fires.
        /// </summary>
        public FreezableCollection<TriggerAction> Actions => (FreezableCollection<TriggerAction>) GetValue(ActionsPropertyKey.DependencyProperty);

        /// <summary>
        /// The element the trigger is attached to.
        /// </summary>
        protected DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject element)
        {
            AssociatedObject = element;
            OnAttached();
        }

        internal void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        /// <summary>
        /// Called after the trigger was attached to <see cref="AssociatedObject"/>.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Called before the trigger is detached from <see cref="AssociatedObject"/>.
        /// </summary>
        protected virtual void OnDetaching()
        {
        }

        /// <summary>
        /// Runs every action with <paramref name="parameter"/>.
        /// </summary>
        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
            {
                action.Run(AssociatedObject, parameter);
            }
        }
    }

    /// <summary>
    /// A trigger that fires on a CLR event of the element, passing the event arguments to its actions.
    /// </summary>
    public class EventTrigger : TriggerBase
    {
        private static readonly MethodInfo OnEventMethod =
            typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);

        private string _eventName;
        private EventInfo _event;
        private Delegate _handler;

        /// <summary>
        /// The name of the element's event that fires the trigger.
        /// </summary>
        public string EventName
        {
            get { return _eventName; }
            set
            {
                Unhook();
                _eventName = value;
                Hook();
            }
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            Hook();
        }

        /// <inheritdoc />
        protected override void OnDetaching()
        {
            Unhook();
        }

        /// <inheritdoc />
        protected override Freezable CreateInstanceCore()
        {
            return new EventTrigger();
        }

        private void Hook()
        {
            if (AssociatedObject == null || _eventName == null)
            {
                return;
            }

            _event = AssociatedObject.GetType().GetEvent(_eventName)
                     ?? throw new ArgumentException($"'{AssociatedObject.GetType().Name}' has no event '{_eventName}'.");
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, OnEventMethod);
            _event.AddEventHandler(AssociatedObject, _handler);
        }

        private void Unhook()
        {
            if (_handler != null)
            {
                _event.RemoveEventHandler(AssociatedObject, _handler);
                _handler = null;
            }
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }
    }
}
