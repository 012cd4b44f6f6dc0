/*
 * Starts a Storyboard when the attached trigger fires, running it on a separately chosen Context
 * element rather than on the associated object. Storyboard and Context are dependency properties,
 * so both can be bound in XAML, and both must be set before the trigger fires.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;

namespace Jaldanex.Guide.Ui.Actions
{
    /// <summary>
    /// TriggerAction that allows to start a <see cref="Storyboard"/>.
    /// </summary>
    public class BeginStoryboardAction : TriggerAction<FrameworkElement>
    {
        #region Dependency Properties

        /// <summary>
        /// The element passed to BeginStoryboard, so the TargetName values used inside the
        /// storyboard are looked up from this element.
        /// </summary>
        public static readonly DependencyProperty ContextProperty =
            DependencyProperty.Register(nameof(Context), typeof(FrameworkElement), typeof(BeginStoryboardAction), new PropertyMetadata(null));

        public static readonly DependencyProperty StoryboardProperty =
            DependencyProperty.Register(nameof(Storyboard), typeof(Storyboard), typeof(BeginStoryboardAction), new PropertyMetadata(null));

        #endregion

        #region Public Properties

        public FrameworkElement Context
        {
            get { return (FrameworkElement) GetValue(ContextProperty); }
            set { SetValue(ContextProperty, value); }
        }

        public Storyboard Storyboard
        {
            get { return (Storyboard) GetValue(StoryboardProperty); }
            set { SetValue(StoryboardProperty, value); }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The trigger parameter is ignored. Storyboard is checked before Context, so if both are
        /// missing, only the Storyboard error is reported.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            if (Storyboard == null)
            {
                throw new InvalidOperationException("You have to provide a Storyboard to begin.");
            }

            if (Context == null)
            {
                throw new InvalidOperationException(
                    "You have to provide a Context to the BeginStoryboardAction. The Context must be a view element which may contain names that are referenced in the Storyboard.");
            }

            // FrameworkElement.BeginStoryboard starts the animation with Context as the element
            // that owns it.
            Context.BeginStoryboard(Storyboard);
        }

        #endregion
    }
}
