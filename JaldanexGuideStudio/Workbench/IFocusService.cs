namespace Jaldanex.Guide.Studio.Workbench
{
    /// <summary>
    /// A part service that moves the keyboard focus into the part; the workbench asks for it when the part
    /// becomes active.
    /// </summary>
    public interface IFocusService
    {
        /// <summary>
        /// Moves the focus into the part.
        /// </summary>
        void RequestFocus();
    }
}
