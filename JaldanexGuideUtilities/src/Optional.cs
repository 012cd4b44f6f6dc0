using System;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Creates <see cref="Optional{T}"/> values.
    /// </summary>
    public static class Optional
    {
        /// <summary>
        /// An optional holding <paramref name="value"/>, or an empty one for null.
        /// </summary>
        public static Optional<T> FromValue<T>(T value)
        {
            return value == null ? default : new Optional<T>(value);
        }
    }

    /// <summary>
    /// A value that may be absent.
    /// </summary>
    public struct Optional<T>
    {
        private readonly T _value;
        private readonly bool _hasValue;

        internal Optional(T value)
        {
            _value = value;
            _hasValue = true;
        }

        /// <summary>
        /// This optional if its value passes <paramref name="predicate"/>, else an empty one.
        /// </summary>
        public Optional<T> Where(Func<T, bool> predicate)
        {
            return _hasValue && predicate(_value) ? this : default;
        }

        /// <summary>
        /// Runs <paramref name="action"/> with the value, only when there is one.
        /// </summary>
        public void Invoke(Action<T> action)
        {
            if (_hasValue)
            {
                action(_value);
            }
        }
    }
}
