// Stand-in for System.Windows.Interactivity: the Interaction attached collections Triggers and Behaviors.
using System;
using System.Collections.Specialized;
using System.Windows;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Attached collections that attach triggers and behaviours to an element.
    /// </summary>
    public static class Interaction
    {
        // Registered under other names, so that XAML reaches the collections only through the getters.
        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(FreezableCollection<TriggerBase>), typeof(Interaction), new PropertyMetadata(null));

        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(FreezableCollection<Behavior>), typeof(Interaction), new PropertyMetadata(null));

        /// <summary>
        /// Gets the triggers of <paramref name="element"/>; a trigger added to them is attached to it.
        /// </summary>
        public static FreezableCollection<TriggerBase> GetTriggers(DependencyObject element)
        {
            return GetCollection<TriggerBase>(element, TriggersProperty, t => t.Attach(element), t => t.Detach());
        }

        /// <summary>
        /// Gets the behaviours of <paramref name="element"/>; a behaviour added to them is attached to it.
        /// </summary>
        public static FreezableCollection<Behavior> GetBehaviors(DependencyObject element)
        {
            return GetCollection<Behavior>(element, BehaviorsProperty, b => b.Attach(element), b => b.Detach());
        }

        private static FreezableCollection<T> GetCollection<T>(DependencyObject element, DependencyProperty property, Action<T> attach, Action<T> detach)
            where T : DependencyObject
        {
            var collection = (FreezableCollection<T>) element.GetValue(property);
            if (collection == null)
            {
                collection = new FreezableCollection<T>();
                ((INotifyCollectionChanged) collection).CollectionChanged += (sender, e) =>
                {
                    foreach (T item in e.OldItems ?? Array.Empty<T>())
                        detach(item);
                    foreach (T item in e.NewItems ?? Array.Empty<T>())
                        attach(item);
                };
                // Stored on the element, so that the items inherit its DataContext and names.
                element.SetValue(property, collection);
            }

            return collection;
        }
    }
}
