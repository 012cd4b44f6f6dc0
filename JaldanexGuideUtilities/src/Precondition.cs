using System;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Checks of method arguments.
    /// </summary>
    public static class Precondition
    {
        /// <summary>
        /// Throws an <see cref="ArgumentNullException"/> for <paramref name="parameterName"/> if
        /// <paramref name="value"/> is null.
        /// </summary>
        public static void IsNotNull(object value, string parameterName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(parameterName);
            }
        }
    }
}
