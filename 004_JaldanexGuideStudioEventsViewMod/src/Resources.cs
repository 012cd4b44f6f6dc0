using System.Globalization;
using System.Resources;

namespace Jaldanex.Guide.Studio.Events
{
    /// <summary>
    /// The texts of the events panel, read from Resources.resx.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// The resource manager over Resources.resx.
        /// </summary>
        public static ResourceManager ResourceManager { get; } =
            new ResourceManager("Jaldanex.Guide.Studio.Events.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// The culture the texts are read in; null is the current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// "Events".
        /// </summary>
        public static string EventComponent_MenuEntry => ResourceManager.GetString(nameof(EventComponent_MenuEntry), Culture);

        /// <summary>
        /// "Events".
        /// </summary>
        public static string EventComponent_Title => ResourceManager.GetString(nameof(EventComponent_Title), Culture);

        /// <summary>
        /// "Add event".
        /// </summary>
        public static string EventComponent_AddEvent => ResourceManager.GetString(nameof(EventComponent_AddEvent), Culture);

        /// <summary>
        /// "Adds a new event to the project".
        /// </summary>
        public static string EventComponent_AddEventToolTip => ResourceManager.GetString(nameof(EventComponent_AddEventToolTip), Culture);

        /// <summary>
        /// "Filter events".
        /// </summary>
        public static string EventComponent_FilterHint => ResourceManager.GetString(nameof(EventComponent_FilterHint), Culture);

        /// <summary>
        /// "The event '{0}' is hidden by the filter.".
        /// </summary>
        public static string EventComponent_HiddenEvent => ResourceManager.GetString(nameof(EventComponent_HiddenEvent), Culture);

        /// <summary>
        /// "Reset filter".
        /// </summary>
        public static string EventComponent_ResetFilter => ResourceManager.GetString(nameof(EventComponent_ResetFilter), Culture);

        /// <summary>
        /// "Open in new panel".
        /// </summary>
        public static string EventComponent_OpenInNew => ResourceManager.GetString(nameof(EventComponent_OpenInNew), Culture);

        /// <summary>
        /// "Add parameter".
        /// </summary>
        public static string EventComponent_AddParameter => ResourceManager.GetString(nameof(EventComponent_AddParameter), Culture);

        /// <summary>
        /// "Group".
        /// </summary>
        public static string EventComponent_Group => ResourceManager.GetString(nameof(EventComponent_Group), Culture);
    }
}
