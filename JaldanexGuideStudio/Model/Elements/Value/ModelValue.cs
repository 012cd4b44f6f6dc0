using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Jaldanex.Guide.Studio.Model.Elements.Value
{
    /// <summary>
    /// A typed value in the model: a property value, a data pool value or the target of an animation curve.
    /// The value is a number, string, bool, a list of those, or a referenced model part.
    /// </summary>
    public class ModelValue
    {
        /// <summary>
        /// Creates a value of the named type.
        /// </summary>
        public ModelValue(string typeName, object value)
        {
            TypeName = typeName;
            Value = value;
        }

        /// <summary>
        /// The name of the value's type.
        /// </summary>
        public string TypeName { get; }

        /// <summary>
        /// The value.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// The value converted to <typeparamref name="T"/>.
        /// </summary>
        public T Get<T>()
        {
            return Convert<T>(Value);
        }

        /// <summary>
        /// Equal type and value (lists item by item).
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ModelValue other && TypeName == other.TypeName
                && (Equals(Value, other.Value) || (Value is IList a && other.Value is IList b && a.Cast<object>().SequenceEqual(b.Cast<object>())));
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return TypeName?.GetHashCode() ?? 0;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return Value is IList list ? string.Join(", ", list.Cast<object>()) : Convert<string>(Value);
        }

        /// <summary>
        /// Converts a stored value (number, string, bool, list, element) to <typeparamref name="T"/>.
        /// </summary>
        public static T Convert<T>(object value)
        {
            if (value == null)
            {
                return default;
            }

            if (value is T typed)
            {
                return typed;
            }

            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (value is IList list && target.IsGenericType && target.GetGenericTypeDefinition() == typeof(IList<>))
            {
                var itemType = target.GetGenericArguments()[0];
                var result = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
                foreach (var item in list)
                {
                    result.Add(System.Convert.ChangeType(item, itemType, CultureInfo.InvariantCulture));
                }

                return (T)result;
            }

            if (target == typeof(string))
            {
                // A referenced element gives its name.
                return (T)(object)System.Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            return (T)System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
