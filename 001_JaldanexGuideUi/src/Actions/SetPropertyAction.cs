using System.Windows;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Ui.Actions
{
    /// <summary>
    /// TriggerAction that handles setting a property.
    /// </summary>
    public class SetPropertyAction : TriggerAction<FrameworkElement>
    {
        #region Dependency Properties

        public static readonly DependencyProperty PropertyProperty =
            DependencyProperty.Register(nameof(Property), typeof(string), typeof(SetPropertyAction));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(SetPropertyAction));

        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register(nameof(Target), typeof(object), typeof(SetPropertyAction));

        #endregion

        #region Public Properties

        /// <summary>
        /// Name of the target property.
        /// </summary>
        public string Property
        {
            get { return (string)GetValue(PropertyProperty); }
            set { SetValue(PropertyProperty, value); }
        }

        /// <summary>
        /// The target value.
        /// </summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Specifies the target object whose property is set.
        /// If this value is not set the target object equals the AssociatedObject.
        /// </summary>
        public object Target
        {
            get { return GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        #endregion

        #region Protected Methods

        protected override void Invoke(object parameter)
        {
            // Falls back to the associated object when no Target is set; a null result here throws
            // on the GetType call.
            object target = Target ?? AssociatedObject;

            // The property is found by name through reflection among public instance properties
            // only; an unknown name gives null and the next line throws.
            var targetProperty = target.GetType().GetProperty(Property, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod);
            // Value is assigned as is, with no conversion, so its runtime type must be assignable
            // to the property type or SetValue throws.
            targetProperty.SetValue(target, Value);
        }

        #endregion
    }
}
