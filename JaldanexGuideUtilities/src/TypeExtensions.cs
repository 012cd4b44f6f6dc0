using System;
using System.Reflection;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Extensions of <see cref="Type"/>.
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// Returns the value that <paramref name="selector"/> reads from the type's
        /// <typeparamref name="TAttribute"/>, or the default value if the type has none.
        /// </summary>
        public static TValue GetAttributeValue<TAttribute, TValue>(this Type type, Func<TAttribute, TValue> selector)
            where TAttribute : Attribute
        {
            var attribute = type.GetCustomAttribute<TAttribute>();
            return attribute == null ? default(TValue) : selector(attribute);
        }
    }
}
