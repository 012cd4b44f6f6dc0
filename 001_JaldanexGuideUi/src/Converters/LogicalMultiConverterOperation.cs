namespace Jaldanex.Guide.Ui.Converters
{
    /// <summary>
    /// Enumerates the supported logical operations.
    /// </summary>
    public enum LogicalMultiConverterOperation
    {
        /// <summary>
        /// True when any of the input values is true.
        /// </summary>
        Or,
        /// <summary>
        /// True only when all input values are true.
        /// </summary>
        And
    }
}
