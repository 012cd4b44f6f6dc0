using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.StandardTypes
{
    /// <summary>
    /// Look-ups of the built-in base of a type.
    /// </summary>
    public static class StandardTypeExtensions
    {
        /// <summary>
        /// The nearest built-in type in the type's base chain (the type itself when built in).
        /// </summary>
        public static IType FindResolvedBaseType(this IType type)
        {
            while (type != null && !type.IsBuiltIn)
            {
                type = type.BaseType;
            }

            return type;
        }

        /// <summary>
        /// The built-in property value type of the type, or null when it is none.
        /// </summary>
        public static IType FindWidgetPropertyBaseType(this IType type)
        {
            var resolved = type.FindResolvedBaseType();
            return resolved?.Category == TypeCategory.Value ? resolved : null;
        }

        /// <summary>
        /// The built-in type a data pool value shows, or null when it is none.
        /// </summary>
        public static IType FindDatapoolBaseType(this IType type)
        {
            return type.FindWidgetPropertyBaseType();
        }
    }
}
