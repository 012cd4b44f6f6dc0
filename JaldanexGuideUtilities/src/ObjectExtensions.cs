using System;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Extensions on any object.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Casts <paramref name="value"/> to <typeparamref name="T"/>; throws an <see cref="ArgumentException"/>
        /// naming the parameter when it is not one.
        /// </summary>
        public static T As<T>(this object value, string parameterName)
        {
            if (value is T result)
            {
                return result;
            }

            throw new ArgumentException($"Expected a {typeof(T).Name}, got {value?.GetType().Name ?? "null"}.", parameterName);
        }
    }
}
