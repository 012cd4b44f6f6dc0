using System;
using System.Windows;
using System.Windows.Interactivity;
using Jaldanex.Guide.Ui.Behaviors;

namespace Jaldanex.Guide.Studio.Animation.Views
{
    /// <summary>
    /// Gives its element the keyboard focus when the bound <see cref="FocusTrigger"/> asks for it.
    /// </summary>
    public class FocusBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// The trigger of the focus requests.
        /// </summary>
        public static readonly DependencyProperty FocusTriggerProperty =
            DependencyProperty.Register(nameof(FocusTrigger), typeof(FocusTrigger), typeof(FocusBehavior),
                new PropertyMetadata(null, OnFocusTriggerChanged));

        /// <summary>
        /// The trigger of the focus requests.
        /// </summary>
        public FocusTrigger FocusTrigger
        {
            get => (FocusTrigger)GetValue(FocusTriggerProperty);
            set => SetValue(FocusTriggerProperty, value);
        }

        private static void OnFocusTriggerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (FocusBehavior)d;
            if (e.OldValue is FocusTrigger oldTrigger)
            {
                oldTrigger.FocusRequested -= behavior.OnFocusRequested;
            }

            // A request made before the element was shown is replayed on subscription.
            if (e.NewValue is FocusTrigger newTrigger)
            {
                newTrigger.FocusRequested += behavior.OnFocusRequested;
            }
        }

        private void OnFocusRequested(object sender, EventArgs e)
        {
            AssociatedObject?.Focus();
        }

        /// <summary>
        /// Stops listening to the trigger.
        /// </summary>
        protected override void OnDetaching()
        {
            FocusTrigger = null;
            base.OnDetaching();
        }
    }
}
