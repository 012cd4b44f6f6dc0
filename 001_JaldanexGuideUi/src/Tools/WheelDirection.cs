namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// Defines the direction of a mouse wheel rotation.
    /// </summary>
    public enum WheelDirection
    {
        /// <summary>
        /// Wheel rotated away from the user.
        /// </summary>
        Up,

        Down
    }
}
